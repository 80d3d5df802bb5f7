using System.Drawing;
using System.Windows.Forms;
using DetectionTool2.SkinClass;

namespace DetectionTool2.SkinControl
{
    /// <summary>
    /// A panel with a border of BorderColor and, when one is set, the image of its state behind
    /// its controls.
    /// </summary>
    public class SkinPanel : Panel
    {
        public Color BorderColor { get; set; } = Color.FromArgb(9, 112, 190);

        public ControlState ControlState { get; set; }

        public Image NormlBack { get; set; }

        public Image MouseBack { get; set; }

        public Image DownBack { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image back = ControlState == ControlState.Pressed ? DownBack : ControlState == ControlState.Hover ? MouseBack : NormlBack;
            if (back != null)
            {
                e.Graphics.DrawImage(back, ClientRectangle);
            }
            using (Pen pen = new Pen(BorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
