// Stand-in for the Blue.Windows StickyWindow library, outside code that no registry serves: when
// a form that has one moves within StickGap pixels of its screen's working-area edge, or of the
// edge of another such form, it snaps to that edge.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace Blue.Windows
{
    public class StickyWindow
    {
        private static List<StickyWindow> windows = new List<StickyWindow>();
        private Form form;
        private bool snapping = false;
        public int StickGap = 20;
        public StickyWindow(Form form)
        {
            this.form = form;
            windows.Add(this);
            form.Move += new EventHandler(form_Move);
            form.Disposed += delegate { windows.Remove(this); };
        }
        private bool Near(int edge, int other)
        {
            return Math.Abs(edge - other) <= StickGap;
        }
        private void form_Move(object sender, EventArgs e)
        {
            if (snapping) return;
            Rectangle r = form.Bounds;
            Rectangle area = Screen.FromControl(form).WorkingArea;
            int x = r.X, y = r.Y;
            if (Near(r.Left, area.Left)) x = area.Left;
            else if (Near(r.Right, area.Right)) x = area.Right - r.Width;
            if (Near(r.Top, area.Top)) y = area.Top;
            else if (Near(r.Bottom, area.Bottom)) y = area.Bottom - r.Height;
            foreach (StickyWindow other in windows)
            {
                if (other == this || !other.form.Visible) continue;
                Rectangle o = other.form.Bounds;
                // Sides stick only where the two forms face each other.
                if (r.Bottom >= o.Top && r.Top <= o.Bottom)
                {
                    if (Near(r.Left, o.Right)) x = o.Right;
                    else if (Near(r.Right, o.Left)) x = o.Left - r.Width;
                }
                if (r.Right >= o.Left && r.Left <= o.Right)
                {
                    if (Near(r.Top, o.Bottom)) y = o.Bottom;
                    else if (Near(r.Bottom, o.Top)) y = o.Top - r.Height;
                }
            }
            if (x == r.X && y == r.Y) return;
            snapping = true;
            form.Location = new Point(x, y);
            snapping = false;
        }
    }
}
