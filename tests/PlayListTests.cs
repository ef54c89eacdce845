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
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal("a.flv - VideoPlayer", pl.vp.Text);
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal(new object[] { "b.flv", "c.flv" }, new object[] { pl.listbox.Items[0].ToString(), pl.listbox.Items[1].ToString() });
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.N));
                Assert.Empty(pl.listbox.Items);
                Call(pl, "tspb_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, 40, 5, 0));
                Assert.Equal(0.4, pl.Opacity, 2);
                pl.Size = new System.Drawing.Size(400, 500);
                Assert.Equal(370, pl.listbox.Width);
            }
            finally { Stop(main); }
        }
    }
}
