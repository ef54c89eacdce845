/*
 * Checks PlayList's keys, its opacity bar, its resizing and how an emptied list restarts playback.
 * Each test starts MainApp with files, takes its pl and raises the list box handlers by
 * reflection.
 */
using System.Windows.Forms;
using Xunit;
using static SubtitlesReader_VideoPlayer.Tests.Program;

namespace SubtitlesReader_VideoPlayer.Tests
{
    public class PlayListTests
    {
        [Fact]
        public void KeysPlayEraseAndClearAndTheBarSetsOpacity()
        {
            MainApp main = Start(0, "a.flv", "b.flv", "c.flv");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                pl.listbox.SelectedIndex = 0;
                // Return plays the selected entry, here index 0, a.flv.
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal("a.flv - VideoPlayer", pl.vp.Text);
                // Delete removes the selected entry a, leaving b then c.
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(new object[] { "b.flv", "c.flv" }, new object[] { pl.listbox.Items[0].ToString(), pl.listbox.Items[1].ToString() });
                // Ctrl+N empties the list.
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.N));
                Assert.Empty(pl.listbox.Items);
                ProgressBar bar = Get<ToolStripProgressBar>(pl, "tspb").ProgressBar;
                // The x of the press or drag sets the opacity: x 30 gives 0.3 and x 60 gives 0.6,
                // to two decimal places.
                Raise(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 30, 5, 0));
                Assert.Equal(0.3, pl.Opacity, 2);
                Raise(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 5, 0));
                Assert.Equal(0.6, pl.Opacity, 2);
                // The list box follows the form's width, 30 px narrower: 400 gives 370.
                pl.Size = new System.Drawing.Size(400, 500);
                Assert.Equal(370, pl.listbox.Width);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void AnEmptiedListWaitsOutTheMovieAndPlaysTheNextFileAdded()
        {
            MainApp main = Start(0, "a.flv");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                // Clearing the list does not stop the current movie. The test waits for it to
                // finish, then pumps 1.2 s more.
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.N));
                Assert.True(Until(() => pl.vp.Finish, 6000));
                Pump(1200);
                // Added to an empty list after the movie ended, b.flv must start on its own within
                // 1.5 s.
                pl.Add(new[] { new Item { Tag = "b.flv", Value = "b.flv" } });
                Assert.True(Until(() => pl.vp.Text == "b.flv - VideoPlayer", 1500));
                Assert.True(pl.vp.Playing);
            }
            finally { Stop(main); }
        }
    }
}
