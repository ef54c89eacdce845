/*
 * Checks the actions that open outside addresses and raise the stored counter, and the drag
 * handlers. Each test starts a real MainApp with Start, drives it by clicks, key presses and
 * handlers raised by reflection, checks Opened and Counter, and always ends it with Stop in
 * finally.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static SubtitlesReader_VideoPlayer.Tests.Program;

namespace SubtitlesReader_VideoPlayer.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Left button, one click, at (5, 5): the mouse-down that the drag-area handlers receive.
        /// </summary>
        static readonly MouseEventArgs Left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

        [Fact]
        public void DownloadLabelOpensItsAddressAndCounts()
        {
            MainApp main = Start(3);
            try
            {
                // Start(3) seeds the counter at 3, so a single click must leave it at 4.
                Get<ToolStripLabel>(main, "tslDownload").PerformClick();
                Assert.True(Opened("http://support.example"));
                Assert.Equal(4, Counter);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void PlayListDownloadOpensOnlyLinksAndCountsThem()
        {
            MainApp main = Start(3, "a.flv");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                // The only entry is a plain file, not an address, so F5 opens nothing: no log file
                // appears and the counter stays at 3.
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.F5));
                Pump(300);
                Assert.False(File.Exists("iexplore.log"));
                Assert.Equal(3, Counter);
                // Index 1 is the new entry, whose Value is an address, so this F5 opens it and the
                // counter moves from 3 to 4.
                pl.listbox.Items.Add(new Item { Tag = "v", Value = "http://site.example/v.flv" });
                pl.listbox.SelectedIndex = 1;
                Raise(pl.listbox, "OnKeyDown", new KeyEventArgs(Keys.F5));
                Assert.True(Opened("http://site.example/v.flv"));
                Assert.Equal(4, Counter);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void HelpOpensTheSupportPageAndAboutClosesByItsLinkOrAfterFiveSeconds()
        {
            MainApp main = Start(0);
            try
            {
                Press(main, Keys.F1);
                // Index 1 of the help menu is the entry that opens the About form.
                ToolStripItem about = Get<ToolStripMenuItem>(main, "tsmiHelp").DropDownItems[1];
                about.PerformClick();
                About ab = Application.OpenForms.OfType<About>().Single();
                Raise(Get<LinkLabel>(ab, "llbWebPage"), "OnClick", System.EventArgs.Empty);
                // Opened is given both addresses: the one F1 opened and the one the About link
                // opened.
                Assert.True(Opened("http://support.example", "http://vendor-site.example"));
                // The About form must still be open after 4 s and gone within 2 s more, which
                // holds it to closing at about five seconds.
                Assert.False(Until(() => ab.IsDisposed, 4000));
                Assert.True(Until(() => ab.IsDisposed, 2000));
                about.PerformClick();
                ab = Application.OpenForms.OfType<About>().Single();
                Raise(Get<LinkLabel>(ab, "llbAbout"), "OnClick", System.EventArgs.Empty);
                Assert.True(ab.IsDisposed);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void DragAreasRunToTheirEndAndTheDockedPlayerFollowsTheMainWindow()
        {
            MainApp main = Start(0, "a.flv");
            // Created outside try so that finally can dispose it even when an assertion fails.
            About ab = new About();
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                main.Location = new Point(300, 300);
                // The player's left edge sits 50 px right of main's, 20 px below main's bottom.
                // After the mouse-down on pb, moving main by (+20, +10) moves it to x 350+20 = 370
                // and puts its top on main.Bottom.
                pl.vp.Location = new Point(350, main.Bottom + 20);
                Raise(Get<PictureBox>(main, "pb"), "OnMouseDown", Left);
                main.Location = new Point(320, 310);
                Assert.Equal(new Point(370, main.Bottom), pl.vp.Location);
                SubReader sr = Get<SubReader>(main, "sr");
                // These three mouse-downs assert nothing: the test only needs their handlers to
                // run to the end without throwing.
                Raise(sr, "OnMouseDown", Left);
                Raise(Get<Label>(sr, "subtitlesLabel"), "OnMouseDown", Left);
                ab.Show();
                Raise(ab, "OnMouseDown", Left);
            }
            finally { ab.Dispose(); Stop(main); }
        }
    }
}
