using System;
using System.Drawing;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
namespace SubtitlesReader_VideoPlayer
{
    /// <summary>
    /// Window of the Flash player control that plays one playlist entry. PlayList makes a fresh
    /// one for each entry and reads Finish to move to the next.
    /// </summary>
    public class VideoPlayer : Form
    {
        private AxShockwaveFlash flash;
        public Form sr;
        private bool fullscreen = false;
        private Rectangle boundsVP;
        private FormBorderStyle borderVP;
        public VideoPlayer()
        {
            flash = new AxShockwaveFlash();
            flash.Dock = DockStyle.Fill;
            flash.BackColor = Color.Black;
            flash.ForeColor = Color.Peru;
            this.Controls.Add(flash);
            this.Size = new Size(500, 400);
            this.StartPosition = FormStartPosition.Manual;
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(VideoPlayer_KeyDown);
        }
        public void LoadVideo(string video)
        {
            flash.Movie = video;
        }
        /// <summary>
        /// True plays the loaded video, false pauses it.
        /// </summary>
        public bool Playing
        {
            get { return flash.Playing; }
            set { flash.Playing = value; }
        }
        /// <summary>
        /// True once the loaded video has played to its last frame.
        /// </summary>
        public bool Finish
        {
            get { return flash.CurrentFrame() == flash.TotalFrames - 1; }
        }
        /// <summary>
        /// True makes the player borderless and fills its screen, with the subtitles window kept
        /// in front; false gives back the size and border it had.
        /// </summary>
        public bool FullscreenMode
        {
            get { return fullscreen; }
            set
            {
                if (value == fullscreen) return;
                fullscreen = value;
                if (value)
                {
                    boundsVP = this.Bounds;
                    borderVP = this.FormBorderStyle;
                    this.FormBorderStyle = FormBorderStyle.None;
                    this.Bounds = Screen.FromControl(this).Bounds;
                }
                else
                {
                    this.FormBorderStyle = borderVP;
                    this.Bounds = boundsVP;
                }
                if (sr != null)
                    sr.TopMost = value;
            }
        }
        private void VideoPlayer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                FullscreenMode = false;
        }
    }
}
