/*
 * Keeps a list of video files and links and plays the selected one in a VideoPlayer window that
 * this form owns. When playback finishes, it moves on through the list. Entries come from a file
 * dialog, dropped files, or a text file read in the constructor and written back on close. Dialog
 * and dropped entries go through Add, which plays the newest entry when no player is visible. Play
 * closes the current VideoPlayer and builds a new one each time, and a once-a-second timer watches
 * the Finish flag of the player started last. Closing the window normally saves the list and hides
 * the window instead of destroying it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
namespace SubtitlesReader_VideoPlayer
{
    /// <summary>
    /// Playlist window owning the video player form; entries are Item objects whose Tag is the
    /// display name and Value the full path or link.
    /// </summary>
    public class PlayList : Form
    {
        private StatusStrip statusStrip1;
        public ToolStripStatusLabel tsslInfo;
        public ListBox listbox;
        private ToolStripProgressBar tspb;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem openFilesToolStripMenuItem;
        private ToolStripMenuItem newListToolStripMenuItem;
        /// <summary>
        /// Integer read from the registry and written back one higher on each Download of a link.
        /// </summary>
        private int iKeyValue;
        private ToolStripMenuItem eraseToolStripMenuItem;
        private ToolStripMenuItem playToolStripMenuItem;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private RegistryKey rk;
        public VideoPlayer vp;
        /// <summary>
        /// Never assigned in this class; Play hands it to every new VideoPlayer as vp.sr.
        /// </summary>
        public Form sr;
        private Timer timerToggle;
        /// <summary>
        /// Size and location of the player being replaced, saved in Play so the new player opens
        /// where the old one was.
        /// </summary>
        private Size sizeVP;
        private Point pointVP;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspb = new System.Windows.Forms.ToolStripProgressBar();
            this.listbox = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.playToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslInfo,
            this.tspb});
            this.statusStrip1.Location = new System.Drawing.Point(0, 348);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(302, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            //
            // tsslInfo
            //
            this.tsslInfo.Name = "tsslInfo";
            this.tsslInfo.Size = new System.Drawing.Size(43, 17);
            this.tsslInfo.Text = "PlayList";
            //
            // tspb
            //
            this.tspb.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tspb.BackColor = System.Drawing.Color.Brown;
            this.tspb.ForeColor = System.Drawing.Color.SteelBlue;
            this.tspb.Name = "tspb";
            this.tspb.Size = new System.Drawing.Size(100, 16);
            this.tspb.Step = 5;
            this.tspb.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tspb.Value = 95;
            //
            // listbox
            //
            this.listbox.BackColor = System.Drawing.Color.Teal;
            this.listbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listbox.ContextMenuStrip = this.contextMenuStrip1;
            this.listbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.listbox.ForeColor = System.Drawing.Color.Lime;
            this.listbox.FormattingEnabled = true;
            this.listbox.ItemHeight = 15;
            this.listbox.Location = new System.Drawing.Point(9, 9);
            this.listbox.Name = "listbox";
            this.listbox.Size = new System.Drawing.Size(283, 330);
            this.listbox.TabIndex = 1;
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playToolStripMenuItem,
            this.eraseToolStripMenuItem,
            this.openFilesToolStripMenuItem,
            this.newListToolStripMenuItem,
            this.downloadToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(218, 136);
            //
            // playToolStripMenuItem
            //
            this.playToolStripMenuItem.Name = "playToolStripMenuItem";
            this.playToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.playToolStripMenuItem.Text = "Play                           Intro";
            this.playToolStripMenuItem.ToolTipText = "Intro";
            //
            // eraseToolStripMenuItem
            //
            this.eraseToolStripMenuItem.Name = "eraseToolStripMenuItem";
            this.eraseToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.eraseToolStripMenuItem.Text = "Erase                         Del";
            this.eraseToolStripMenuItem.ToolTipText = "Del";
            //
            // openFilesToolStripMenuItem
            //
            this.openFilesToolStripMenuItem.Name = "openFilesToolStripMenuItem";
            this.openFilesToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.openFilesToolStripMenuItem.Text = "Open Files                 Insert";
            this.openFilesToolStripMenuItem.ToolTipText = "Insert";
            //
            // newListToolStripMenuItem
            //
            this.newListToolStripMenuItem.Name = "newListToolStripMenuItem";
            this.newListToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.newListToolStripMenuItem.Text = "New List                    Ctrl+N";
            //
            // downloadToolStripMenuItem
            //
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.downloadToolStripMenuItem.Text = "Download                  F5";
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            //
            // PlayList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(302, 370);
            this.Controls.Add(this.listbox);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Peru;
            this.MaximumSize = new System.Drawing.Size(500, 800);
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "PlayList";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.Text = "PlayList";
            this.TransparencyKey = System.Drawing.Color.Black;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The player is created before InitializeComponent so Add and Play always find a non-null
        /// vp, even when LoadPlayList adds entries at start.
        /// </summary>
        public PlayList()
        {
            SuspendLayout();
            this.vp = new VideoPlayer();
            this.AllowDrop = true;
            // Like the timer in About, this starts before the Tick handler is attached at the end
            // of the constructor; the UI timer only fires from the message loop, so the first tick
            // finds the handler in place.
            this.timerToggle = new System.Windows.Forms.Timer();
            // Polls once a second for the end of playback to advance to the next entry.
            this.timerToggle.Interval = 1000;
            this.timerToggle.Start();
            InitializeComponent();
            // Runs after InitializeComponent because it fills listbox, which does not exist before
            // that call.
            LoadPlayList();
            ResumeLayout();
            this.Icon=Properties.Resources.K_Soft;
            //
            // EVENTS
            //
            this.playToolStripMenuItem.Click += new EventHandler(playToolStripMenuItem_Click);
            this.newListToolStripMenuItem.Click += new EventHandler(newListToolStripMenuItem_Click);
            this.eraseToolStripMenuItem.Click += new EventHandler(eraseToolStripMenuItem_Click);
            this.openFilesToolStripMenuItem.Click += new EventHandler(openFilesToolStripMenuItem_Click);
            this.tspb.ProgressBar.MouseDown+=new MouseEventHandler(tspb_MouseDown);
            this.tspb.ProgressBar.MouseMove+=new MouseEventHandler(tspb_MouseMove);
            // Unlike the menu item and the Enter key, double-click does not check for a selection
            // first; with none, Play fails inside its try and shows the exception message.
            this.listbox.MouseDoubleClick+=new MouseEventHandler(listbox_MouseDoubleClick);
            this.Resize += new EventHandler(PlayList_Resize);
            this.timerToggle.Tick+=new EventHandler(timerToggle_Tick);
            this.DragDrop += new DragEventHandler(PlayList_DragDrop);
            this.DragEnter += new DragEventHandler(PlayList_DragEnter);
            this.listbox.KeyDown += new KeyEventHandler(listbox_KeyDown);
            this.listbox.MouseClick +=new MouseEventHandler(listbox_MouseClick);
            this.FormClosing += new FormClosingEventHandler(PlayList_FormClosing);
        }
        void Download()
        {
            Item itemSelected = (Item)listbox.SelectedItem;

            if (listbox.SelectedIndex >= 0)
            {
                if (itemSelected.Value.Contains("http://"))
                {
                    //SHOW INTERNET EXPLORER
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                    // The cast throws if the value is missing or not an integer, and this read
                    // sits outside the try block.
                    iKeyValue = (int)rk.GetValue("_value");
                    iKeyValue += 1;
                    try
                    {
                        // Storing the value as a DWord keeps it an int, so the (int) cast above
                        // works on the next call.
                        rk.SetValue("_value", iKeyValue, RegistryValueKind.DWord);
                    }
                    catch (Exception ex)
                    {
                       MessageBox.Show(ex.Message,"Please Reintall Application...");
                        return;
                    }
                    Process.Start("IEXPLORE.EXE", itemSelected.Value);
                }
            }
        }
        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Download();

        }
        private void playToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selection check keeps Play from reading a null selected item.
            if (listbox.SelectedIndex >= 0)
                Play();
        }
        private void newListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears only the list in memory; the saved file changes the next time the window
            // closes.
            listbox.Items.Clear();
        }
        private void eraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listbox.Items.Remove(listbox.SelectedItem);
        }
        private void openFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open();
        }
        /// <summary>
        /// Builds one Item per chosen file, with Tag set to the text after the last backslash, e.g.
        /// "C:\\v\\a.flv" gives "a.flv".
        /// </summary>
        void Open()
        {
            OpenFileDialog open = new OpenFileDialog();
            // Only .flv files are shown, and several can be chosen; they reach Add as one array,
            // so at most the last one starts playing.
            open.Filter = "*.flv|*.flv";
            open.Title = "Select a Flash Video file...";
            open.Multiselect = true;
            open.RestoreDirectory = true;
            if (open.ShowDialog() == DialogResult.OK)
            {
                string[] files = open.FileNames;
                Item[] items = new Item[files.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Item();
                    items[i].Value = files[i];
                    string[] s;
                    s = files[i].Split('\\');
                    items[i].Tag = s[s.Length - 1];
                }
                Add(items);
            }
        }
        /// <summary>
        /// Keyboard counterparts of the context menu: Ctrl+N clears, F5 downloads, Del removes,
        /// Enter plays, Insert opens.
        /// </summary>
        void listbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.N)
                    listbox.Items.Clear();

            }
            if (e.KeyCode == Keys.F5)
                Download();
            if (e.KeyCode == Keys.Delete)
                listbox.Items.Remove(listbox.SelectedItem);
            if (e.KeyCode == Keys.Return && listbox.SelectedIndex>=0)
                Play();
            if (e.KeyCode == Keys.Insert)
                Open();
        }
        void listbox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click shows the click's Y coordinate in the window title.
                this.Text = e.Y.ToString();
            }
        }
        /// <summary>
        /// Writes each entry as "Tag;Value" per line, the format LoadPlayList splits on ';'.
        /// </summary>
        void PlayList_FormClosing(object sender, FormClosingEventArgs e)
        {
            StreamWriter streamWriter;
            try
            {
                // Fixed path that LoadPlayList also reads; opening the writer replaces the file's
                // previous contents.
                streamWriter = new StreamWriter("C:\\WINDOWS\\list.bravovia");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Unsaved, the list is still kept: the window is hidden as below.
                if (e.CloseReason != CloseReason.FormOwnerClosing)
                    e.Cancel = true;
                this.Visible = false;
                return;
            }
            for (int i = 0; i < listbox.Items.Count; i++)
            {
               
                    // The cast holds because Add and LoadPlayList only ever insert Item objects.
                    Item item = (Item)listbox.Items[i];
                    streamWriter.WriteLine(item.Tag + ";" + item.Value);
            }
            streamWriter.Flush();
            streamWriter.Close();
            // Unless the owner is closing, the close is cancelled and the window only hidden, so
            // the list and player stay alive.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
                e.Cancel = true;
            this.Visible = false;
        }
        /// <summary>
        /// Reads the "Tag;Value" lines written at close; a line without ';' throws on index 1, and
        /// a Value containing ';' comes back cut at that ';'.
        /// </summary>
        void LoadPlayList()
        {
            StreamReader streamReader;
            try
            {
                // On a first run with no saved file, the exception message is shown and the list
                // stays empty; this runs from the constructor, so the box appears before the
                // window does.
                streamReader = new StreamReader("C:\\WINDOWS\\list.bravovia");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            string line;
            while ((line = streamReader.ReadLine()) != null)
            {
                Item item = new Item();
                item.Tag = line.Split(';')[0];
                item.Value = line.Split(';')[1];
                // Entries are added straight to listbox, not through Add, so loading a saved list
                // never starts playback.
                listbox.Items.Add(item);
            }
            streamReader.Close();

        }
        void PlayList_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get an effect; other data leaves Effect at None, so DragDrop is not
            // raised for it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }
        void PlayList_DragDrop(object sender, DragEventArgs e)
        {
            // Builds Items the same way Open does, but with no extension filter, so any dropped
            // file or folder path is added.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            Item[] items = new Item[files.Length];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new Item();
                items[i].Value = files[i];
                string[] s;
                s = files[i].Split('\\');
                items[i].Tag = s[s.Length - 1];

            }
            Add(items);
        }
        /// <summary>
        /// When the player reports Finish and the list has entries, moves to the next entry,
        /// wrapping from the last back to index 0, and plays it.
        /// </summary>
        void timerToggle_Tick(object sender, EventArgs e)
        {
            if (vp.Finish && listbox.Items.Count > 0)
            {
                // Example: with 3 entries and index 2 selected, the index wraps to 0; with no
                // selection, -1 plus 1 also gives 0.
                if (listbox.SelectedIndex == listbox.Items.Count - 1)
                    listbox.SelectedIndex = 0;
                else
                    listbox.SelectedIndex += 1;
                Play();

            }
        }
        /// <summary>
        /// The bar is 100 pixels wide and its value runs to 100, so the X offset maps straight to a
        /// value and to opacity, e.g. X 40 gives 0.4.
        /// </summary>
        void tspb_MouseMove(object sender, MouseEventArgs e)
        {
            // The range check keeps tspb.Value within the bar's 0 to 100 range, because setting it
            // outside that range throws. At X 0 the window becomes fully transparent.
            if (e.Button == MouseButtons.Left && e.X <= 100 && e.X >= 0)
            {
                tspb.Value = e.X;
                Opacity = e.X / 100.0;
            }
        }
        void tspb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.X <= 100 && e.X >= 0)
            {
                tspb.Style = ProgressBarStyle.Continuous;
                tspb.Value = e.X;
                Opacity = e.X / 100.0;
            }
        }
        void listbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Item itemSelected = (Item)listbox.SelectedItem;
            tsslInfo.Text = itemSelected.Tag;
        }
        void PlayList_Resize(object sender, EventArgs e)
        {
            // Leaves 30 pixels of the outer width and 60 of the height for margins and the status
            // strip; for example, a 318 by 408 window gives a 288 by 348 list.
            listbox.Size = new Size(this.Width - 30, this.Height - 60);
        }
        void listbox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Play();
        }
        /// <summary>
        /// Replaces the player with a fresh one on each play, carrying over the previous window's
        /// size and location.
        /// </summary>
        public void Play()
        {
            try
            {
                // Size and location are read from the old player before it is closed; on the first
                // call, that is the player made in the constructor.
                sizeVP = vp.Size;
                pointVP = vp.Location;
                this.vp.Close();
                this.vp = new VideoPlayer();
                Item itemSelected = (Item)listbox.SelectedItem;
                // Value is the full path or link, while Tag, used for the titles below, is the
                // short display name.
                vp.LoadVideo(itemSelected.Value);
                vp.Location = pointVP;
                this.Text = itemSelected.Tag + " - PlayList";
                tsslInfo.Text = itemSelected.Tag + " - PlayList";
                vp.Text = itemSelected.Tag + " - VideoPlayer";
                vp.sr = sr;
                // Playing is toggled on the new instance rather than set, so the starting state
                // depends on the value VideoPlayer starts with.
                vp.Playing = !vp.Playing;
                // Owning the player keeps it in front of this list and closes it when the list
                // closes.
                AddOwnedForm(vp);
                // Requires this window to have an Owner; without one this throws and the catch
                // shows the message.
                Owner.Text = " ***** SRVP - " + itemSelected.Tag;
                vp.Size = sizeVP;
                vp.Show();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Starts the last added entry only when the player is not showing, so adding during
        /// playback just extends the list.
        /// </summary>
        public void Add(Item[] items)
        {
            listbox.Items.AddRange(items);
            // A player that has never been shown is not Visible, so the first Add after start
            // always plays.
            if (!vp.Visible)
            {
                // Example: adding 2 items to a list of 3 selects index 4, the last new entry.
                listbox.SelectedIndex = listbox.Items.Count - 1;
                Play();
            }
           
        }
    }
}
