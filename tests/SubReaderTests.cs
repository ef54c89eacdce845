/*
 * Checks SubReader: timed display of dropped .srt blocks, pause, the seek bar, the side button and
 * close. Each test drops a file written to the working folder, then calls the form's private click
 * and scroll handlers by reflection, and disposes the form in finally.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static SubtitlesReader_VideoPlayer.Tests.Program;

namespace SubtitlesReader_VideoPlayer.Tests
{
    public class SubReaderTests
    {
        /// <summary>
        /// Two blocks: block 1 shows "Hello" and "there" from 0.3 s to 0.6 s, and block 2 shows
        /// "Bye" from 0.9 s to 1.2 s.
        /// </summary>
        const string Srt = "1\r\n00:00:00,300 --> 00:00:00,600\r\nHello\r\nthere\r\n\r\n2\r\n00:00:00,900 --> 00:00:01,200\r\nBye\r\n\r\n";

        /// <summary>
        /// Writes the text to a.srt in the working folder, shows a new reader and calls its private
        /// drop handler with that file.
        /// </summary>
        static SubReader Dropped(string srt = Srt)
        {
            Fresh(0);
            File.WriteAllText("a.srt", srt);
            SubReader sr = new SubReader();
            sr.Show();
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { "a.srt" });
            Call(sr, "SubReader_DragDrop", sr, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
            return sr;
        }

        [Fact]
        public void PlayShowsEachBlockAtItsTimeThenRewinds()
        {
            SubReader sr = Dropped();
            try
            {
                Label text = Get<Label>(sr, "subtitlesLabel");
                Label clock = Get<Label>(sr, "clockLabel");
                Call(sr, "play_Click", sr, null);
                // The lines of a block are each put after a space, so "Hello" and "there" show as
                // " Hello there".
                Assert.True(Until(() => text.Text == " Hello there", 2000));
                Assert.StartsWith("0:00:00:", clock.Text);
                Assert.True(Until(() => text.Text == " Bye", 2000));
                // After the last block, playback rewinds: the label goes back to text starting
                // "Subtitles Reader" and the clock to "0:00:00:0".
                Assert.True(Until(() => text.Text.StartsWith("Subtitles Reader"), 2000));
                Assert.Equal("0:00:00:0", clock.Text);
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void ABareLineFeedFileWithoutABlankLastLineShowsItsLastBlock()
        {
            // Line feeds only, with a single line feed after the last text line and no blank line
            // closing the file.
            SubReader sr = Dropped(Srt.Replace("\r\n", "\n").TrimEnd() + "\n");
            try
            {
                Label text = Get<Label>(sr, "subtitlesLabel");
                Call(sr, "play_Click", sr, null);
                Assert.True(Until(() => text.Text == " Hello there", 2000));
                // The last line's own line feed is kept: an empty line, a trailing space.
                Assert.True(Until(() => text.Text == " Bye ", 2000));
                Assert.True(Until(() => text.Text.StartsWith("Subtitles Reader"), 2000));
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void PauseHoldsTheClockAndTheSeekBarJumpsToABlock()
        {
            SubReader sr = Dropped();
            try
            {
                Label clock = Get<Label>(sr, "clockLabel");
                TrackBar tracks = Get<TrackBar>(sr, "tracks");
                // Pause and rewind are pressed before any play, so both must work while nothing is
                // running.
                Call(sr, "pause_Click", sr, null);
                Call(sr, "rew_Click", sr, null);
                Call(sr, "play_Click", sr, null);
                Pump(250);
                Call(sr, "pause_Click", sr, null);
                // The clock text taken at pause must not change during 300 ms of pumping.
                string held = clock.Text;
                Pump(300);
                Assert.Equal(held, clock.Text);
                // Value 1 seeks to block 1, due at 0.9 s: it shows at once, not after 0.9 s.
                tracks.Value = 1;
                Call(sr, "tracks_Scroll", sr, null);
                Call(sr, "play_Click", sr, null);
                Assert.True(Until(() => Get<Label>(sr, "subtitlesLabel").Text == " Bye", 400));
                // Playing on from the sought block leaves the seek bar where it was set.
                Assert.Equal(1, tracks.Value);
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void SideButtonShowsAndHidesThePanelAndCloseHides()
        {
            SubReader sr = Dropped();
            try
            {
                Button side = Get<Button>(sr, "sizeApp");
                // Each hover toggles the panel: the first makes point (10, 10) part of the region,
                // the second removes it.
                Raise(side, "OnMouseHover", System.EventArgs.Empty);
                Assert.True(sr.Region.IsVisible(10, 10));
                Raise(side, "OnMouseHover", System.EventArgs.Empty);
                Assert.False(sr.Region.IsVisible(10, 10));
                // Close only hides the form. It is disposed in finally.
                Call(sr, "close_Click", sr, null);
                Assert.False(sr.Visible);
            }
            finally { sr.Dispose(); }
        }
    }
}
