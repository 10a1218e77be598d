using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nornenia.UI
{
    /// <summary>
    /// Push button drawn with rounded corners.
    /// </summary>
    public class RoundedButton : Button
    {
        private const int Radius = 6;

        public RoundedButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackColor = Color.Gainsboro;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Width <= 2 * Radius || Height <= 2 * Radius)
                return;
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(0, 0, 2 * Radius, 2 * Radius, 180, 90);
                path.AddArc(Width - 2 * Radius - 1, 0, 2 * Radius, 2 * Radius, 270, 90);
                path.AddArc(Width - 2 * Radius - 1, Height - 2 * Radius - 1, 2 * Radius, 2 * Radius, 0, 90);
                path.AddArc(0, Height - 2 * Radius - 1, 2 * Radius, 2 * Radius, 90, 90);
                path.CloseFigure();
                Region = new Region(path);
            }
        }
    }
}
