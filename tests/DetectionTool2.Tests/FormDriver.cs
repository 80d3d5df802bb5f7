using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DetectionTool2.Tests
{
    /// <summary>
    /// Drives the program's forms from a test: acts on modal forms from inside their message
    /// loop, and resets the stand-in key and the stored PINs.
    /// </summary>
    public abstract class FormDriver
    {
        protected static readonly string KeyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "key.txt");

        protected FormDriver()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\DetectionTool2", false);
            Key("123456", 5);
        }

        /// <summary>
        /// Writes the stand-in key: its PIN and the tries left.
        /// </summary>
        protected static void Key(string pin, int triesLeft)
        {
            File.Delete(KeyFile);
            File.WriteAllLines(KeyFile, new[] { pin, triesLeft.ToString() });
        }

        /// <summary>
        /// Runs act on the first visible form of type T once one is open, from a timer ticking in
        /// whatever message loop runs then. Dispose the timer to stop waiting.
        /// </summary>
        protected static Timer WhenOpen<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
            return timer;
        }

        protected static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
