using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DetectionTool2.Bizlogic;
using DetectionTool2.Forms;
using DetectionTool2.SkinControl;
using Xunit;

namespace DetectionTool2.Tests
{
    public class InputFormTests : FormDriver
    {
        private const string Device = "KEY-0001";

        private string box;

        private bool stayedOpen;

        public InputFormTests()
        {
            DetectionContext.Instance.DeviceNum = Device;
        }

        /// <summary>
        /// Shows dialog as frmMain does and, once it shows, runs act on it; keeps the text of the
        /// box it shows (box, null: none) and closes a dialog that act leaves open.
        /// </summary>
        private DialogResult Open(InputForm dialog, Action<InputForm> act)
        {
            box = null;
            stayedOpen = false;
            using (WhenOpen<InputForm>(f =>
            {
                using (WhenOpen<MessageBoxEx>(b => { box = b.Controls.OfType<Label>().Single().Text; b.Close(); }))
                {
                    act(f);
                }
                stayedOpen = f.DialogResult == DialogResult.None;
                if (stayedOpen)
                {
                    f.Close();
                }
            }))
            {
                return dialog.ShowDialog();
            }
        }

        private DialogResult Submit(string pin)
        {
            using (InputForm dialog = new InputForm())
            {
                return Open(dialog, f =>
                {
                    Find<TextBox>(f, "[23666]").Text = pin;
                    Find<Button>(f, "[23690]").PerformClick();
                });
            }
        }

        private int DeviceLabelTop(string deviceNum)
        {
            DetectionContext.Instance.DeviceNum = deviceNum;
            int top = 0;
            using (InputForm dialog = new InputForm())
            {
                Open(dialog, f =>
                {
                    Assert.Equal(deviceNum, Find<Label>(f, "[23352]").Text);
                    top = Find<Label>(f, "[23352]").Top;
                });
            }
            return top;
        }

        [Fact]
        public void Shows_the_device_number_and_lifts_one_over_32_characters()
        {
            Assert.Equal(DeviceLabelTop(new string('7', 32)) - 11, DeviceLabelTop(new string('7', 33)));
        }

        [Fact]
        public void Outside_zh_CN_the_fields_follow_their_captions()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                using (InputForm dialog = new InputForm())
                {
                    Assert.Equal(Find<Label>(dialog, "[23510]").Right, Find<TextBox>(dialog, "[23666]").Left);
                    Assert.Equal(Find<Label>(dialog, "[23456]").Right, Find<Label>(dialog, "[23352]").Left);
                }
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                using (InputForm dialog = new InputForm())
                {
                    Assert.NotEqual(Find<Label>(dialog, "[23456]").Right, Find<Label>(dialog, "[23352]").Left);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void A_right_pin_entered_closes_with_OK_and_is_stored()
        {
            using (InputForm dialog = new InputForm())
            {
                Assert.Equal(DialogResult.OK, Open(dialog, f =>
                {
                    TextBox pin = Find<TextBox>(f, "[23666]");
                    pin.Text = "123456";
                    object[] enter = { Message.Create(pin.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero) };
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pin, enter);
                }));
                Assert.Equal("123456", dialog.UserPin);
            }
            Assert.Null(box);
            Assert.Equal("123456", RegHelper.GetUserPin(Device));
        }

        [Fact]
        public void Refused_pins_show_their_box_and_keep_the_dialog_open()
        {
            Submit("12");
            Assert.Equal(("bBHjcSQT10", true), (box, stayedOpen));
            Assert.Equal("5", File.ReadAllLines(KeyFile)[1]);
            Submit("9999");
            Assert.Equal(("zLhjDqxhgl", true), (box, stayedOpen));
            Key("123456", 1);
            int handles = Directory.GetFileSystemEntries("/proc/self/fd").Length;
            Submit("9999");
            Assert.Equal(("VWsjVVq9Ol", true, handles), (box, stayedOpen, Directory.GetFileSystemEntries("/proc/self/fd").Length));
            File.Delete(KeyFile);
            Submit("123456");
            Assert.Equal(("iVJjAQ3TWH", true), (box, stayedOpen));
            DetectionContext.Instance.SpecialControls.Add("[23320]");
            try
            {
                Submit("123456");
                Assert.Equal((null, true), (box, stayedOpen));
            }
            finally
            {
                DetectionContext.Instance.SpecialControls.Remove("[23320]");
            }
            Assert.Empty(RegHelper.GetUserPin(Device));
        }

        [Fact]
        public void A_stored_pin_is_tried_as_the_dialog_opens()
        {
            RegHelper.SaveUserPin(Device, "123456");
            using (InputForm dialog = new InputForm())
            {
                Assert.Equal(DialogResult.OK, Open(dialog, f => { }));
            }
            RegHelper.SaveUserPin(Device, "9999");
            string pin = null;
            using (InputForm dialog = new InputForm())
            {
                Open(dialog, f => pin = Find<TextBox>(f, "[23666]").Text);
            }
            Assert.Equal(("", null, true), (pin, box, stayedOpen));
        }

        [Fact]
        public void The_close_button_closes_with_Cancel()
        {
            using (InputForm dialog = new InputForm())
            {
                Assert.Equal(DialogResult.Cancel, Open(dialog, f => Find<Button>(f, "[23602]").PerformClick()));
            }
            Assert.False(stayedOpen);
        }

        [Fact]
        public void A_helper_that_never_answers_is_given_up_after_15_seconds()
        {
            File.Delete(KeyFile);
            Process.Start("mkfifo", KeyFile).WaitForExit();
            Stopwatch watch = Stopwatch.StartNew();
            Submit("123456");
            Assert.InRange(watch.Elapsed.TotalSeconds, 15, 30);
            Assert.Equal(("iVJjAQ3TWH", true), (box, stayedOpen));
        }
    }
}
