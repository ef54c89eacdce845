/*
 * Checks MainApp from start to exit: the counter read at start, the scrolling title, start
 * arguments, a second instance, dropped files, the View menu, full screen, edge snapping and
 * saving the list. Each test starts a real form with Start and ends it with Stop. Private fields
 * and handlers are reached by reflection through Get, Call and Raise.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using Xunit;
using static SubtitlesReader_VideoPlayer.Tests.Program;

namespace SubtitlesReader_VideoPlayer.Tests
{
    public class MainAppTests
    {
        [Fact]
        public void StartShowsPlayListReadsCounterAndScrollsTitle()
        {
            MainApp main = Start(7);
            try
            {
                Assert.True(Get<PlayList>(main, "pl").Visible);
                // The private counter field holds the value passed to Start.
                Assert.Equal(7, Get<int>(main, "iKeyValue"));
                // The title text scrolls. The test waits up to 1.5 s for one state with spaces
                // around the name.
                Assert.True(Until(() => main.Text == " SubtitlesReader+VideoPlayer- ", 1500));
            }
            finally { Stop(main); }
        }

        [Fact]
        public void SecondStartHandsItsFilesToTheRunningOne()
        {
            MainApp main = Start(0);
            try
            {
                // App is a nested non-public type, so reflection creates it through its non-public
                // constructor.
                object app = Activator.CreateInstance(typeof(MainApp).GetNestedType("App", System.Reflection.BindingFlags.NonPublic), true);
                // Setting MainForm lets the handler reach the running form.
                app.GetType().GetProperty("MainForm", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(app, main);
                // Raised as if a second launch had passed "b.flv". Its file has to play in the
                // running instance.
                Call(app, "SIApp_StartupNextInstance", app, new StartupNextInstanceEventArgs(new ReadOnlyCollection<string>(new[] { "b.flv" }), true));
                PlayList pl = Get<PlayList>(main, "pl");
                Assert.Equal("b.flv - VideoPlayer", pl.vp.Text);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void FileArgumentsArePlayedAndTheNextPlaysWhenOneFinishes()
        {
            // With two arguments, both are listed and the last one, b, is the one playing.
            MainApp main = Start(0, "C:\\v\\a.flv", "C:\\v\\b.flv");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                Assert.Equal(2, pl.listbox.Items.Count);
                Assert.Equal("b.flv - VideoPlayer", pl.vp.Text);
                Assert.True(pl.vp.Visible && pl.vp.Playing);
                // b is the last entry: when it finishes the list wraps to a.
                Assert.True(Until(() => pl.vp.Text == "a.flv - VideoPlayer", 8000));
                // The wrap selects index 0.
                Assert.Equal(0, pl.listbox.SelectedIndex);
                Assert.True(pl.vp.Playing);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void DropAddsFilesButOnlyStartsThemWhenNoVideoShows()
        {
            MainApp main = Start(0);
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { "C:\\v\\a.flv" });
                // Dropped on main while no video shows, the file starts at once.
                Raise(main, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
                Assert.Equal("a.flv - VideoPlayer", pl.vp.Text);
                data = new DataObject(DataFormats.FileDrop, new[] { "C:\\v\\b.flv" });
                // Dropped on pl while a.flv shows, the file is only listed: the count becomes 2
                // and the caption stays a.flv.
                Raise(pl, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
                Assert.Equal(2, pl.listbox.Items.Count);
                Assert.Equal("a.flv - VideoPlayer", pl.vp.Text);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void ViewMenuShowsAndHidesTheWindows()
        {
            MainApp main = Start(0);
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                SubReader sr = Get<SubReader>(main, "sr");
                // The View menu is opened first, and each item click then toggles its window.
                Get<ToolStripMenuItem>(main, "tsmiView").PerformClick();
                Get<ToolStripMenuItem>(main, "tsmiSubRead").PerformClick();
                Assert.True(sr.Visible);
                Get<ToolStripMenuItem>(main, "tsmiPlayList").PerformClick();
                Assert.False(pl.Visible);
                Get<ToolStripMenuItem>(main, "tsmiVideoPlayer").PerformClick();
                Assert.True(pl.vp.Visible);
                // sr is hidden behind the menu's back. Reopening View must set each check from the
                // window's actual visibility: sr false, pl false (hidden at the tsmiPlayList
                // click), player true.
                sr.Visible = false;
                Get<ToolStripMenuItem>(main, "tsmiView").PerformClick();
                Assert.False(Get<ToolStripMenuItem>(main, "tsmiSubRead").Checked);
                Assert.False(Get<ToolStripMenuItem>(main, "tsmiPlayList").Checked);
                Assert.True(Get<ToolStripMenuItem>(main, "tsmiVideoPlayer").Checked);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void F11FillsTheScreenWithTheVideoAndEscGivesItBack()
        {
            MainApp main = Start(0, "a.flv");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                Rectangle before = pl.vp.Bounds;
                // F11 makes the player borderless with its screen's bounds and puts its sr on top.
                // Esc on the player restores the bounds taken before and clears TopMost.
                Press(main, Keys.F11);
                Assert.Equal(Screen.FromControl(pl.vp).Bounds, pl.vp.Bounds);
                Assert.Equal(FormBorderStyle.None, pl.vp.FormBorderStyle);
                Assert.True(pl.vp.sr.TopMost);
                Raise(pl.vp, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                Assert.Equal(before, pl.vp.Bounds);
                Assert.False(pl.vp.sr.TopMost);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void MainAndSubtitlesWindowsStickToTheScreenEdgeAndToEachOther()
        {
            MainApp main = Start(0);
            try
            {
                SubReader sr = Get<SubReader>(main, "sr");
                sr.Show();
                // Out of the way first: where the system first puts it moves on with each window
                // made before, and main would stick to it.
                sr.Location = new Point(400, 600);
                // 6 px from the left edge of the screen snaps to 0, and the y value is left alone.
                main.Location = new Point(6, 300);
                Assert.Equal(new Point(0, 300), main.Location);
                // 8 px below main's bottom snaps sr up to touch it, and x stays 200.
                sr.Location = new Point(200, main.Bottom + 8);
                Assert.Equal(new Point(200, main.Bottom), sr.Location);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void ExitClosesTheOwnedWindowsAndTheListComesBackAtTheNextStart()
        {
            // The start argument contains a ';', which the saved list uses as its separator.
            MainApp main = Start(0, "C:\\v\\a;b.flv");
            PlayList pl = Get<PlayList>(main, "pl");
            ToolStripMenuItem file = Get<ToolStripMenuItem>(main, "tsmiFile");
            // Index 1 of the File menu exits: main is disposed, pl is hidden and the list is
            // written to ListFile.
            file.DropDownItems[1].PerformClick();
            Assert.True(main.IsDisposed);
            Assert.False(pl.Visible);
            // Each saved line is the Tag, then ';', then the Value. Here the Tag is the file name
            // "a;b.flv" and the Value is the whole path.
            Assert.Equal("a;b.flv;C:\\v\\a;b.flv" + Environment.NewLine, File.ReadAllText(ListFile));
            File.WriteAllText(ListFile, "a.flv;C:\\v\\a.flv" + Environment.NewLine + "b.flv;C:\\v\\b;c.flv" + Environment.NewLine);
            // A new PlayList reads ListFile when it is constructed.
            pl = new PlayList();
            // A Value with a ';' comes back cut at it.
            Assert.Equal(new[] { "C:\\v\\a.flv", "C:\\v\\b" }, new[] { ((Item)pl.listbox.Items[0]).Value, ((Item)pl.listbox.Items[1]).Value });
            pl.Dispose();
            // No try/finally here: exit has already disposed main, and Stop runs last.
            Stop(main);
        }
    }
}
