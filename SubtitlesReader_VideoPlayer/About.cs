/*
 * Shows a borderless, semi-transparent about window with product text, a link that opens a fixed
 * web address in a browser, and a link that closes the window. The constructor sets the label
 * texts after InitializeComponent, replacing the designer placeholders. A single Timer closes the
 * form on its first tick unless the close link is clicked first. A left mouse-down on the form
 * body passes the drag to Windows.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
namespace SubtitlesReader_VideoPlayer
{
    /// <summary>
    /// Borderless about box that closes itself after five seconds and can be dragged by its body.
    /// </summary>
    public class About : Form
    {
        /// <summary>
        /// Win32 values for a non-client left-button-down message and a caption hit-test result,
        /// used together in About_MouseDown.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        private Timer timer;
        private Label lbAbout;
        private LinkLabel llbAbout;
        private LinkLabel llbWebPage;
        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        private System.ComponentModel.IContainer components = null;
        public About()
        {
            ShowInTaskbar = false;
            // The timer starts before its Tick handler is attached further down, but a WinForms
            // Timer only raises Tick through the message loop, so no tick can be handled before
            // this constructor ends.
            timer = new Timer();
            // One-shot delay: the tick handler stops the timer before closing.
            timer.Interval = 5000;
            timer.Start();
            InitializeComponent();
            // These controls are created by InitializeComponent, so setting their texts before
            // that call would hit null fields.
            llbAbout.Text = "Close"; lbAbout.Text = "SubtitlesReader+VideoPlayer v.1.0 Build 348"
                + Environment.NewLine + Environment.NewLine + "All rigth reserved to Sample Vendor Company." + Environment.NewLine + Environment.NewLine
                + "Visit our web page:";
            llbWebPage.Text="http://vendor-site.example";
            timer.Tick += new EventHandler(timer_Tick);
            llbWebPage.Click += new EventHandler(llbWebPage_Click);
            llbAbout.Click += new EventHandler(llbAbout_Click);
            this.MouseDown += new MouseEventHandler(About_MouseDown);
        }
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Close();
        }
        /// <summary>
        /// Releasing mouse capture and sending a caption hit message lets Windows move this
        /// borderless form as if its title bar were dragged.
        /// </summary>
        void About_MouseDown(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                // The form is released from holding the mouse before the caption message is sent,
                // so Windows can take over the drag.
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);

            }
        }
        void llbWebPage_Click(object sender, EventArgs e)
        {
            Process.Start("IEXPLORE.EXE", "http://vendor-site.example");
        }
        void llbAbout_Click(object sender, EventArgs e)
        {
            Close();
        }
        void lbAbout_Click(object sender, EventArgs e)
        {
        }
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// FormBorderStyle None removes the title bar, which is why dragging goes through
        /// About_MouseDown; Opacity 0.7 fades the whole window, and TransparencyKey White makes
        /// white pixels see-through.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbAbout = new System.Windows.Forms.Label();
            this.llbAbout = new System.Windows.Forms.LinkLabel();
            this.llbWebPage = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            //
            // lbAbout
            //
            this.lbAbout.AutoSize = true;
            this.lbAbout.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lbAbout.Location = new System.Drawing.Point(21, 24);
            this.lbAbout.Name = "lbAbout";
            this.lbAbout.Size = new System.Drawing.Size(171, 13);
            this.lbAbout.TabIndex = 0;
            this.lbAbout.Text = "SubtitlesReader+VideoPlayer v1.0 ";
            this.lbAbout.Click += new System.EventHandler(this.lbAbout_Click);
            //
            // llbAbout
            //
            this.llbAbout.AutoSize = true;
            this.llbAbout.Location = new System.Drawing.Point(21, 117);
            this.llbAbout.Name = "llbAbout";
            this.llbAbout.Size = new System.Drawing.Size(17, 13);
            this.llbAbout.TabIndex = 1;
            this.llbAbout.TabStop = true;
            this.llbAbout.Text = "llb";
            //
            // llbWebPage
            //
            this.llbWebPage.AutoSize = true;
            this.llbWebPage.Location = new System.Drawing.Point(21, 95);
            this.llbWebPage.Name = "llbWebPage";
            this.llbWebPage.Size = new System.Drawing.Size(55, 13);
            this.llbWebPage.TabIndex = 2;
            this.llbWebPage.TabStop = true;
            this.llbWebPage.Text = "linkLabel1";
            //
            // About
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(337, 179);
            this.Controls.Add(this.llbWebPage);
            this.Controls.Add(this.llbAbout);
            this.Controls.Add(this.lbAbout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "About";
            this.Opacity = 0.7;
            this.Text = "About us...";
            this.TransparencyKey = System.Drawing.Color.White;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
