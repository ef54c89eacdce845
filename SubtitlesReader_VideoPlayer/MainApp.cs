using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using AxShockwaveFlashObjects;
using System.Runtime.InteropServices;
using Requester.Link;
using Microsoft.Win32;
using Microsoft.VisualBasic.ApplicationServices;
using SubtitlesReader_VideoPlayer.Properties;
using Blue.Windows;
namespace SubtitlesReader_VideoPlayer
{
    class MainApp : Form
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        Request request = new Request();
        private int idifmove = 0;
        Point [] appArea = new Point[4];
        public string[] Args;
        private RegistryKey rk;
        private bool justDownload = false;
        private string[] result;
        private Thread thread;
        public delegate void DelegateGoVideo();
        public delegate void ProcessParametersDelegate(object sender, string [] args);
        ToolStripLabel tslDownload;
        PictureBox pb;
        MenuStrip ms;
        ToolStripPanel tsp;
        ToolStripMenuItem tsmiView;
        ToolStripMenuItem tsmiSubRead;
        ToolStripMenuItem tsmiVideoPlayer;
        ToolStripMenuItem tsmiFile;
        ToolStripMenuItem tsmiOpen;
        ToolStripMenuItem tsmiPlayList;
        ToolStripMenuItem tsmiHelp;
        ToolStrip ts;
        ToolStrip tsStatus;
        ToolStripComboBox tscb;
        ToolStripButton tsb;
        ToolStripButton tsbJustDownload;
        StatusStrip ssState;
        SubReader sr;
        PlayList pl;
        System.Windows.Forms.Timer timer;
        int iKeyValue;
        public MainApp()
        {
            this.SuspendLayout();
            try
            {
                // Opens HKLM\SOFTWARE writable and reads the counter the download buttons
                // increase. Writing under HKLM normally needs administrator rights. If this fails,
                // a message is shown and Close is called, though construction still continues.
                rk = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                iKeyValue = (int)rk.GetValue("_value");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Please Reintall Application...");
                Close();
            }
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Start();
            StickyWindow sw = new StickyWindow(this);
            sw.StickGap = 10;
            this.Icon = Resources.BravoVia;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Size = new Size(500, 110);
            this.Text = "-  SubtitlesReader+VideoPlayer";
            this.BackColor = Color.Black;
            this.AllowDrop = true;
            this.KeyPreview = true;
            // Black is both the back colour and the transparency key, so bare form areas become
            // see-through and clickable-through. Only the strips and the title picture stay
            // visible.
            this.TransparencyKey = Color.Black;
            tslDownload = new ToolStripLabel("Download");
            tslDownload.Size = new Size(300, 30);
            tslDownload.BackgroundImage = Resources.fondo;
            tslDownload.LinkBehavior = LinkBehavior.HoverUnderline;
            tslDownload.LinkColor = Color.Blue;
            tslDownload.ToolTipText = "Download this video now!";
            tslDownload.IsLink = true;
            tslDownload.Tag = "http://support.example";

            pb = new PictureBox();
            pb.Location = new Point(0, 0);
            pb.Size = new Size(480, 20);
            pb.BackColor = Color.Black;
            pb.BackgroundImage = Resources.titlebar;
            pb.BackgroundImageLayout = ImageLayout.Stretch;
            pb.BorderStyle = BorderStyle.None;
            pb.Parent = this;

            Button close = new Button();
            close.Location = new Point(480, 0);
            close.Size = new Size(17, 17);
            close.Parent = this;
            close.BackColor = Color.Blue;
            close.Image = Resources.close;
            close.Cursor = Cursors.Hand;
            close.Click += new EventHandler(this.close_Click);

            ts = new ToolStrip();
            tscb = new ToolStripComboBox();
            tscb.Size = new Size(300, 30);
            tscb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            tscb.BackColor = Color.LightYellow;
            tscb.ForeColor = Color.Peru;
            tscb.DropDownStyle = ComboBoxStyle.DropDown;

            tsb = new ToolStripButton();
            tsb.BackgroundImage = Resources.fondo;
            tsb.ForeColor = Color.Peru;
            tsb.Text = "Go Video!";

            tsbJustDownload = new ToolStripButton();
            tsbJustDownload.BackgroundImage = Resources.fondo;
            tsbJustDownload.ForeColor = Color.Peru;
            tsbJustDownload.Text = "Just Download";

            ts.Items.Add(new ToolStripSeparator());
            ts.Items.Add(tscb);
            ts.Items.Add(new ToolStripSeparator());
            ts.Items.Add(tsb);
            ts.Items.Add(new ToolStripSeparator());
            ts.Items.Add(tsbJustDownload);
            ts.Dock = DockStyle.Bottom;

            tsmiHelp = new ToolStripMenuItem();
            tsmiHelp.ForeColor = Color.Peru;
            tsmiHelp.Text = "Help";
            tsmiHelp.DropDownItems.Add("Help            F1");
            tsmiHelp.DropDownItems.Add("About us...");

            tsmiOpen = new ToolStripMenuItem();
            tsmiOpen.ForeColor = Color.Peru;
            tsmiOpen.Text = "Open";

            tsmiFile = new ToolStripMenuItem();
            tsmiFile.ForeColor = Color.Peru;
            tsmiFile.Text = "File";
            tsmiFile.DropDownItems.Add(tsmiOpen);
            tsmiFile.DropDownItems.Add("Exit");

            tsmiVideoPlayer = new ToolStripMenuItem();
            tsmiVideoPlayer.ForeColor = Color.Peru;
            tsmiVideoPlayer.Enabled = true;//must be true
            tsmiVideoPlayer.Text = "Video Player";

            tsmiSubRead = new ToolStripMenuItem();
            tsmiSubRead.Enabled = true;
            tsmiSubRead.ForeColor = Color.Peru;
            tsmiSubRead.Text = "Subtitles Player";

            tsmiPlayList = new ToolStripMenuItem();
            tsmiPlayList.Enabled = true;
            tsmiPlayList.ForeColor = Color.Peru;
            tsmiPlayList.Text = "PlayList";

            tsmiView = new ToolStripMenuItem("View");
            tsmiView.ForeColor = Color.Peru;
            tsmiView.DropDownItems.Add("Full Screen (F11)");
            tsmiView.DropDownItems.Add(tsmiVideoPlayer);
            tsmiView.DropDownItems.Add(tsmiSubRead);
            tsmiView.DropDownItems.Add(tsmiPlayList);

            ms = new MenuStrip();
            ms.BackgroundImage = Resources.fondo;
            ms.Items.Add(tsmiFile);
            ms.Items.Add(tsmiView);
            ms.Items.Add(tsmiHelp);
            ms.Dock = DockStyle.Bottom;

            this.ssState = new StatusStrip();

            this.tsStatus = new ToolStrip();
            this.tsStatus.Dock = DockStyle.Bottom;

            this.tsStatus.Items.Add(tslDownload);

            // Joined strips stack in the panel docked at the bottom. The order of the Join calls
            // decides how the download link, the address bar and the menu are arranged.
            tsp = new ToolStripPanel();
            tsp.BackgroundImage = Resources.fondo;
            tsp.Join(tsStatus);
            tsp.Join(ts);
            tsp.Join(ms);

            tsp.Dock = DockStyle.Bottom;
            tsp.Parent = this;
            
            sr = new SubReader();
            // Owned forms stay above MainApp and are minimized with it. The video player is
            // registered here, but an instance created later from the View menu is not added as
            // owned.
            this.AddOwnedForm(sr);

            pl = new PlayList();
            pl.sr = sr;
            this.AddOwnedForm(pl);
            this.AddOwnedForm(pl.vp);
            pl.Show();
            this.ResumeLayout();

            tsmiHelp.DropDownItemClicked +=new ToolStripItemClickedEventHandler(tsmiHelp_DropDownItemClicked);
            timer.Tick += new EventHandler(timer_Tick);
            tslDownload.Click += new EventHandler(tslDownload_Click);
            tsb.Click += new EventHandler(this.tsb_Click);
            tsbJustDownload.Click += new EventHandler(this.tsbJustDownload_Click);
            tsmiView.Click += new EventHandler(this.tsmiView_Click);
            tsmiView.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.tsmiView_DropDownItemClicked);
            tsmiFile.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.tsmiFile_DropDownItemClicked);
            pb.MouseDown +=  new MouseEventHandler(this.pb_MouseDown);
            pb.MouseHover += new EventHandler(this.pb_MouseHover);
            pb.MouseLeave += new EventHandler(this.pb_MouseLeave);
            this.Load += new EventHandler(this.MainApp_Load);
            this.Move += new EventHandler(this.MainApp_Move);
            this.FormClosing += new FormClosingEventHandler(this.MainApp_FormClosing);
            this.KeyDown += new KeyEventHandler(this.MainApp_KeyDown);
            this.DragDrop += new DragEventHandler(this.MainApp_DragDrop);
            this.DragEnter += new DragEventHandler(this.MainApp_DragEnter);
        }

        /// <summary>
        /// Menu items are matched by their exact text, including the padding in "Help
        /// F1". Renaming an item breaks its handler.
        /// </summary>
        private void tsmiHelp_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.CompareTo("Help            F1") == 0)
            {
                Process.Start("IEXPLORE.EXE", "http://support.example");
            }
            if (e.ClickedItem.Text.CompareTo("About us...") == 0)
            {
                About ab = new About();
                ab.Show();
            }
        }

        /// <summary>
        /// Startup arguments are handled in Load rather than in the constructor, so the playlist
        /// window already exists. Args is then cleared so they are not handled again.
        /// </summary>
        private void MainApp_Load(System.Object sender, System.EventArgs e)
        {
            if (Args != null)
            {
                ProcessParameters(null, Args);
                Args = null;
            }
        }

        private void tsbJustDownload_Click(object sender, EventArgs e)
        {
            // Raises the registry counter on every download request before doing any work. If the
            // key cannot be read or written, nothing is requested.
            try
            {
                iKeyValue = (int)rk.GetValue("_value");
                iKeyValue++;
                rk.SetValue("_value", iKeyValue, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Please Reintall Application...");
                return;
            }
            justDownload = true;
            tslDownload.Text = "Requesting video...";
            thread = new Thread(GoVideo);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Turns the window caption into a scrolling marquee. Every 500 ms the first two characters
        /// move to the end, so "-  Sub" becomes " Sub-  ". Captions shorter than two characters
        /// other than the empty one would make Substring throw.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Empty caption guard; Substring(0, 2) needs at least two characters.
            if (this.Text.CompareTo("") == 0) return;
            string first = this.Text.Substring(0, 2);
            string second = this.Text.Substring(2);
            this.Text = second + first;
        }

        /// <summary>
        /// Refreshes the check marks from actual visibility before the menu opens, because the
        /// child windows can be closed on their own. The subtitle item is only ever unchecked here,
        /// never checked.
        /// </summary>
        private void tsmiView_Click(object sender, EventArgs e)
        {
            if (!sr.Visible)
            {
                tsmiSubRead.Checked = false;
            }
            if (pl.vp.Visible) tsmiVideoPlayer.Checked = true;
            else tsmiVideoPlayer.Checked = false;
            if (pl.Visible) tsmiPlayList.Checked = true;
            else tsmiPlayList.Checked = false;
        }

        private void tslDownload_Click(object sender, EventArgs e)
        {
            try
            {
                iKeyValue = (int)rk.GetValue("_value");
                iKeyValue++;
                rk.SetValue("_value", iKeyValue, RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Please Reintall Application...");
                return;
            }
            Process.Start("IEXPLORE.EXE", tslDownload.Tag.ToString());
            tslDownload.LinkVisited = true;
        }

        private void MainApp_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Only file drops are accepted by DragEnter, so the data here is a string array with at
        /// least one path. The caption shows just the first path.
        /// </summary>
        private void MainApp_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])(e.Data.GetData(DataFormats.FileDrop));
            this.Text = "-  SubtitlesReader+VideoPlayer - " + files[0];
            tsmiVideoPlayer.Checked = true;
            Item[] fs = new Item[files.Length];
            for (int i = 0; i < fs.Length; i++)
            {
                fs[i] = new Item();
                fs[i].Value = files[i];
                fs[i].Tag = (files[i].Split(new char[] { '\\' }))[files[i].Split(new char[] { '\\' }).Length - 1];
            }
            pl.Add(fs);
        }

        private void tsmiFile_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.CompareTo("Open") == 0)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "*.flv|*.flv";
                ofd.Title = "Select a Flash Video file...";
                ofd.Multiselect = true;
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    this.Text = "-  SubtitlesReader+VideoPlayer - " + ofd.FileName;
                    tsmiVideoPlayer.Checked = true;
                    string[] files = ofd.FileNames;
                    Item[] fs = new Item[files.Length];
                    for (int i = 0; i < fs.Length; i++)
                    {
                        fs[i] = new Item();
                        fs[i].Value = files[i];
                        fs[i].Tag = (files[i].Split(new char[] { '\\' }))[files[i].Split(new char[] { '\\' }).Length - 1];
                    }
                    pl.Add(fs);
                }
            }
            if (e.ClickedItem.Text.CompareTo("Exit") == 0)
            {
                tsmiFile.Dispose();
                Close();
            }
        }

        private void tsmiView_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.CompareTo("Subtitles Player") == 0)
            {
                tsmiSubRead.Checked = !tsmiSubRead.Checked;
                if (tsmiSubRead.Checked)
                {
                    sr.Visible = true;
                }
                else
                {
                    sr.Visible = false;
                }
            }
            if (e.ClickedItem.Text.CompareTo("PlayList") == 0)
            {
                tsmiPlayList.Checked = !tsmiPlayList.Checked;
                if (tsmiPlayList.Checked)
                {
                    pl.Visible = true;
                }
                else
                {
                    pl.Visible = false;
                }
            }
            if (e.ClickedItem.Text.CompareTo("Video Player") == 0)
            {
                tsmiVideoPlayer.Checked = !tsmiVideoPlayer.Checked;
                if (tsmiVideoPlayer.Checked)
                {
                    // Closing a form disposes it, so turning the player back on always creates a
                    // fresh VideoPlayer instead of re-showing the old one.
                    pl.vp = new VideoPlayer();
                    pl.vp.Show();
                }
                else
                    pl.vp.Close();
            }
            // Full screen, from the menu or from F11, only applies while the player is visible.
            if (e.ClickedItem.Text.CompareTo("Full Screen (F11)") == 0 && pl.vp.Visible)
            {
                pl.vp.FullscreenMode = true;
            }
        }

        private void close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Mono does not close owned forms with their owner, so the playlist is closed here to
        /// save its list.
        /// </summary>
        private void MainApp_FormClosing(object sender, FormClosingEventArgs e)
        {
            pl.Close();
        }

        private void MainApp_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.F11 == e.KeyCode && pl.vp.Visible)
            {
                pl.vp.FullscreenMode = true;
            }
            if (Keys.F1 == e.KeyCode)
            {
                Process.Start("IEXPLORE.EXE", "http://support.example");
            }
        }

        private void pb_MouseLeave(object sender, EventArgs e)
        {
            pb.BackgroundImage = Resources.titlebar;
        }

        private void pb_MouseHover(object sender, EventArgs e)
        {
            pb.BackgroundImage = Resources.titlebarhover;
        }

        /// <summary>
        /// Lets the borderless window be dragged by its title picture. Capture is released and a
        /// caption click is sent to the form, so Windows runs its own move loop as if the real
        /// caption had been pressed.
        /// </summary>
        private void pb_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Records the horizontal gap to the video player before the drag starts, so
            // MainApp_Move can keep the player at the same x offset while the main window moves.
            idifmove = 0;
            if(pl.vp !=null)
                idifmove = pl.vp.Location.X - this.Location.X;
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, LParam(this.Location.X + e.X, this.Location.Y + e.Y));
            }
        }

        /// <summary>
        /// Carries the video player along only while its top edge sits within 30 pixels of the main
        /// window's bottom edge. For example, with the form at y = 100 and height 110, the player
        /// follows when its y is between 181 and 239. It is then snapped to y = 210, flush below
        /// the form.
        /// </summary>
        private void MainApp_Move(System.Object sender, System.EventArgs e)
        {
            if(pl.vp.Visible && (this.Location.Y + this.Height +30 > pl.vp.Location.Y && this.Location.Y + this.Height - 30 < pl.vp.Location.Y))
            {
                pl.vp.Location = new Point(this.Location.X + idifmove, this.Location.Y + this.Height);
            }
        }

        private void MainApp_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            idifmove = 0;
            if (pl.vp.Visible)
                idifmove = pl.vp.Location.X - this.Location.X;
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, LParam(this.Location.X + e.X, this.Location.Y + e.Y));
            }
        }

        /// <summary>
        /// Packs two 16-bit values into one lParam the way WM_NCLBUTTONDOWN expects: x in the low
        /// word, y in the high word. For example, x = 300 and y = 200 gives 200 &lt;&lt; 16 | 300 =
        /// 13107500. A negative x would set the high bits too, so both values are assumed to be
        /// non-negative screen coordinates.
        /// </summary>
        private int LParam(int LoWord, int HiWord)
        {
            HiWord = HiWord << 16;
            return LoWord | HiWord;
        }

        public void GoVideo()
        {
            try
            {
                setControls();
             }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Called from a background thread, but the whole body reroutes itself to the UI thread.
        /// The web request and all control updates therefore run on the UI thread, and the worker
        /// thread only starts the call and waits for it. The worker is told by the thread itself,
        /// and the call is posted rather than handed to Invoke: under Mono, InvokeRequired reads
        /// false while Load runs, and Invoke then runs the body on the worker.
        /// </summary>
        private void setControls()
        {
            if (Thread.CurrentThread == thread)
            {
                this.EndInvoke(this.BeginInvoke(new DelegateGoVideo(setControls)));
            }
            else
            {
                // The site is chosen by a substring of the typed text, checked in this order. Text
                // matching none of them returns without touching the label, so it keeps its
                // "Loading..." or "Requesting video..." text. The result is read as [0] = video
                // address and [1] = title.
                result = new string[2];
                if (tscb.Text.Contains("youtube"))
                {
                    result = request.youtube(tscb.Text);
                }
                else if (tscb.Text.Contains("dailymotion"))
                {
                    result = request.dailymotion(tscb.Text);
                }
                else if (tscb.Text.Contains("google"))
                {
                    result = request.google(tscb.Text);
                }
                else if (tscb.Text.Contains("veoh"))
                {
                    result = request.veoh(tscb.Text);
                }
                else
                    return;
                tslDownload.Text = result[1];

                // Once the stored counter reaches 30, the link and the direct download both point
                // to the donate page instead of the video address. The playlist entry still gets
                // the real address.
                if ((iKeyValue < 30)) tslDownload.Tag = result[0];
                else tslDownload.Tag = "http://support.example/donate.html";

                Item[] its = new Item[1];
                its[0] = new Item();
                its[0].Value = result[0];
                its[0].Tag = result[1];
                pl.listbox.Items.AddRange(its);
                if (justDownload)
                {
                    if ((iKeyValue < 30)) Process.Start("IEXPLORE.EXE", tslDownload.Tag.ToString());
                    else Process.Start("IEXPLORE.EXE", "http://support.example/donate.html");
                    tslDownload.LinkVisited = false;
                }
                else
                {
                    tsmiSubRead.Checked = true;
                    tsmiSubRead.Enabled = true;
                    tsmiVideoPlayer.Checked = true;
                    tsmiVideoPlayer.Enabled = true;
                    // Selecting the new last entry does not start it: Play does, as in
                    // ProcessParameters.
                    pl.listbox.SelectedIndex = pl.listbox.Items.Count - 1;
                    pl.Play();
                }
            }
        }

        /// <summary>
        /// The request runs through GoVideo on a background thread, so a hung request does not keep
        /// the process alive on exit.
        /// </summary>
        private void tsb_Click(object sender, EventArgs e)
        {
            justDownload = false;
            tslDownload.Text = "Loading...";
            thread = new Thread(GoVideo);
            thread.IsBackground = true;
            thread.Start();
        }

        public void ProcessParameters(object sender, string[] files)
        {
            if (files != null && files.Length != 0)
            {
                if (!files[0].Contains("http://"))
                {
                    Item[] fs = new Item[files.Length];
                    for (int i = 0; i < fs.Length; i++)
                    {
                        fs[i] = new Item();
                        fs[i].Value = files[i];
                        // Tag holds the display name: the text after the last backslash, for
                        // example "C:\v\a.flv" gives "a.flv". A path without a backslash is kept
                        // whole.
                        fs[i].Tag = (files[i].Split(new char[] { '\\' }))[files[i].Split(new char[] { '\\' }).Length - 1];
                    }
                    pl.Text = fs[0].Value;
                    pl.listbox.Items.AddRange(fs);
                    pl.listbox.SelectedIndex = pl.listbox.Items.Count - 1;
                    pl.Play();
                }
                else
                {
                    justDownload = false;
                    tslDownload.Text = "Loading...";
                    tscb.Text = files[0];
                    thread = new Thread(GoVideo);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            App app = new App();
            app.Run(args);
        }
        
        //*****************************************************
        //this class is granted because the 
        //enviroment is VB, so just simulating VB's class.
        //*****************************************************
        class App : WindowsFormsApplicationBase
        {
            /// <summary>
            /// Single-instance mode routes later launches to StartupNextInstance. The application
            /// ends when MainApp closes, even if owned windows are still open.
            /// </summary>
            public App()
            {
                this.IsSingleInstance = true;
                this.ShutdownStyle = ShutdownMode.AfterMainFormCloses;
                this.StartupNextInstance += new StartupNextInstanceEventHandler(SIApp_StartupNextInstance);
            }
            /// <summary>
            /// Copies the first instance's command line into Args before the form loads. Load reads
            /// it from there.
            /// </summary>
            protected override void OnCreateMainForm()
            {
                this.MainForm = new MainApp();
                (this.MainForm as MainApp).Args = new string[this.CommandLineArgs.Count];
                this.CommandLineArgs.CopyTo((this.MainForm as MainApp).Args, 0);
            }
            /// <summary>
            /// Runs when a second copy of the program starts. Its arguments are marshalled onto the
            /// running form's UI thread, and the second copy exits.
            /// </summary>
            protected void SIApp_StartupNextInstance(object sender, StartupNextInstanceEventArgs eventArgs)
            {
                string[] args = new string[eventArgs.CommandLine.Count];
                eventArgs.CommandLine.CopyTo(args, 0);
                object[] p = { this.MainForm, args };
                this.MainForm.Invoke(new ProcessParametersDelegate((this.MainForm as MainApp).ProcessParameters), p);
            }
        }
    }
}
