using System.Windows.Forms;
using NLog;

namespace DetectionTool2.Forms
{
    /// <summary>
    /// The skinned base of the program's forms: no border (a form draws its own title bar),
    /// centred on screen, with a logger.
    /// </summary>
    public class BaseForm : Form
    {
        protected readonly Logger logger;

        public BaseForm()
        {
            logger = LogManager.GetLogger(GetType().FullName);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
