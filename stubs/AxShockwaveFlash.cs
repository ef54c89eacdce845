// Stand-in for the Flash player ActiveX control (AxShockwaveFlashObjects), a renderer these
// machines lack. It decodes nothing: it shows the loaded movie's address and, while playing,
// advances its frame on a timer up to a fixed last frame.
using System;
using System.Drawing;
using System.Windows.Forms;
namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Label
    {
        private Timer timer = new Timer();
        private string movie = "";
        private int frame = 0;
        public AxShockwaveFlash()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            UseMnemonic = false;
            timer.Interval = 40;
            timer.Tick += new EventHandler(timer_Tick);
        }
        public string Movie
        {
            get { return movie; }
            set { movie = value; frame = 0; Text = value; }
        }
        public bool Playing
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; }
        }
        // 100 frames at 25 per second: every movie lasts four seconds.
        public int TotalFrames
        {
            get { return 100; }
        }
        public int CurrentFrame()
        {
            return frame;
        }
        void timer_Tick(object sender, EventArgs e)
        {
            frame++;
            if (frame == TotalFrames - 1)
                timer.Stop();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
