using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DetectionTool2.Bizlogic;
using DetectionTool2.Forms;
using Xunit;

namespace DetectionTool2.Tests
{
    public class MainWindowTests : FormDriver
    {
        private static bool Pump(Func<bool> until, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return until();
        }

        [Fact]
        public void The_check_shows_its_outcome_then_the_tip_then_the_outcome_again()
        {
            DetectionContext.Instance.DeviceNum = "KEY-0001";
            using (frmMain main = new frmMain())
            {
                main.Show();
                Label status = Find<Label>(main, "lblStatus");
                Assert.True(Pump(() => Find<Label>(main, "lblDeviceNum").Text.EndsWith("KEY-0001"), 5));
                using (WhenOpen<InputForm>(dialog => Find<Button>(dialog, "[23602]").PerformClick()))
                {
                    Find<Button>(main, "btnAuth").PerformClick();
                }
                Assert.Equal("[23010]", status.Text);
                using (WhenOpen<InputForm>(dialog =>
                {
                    Find<TextBox>(dialog, "[23666]").Text = "123456";
                    Find<Button>(dialog, "[23690]").PerformClick();
                }))
                {
                    Find<Button>(main, "btnAuth").PerformClick();
                }
                Assert.Equal("[22994]", status.Text);
                Assert.True(Pump(() => status.Text != "[22994]", 5));
                Assert.True(Pump(() => status.Text == "[22994]", 10));
            }
        }
    }
}
