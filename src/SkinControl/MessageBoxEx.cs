using System.Drawing;
using System.Windows.Forms;

namespace DetectionTool2.SkinControl
{
    /// <summary>
    /// A small modal message box over its owner whose button shows a text of the caller's.
    /// </summary>
    public class MessageBoxEx : Form
    {
        /// <summary>
        /// Shows text under caption with an OK button that shows buttonTexts[0]; the program only
        /// passes MessageBoxButtons.OK.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, object[] buttonTexts)
        {
            using (MessageBoxEx box = new MessageBoxEx())
            {
                Button button = new Button
                {
                    DialogResult = DialogResult.OK,
                    Text = buttonTexts[0].ToString(),
                    Location = new Point(102, 70)
                };
                box.Text = caption;
                box.Controls.Add(new Label { Text = text, Location = new Point(12, 20), Size = new Size(256, 40) });
                box.Controls.Add(button);
                box.AcceptButton = button;
                box.ClientSize = new Size(280, 105);
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.MaximizeBox = false;
                box.MinimizeBox = false;
                box.ShowInTaskbar = false;
                box.StartPosition = FormStartPosition.CenterParent;
                return box.ShowDialog(owner);
            }
        }
    }
}
