using System;
using System.Windows.Forms;
using DetectionTool2.Forms;

namespace DetectionTool2
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
