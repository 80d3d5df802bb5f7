/*
 * Shows a modal PIN dialog for the device number held in DetectionContext and checks the PIN by
 * starting a helper process through IPCHelper, then polling ChannelQueue.qMsg for its reply. A PIN
 * that is accepted is saved through RegHelper and published in UserPin, and the form closes with
 * DialogResult.OK. On load, a PIN already stored for the device is submitted automatically with a
 * null sender, so a rejection just clears the box without a message. The check blocks the calling
 * thread while it polls. authProcess is shared between the check and the close button.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using App.Resources;
using DetectionTool2.Bizlogic;
using DetectionTool2.SkinControl;
using MessageObject;
using MessageObject.Bizlogic;
using MessageObject.Helpers;

namespace DetectionTool2.Forms
{
    public class InputForm : BaseForm
    {
        /// <summary>
        /// Both public fields start empty: DeviceNum is filled on Load, and UserPin only after a
        /// PIN is accepted.
        /// </summary>
        public InputForm()
        {
            DeviceNum = "";
            UserPin = "";
            logger.Info(ResourceKeyMapper.JFRA5AvJ8m(23026));
            InitializeComponent();
            if (!SysHelper.ISzhCN())
            {
                // This runs after InitializeComponent because it repositions controls created
                // there.
                SetInputForm4Language();
            }
        }

        /// <summary>
        /// Load handler, wired in InitializeComponent; DeviceNum must be set before the stored-PIN
        /// lookup below, which is keyed by it.
        /// </summary>
        private void 初始化表单(object sender, EventArgs e)
        {
            DeviceNum = DetectionContext.Instance.DeviceNum;
            // lblDeviceNum wraps at 143 pixels wide, so a number longer than 32 characters takes
            // several lines; the label is moved 11 pixels up for it.
            if (DeviceNum.Length > 32)
            {
                lblDeviceNum.Location = new System.Drawing.Point(lblDeviceNum.Location.X, lblDeviceNum.Location.Y - 11);
            }
            lblDeviceNum.Text = DeviceNum;
            加载本地密码();
        }

        /// <summary>
        /// Does nothing unless the PIN stored for DeviceNum is non-empty; otherwise it fills the
        /// box and confirms with a null sender, which ConfirmPin treats as an automatic attempt.
        /// </summary>
        private void 加载本地密码()
        {
            string userPin = RegHelper.GetUserPin(DeviceNum);
            if (userPin != "")
            {
                txtPin.Text = userPin;
                ConfirmPin(null, null);
            }
        }

        /// <summary>
        /// Starts the helper with the pin appended to a resource string, keeping the process in
        /// authProcess, then polls every 100 ms for a reply with the expected head. It returns two
        /// entries, the bool result and the message (null becomes ""), under the same keys
        /// ConfirmPin reads.
        /// </summary>
        private Dictionary<string, object> 启动子进程检测硬件授权(string pin)
        {
            logger.Info(ResourceKeyMapper.JFRA5AvJ8m(23054));
            IPCHelper.CallIPCServer(out authProcess, ResourceKeyMapper.JFRA5AvJ8m(23128) + pin);
            bool result = false;
            string message = "";
            int passes = 0;
            // After maxPasses polling passes (15 s) the loop ends and a helper that is still
            // running is killed below.
            int maxPasses = 150;
            IpcMsg ipcMsg = null;
            bool waiting = true;
            while (waiting && passes++ < maxPasses)
            {
                // The queue reference is re-read on every pass.
                Queue<KeyValuePair<string, IpcMsg>> queue = ChannelQueue.qMsg;
                if (queue != null && queue.Count > 0)
                {
                    // Only peeks, so a message with a different head stays in the queue.
                    ipcMsg = queue.Peek().Value;
                    if (ipcMsg.msgHead.Equals(ResourceKeyMapper.JFRA5AvJ8m(23158)))
                    {
                        queue.Dequeue();
                        // Any rtnResut other than the expected resource string counts as rejection
                        // and is logged.
                        result = ipcMsg.rtnResut == ResourceKeyMapper.JFRA5AvJ8m(5396);
                        message = ipcMsg.rtnMsg;
                        if (!result)
                        {
                            logger.Info(ResourceKeyMapper.JFRA5AvJ8m(23186) + ipcMsg.rtnMsg);
                        }
                        break;
                    }
                    Thread.Sleep(100);
                }
                else
                {
                    // The queue was empty: once the helper has exited, the queue is drained one
                    // last time so a reply posted just before exit is still read.
                    Thread.Sleep(100);
                    if (authProcess.HasExited)
                    {
                        while (queue != null && queue.Count > 0)
                        {
                            ipcMsg = queue.Peek().Value;
                            if (ipcMsg.msgHead.Equals(ResourceKeyMapper.JFRA5AvJ8m(23158)))
                            {
                                queue.Dequeue();
                                waiting = false;
                                result = ipcMsg.rtnResut == ResourceKeyMapper.JFRA5AvJ8m(5396);
                                message = ipcMsg.rtnMsg;
                                if (!result)
                                {
                                    logger.Info(ResourceKeyMapper.JFRA5AvJ8m(23186) + ipcMsg.rtnMsg);
                                }
                                break;
                            }
                            Thread.Sleep(100);
                        }
                        // The loop ends even with no reply, in which case result stays false and
                        // message stays "".
                        waiting = false;
                    }
                }
            }
            // On timeout, the post-increment leaves passes at 151. A reply or exit found on pass
            // 150 leaves it at 150, which also takes the else branch, and the helper is killed
            // only if it is still running.
            if (passes < maxPasses)
            {
                authProcess.WaitForExit();
            }
            else if (authProcess != null && !authProcess.HasExited)
            {
                authProcess.Kill();
            }
            // authProcess is cleared so BtnClose_Click no longer sees a helper to kill.
            authProcess.WaitForExit();
            authProcess.Dispose();
            authProcess = null;
            return new Dictionary<string, object>
            {
                {
                    ResourceKeyMapper.JFRA5AvJ8m(23214),
                    result
                },
                {
                    ResourceKeyMapper.JFRA5AvJ8m(23248),
                    (message == null) ? "" : message
                }
            };
        }

        /// <summary>
        /// Handles btnOk clicks, the Return key (sender btnOk) and automatic stored-PIN submission
        /// (sender null). A rejected manual attempt shows one of three messages, chosen by the
        /// returned message text. The last message appears only when SpecialControls lacks a given
        /// entry; otherwise nothing is shown.
        /// </summary>
        private void ConfirmPin(object sender, EventArgs e)
        {
            logger.Info(ResourceKeyMapper.JFRA5AvJ8m(23264));
            if (ValidateInput())
            {
                Dictionary<string, object> reply = 启动子进程检测硬件授权(txtPin.Text);
                bool accepted = (bool)reply[ResourceKeyMapper.JFRA5AvJ8m(23214)];
                string message = reply[ResourceKeyMapper.JFRA5AvJ8m(23248)].ToString();
                if (accepted)
                {
                    // Saving only after acceptance means the next load for this device submits the
                    // PIN automatically.
                    RegHelper.SaveUserPin(DeviceNum, txtPin.Text);
                    UserPin = txtPin.Text;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else if (sender == null)
                {
                    txtPin.Text = "";
                }
                else if (message == ResourceKeyMapper.JFRA5AvJ8m(23292))
                {
                    MessageBoxEx.Show(this, MessageTexts.zLhjDqxhgl(), MessageTexts.提示, MessageBoxButtons.OK, 
                    new object[]
                    {
                        MessageTexts.确定
                    });
                }
                else if (message == ResourceKeyMapper.JFRA5AvJ8m(23304))
                {
                    MessageBoxEx.Show(this, MessageTexts.VWsjVVq9Ol(), MessageTexts.提示, MessageBoxButtons.OK, 
                    new object[]
                    {
                        MessageTexts.确定
                    });
                }
                else if (!DetectionContext.Instance.SpecialControls.Contains(ResourceKeyMapper.JFRA5AvJ8m(23320)))
                {
                    MessageBoxEx.Show(this, MessageTexts.iVJjAQ3TWH(), MessageTexts.提示, MessageBoxButtons.OK, 
                    new object[]
                    {
                        MessageTexts.确定
                    });
                }
            }
        }

        /// <summary>
        /// A PIN shorter than 4 characters, such as "123", shows a message and returns false, so no
        /// helper is started.
        /// </summary>
        private bool ValidateInput()
        {
            if (txtPin.Text.Length < 4)
            {
                MessageBoxEx.Show(this, MessageTexts.bBHjcSQT10(), MessageTexts.提示, MessageBoxButtons.OK, 
                new object[]
                {
                    MessageTexts.确定
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Return reaches the form even while txtPin
        /// has focus.
        /// </summary>
        private void InputForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ConfirmPin(btnOk, null);
            }
        }

        /// <summary>
        /// The box turns orange while focused; TxtPin_Leave restores white.
        /// </summary>
        private void TxtPin_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = System.Drawing.Color.Orange;
        }

        private void TxtPin_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Kills a helper that is still running before cancelling.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            if (authProcess != null && !authProcess.HasExited)
            {
                authProcess.Kill();
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Positions and widths come from ResourceStrings through Convert.ToInt32, so each of those
        /// strings must parse as an integer.
        /// </summary>
        public void SetInputForm4Language()
        {
            ChangLanguage.SetLang(this,
                typeof(InputForm));
            // A maximum height of 0 leaves the height unlimited, so the label still wraps at the
            // new width.
            lblDeviceNum.MaximumSize = 
            new System.Drawing.Size(Convert.ToInt32(ResourceStrings.LocalizedText04()), 0);
            lblDeviceNumCaption.Left =
            Convert.ToInt32(ResourceStrings.LocalizedText05());
            // Each value control is placed at its caption's Right, so the caption must be
            // positioned first.
            lblDeviceNum.Left = lblDeviceNumCaption.Right;
            lblPinCaption.Left =
            Convert.ToInt32(ResourceStrings.LocalizedText06());
            txtPin.Left = lblPinCaption.Right;
            txtPin.Width =
            Convert.ToInt32(ResourceStrings.LocalizedText07());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control inside a 440 by 300 skinPanel with a title bar, and wires Load,
        /// KeyDown, both button clicks and the txtPin focus colours.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.
            ComponentResourceManager
            resources =
            new System.ComponentModel.
            ComponentResourceManager
                (
                    typeof(InputForm)
                );
            skinPanel = 
            new SkinPanel();
            lblHint =
            new System.Windows.Forms.Label();
            lblRequired =
            new System.Windows.Forms.Label();
            lblDeviceNum =
            new System.Windows.Forms.Label();
            lblDeviceNumCaption =
            new System.Windows.Forms.Label();
            lblPinCaption =
            new System.Windows.Forms.Label();
            pictureBox =
            new System.Windows.Forms.PictureBox();
            titlePanel =
            new System.Windows.Forms.Panel();
            btnClose =
            new SkinButton();
            lblTitle =
            new System.Windows.Forms.Label();
            txtPin =
            new System.Windows.Forms.TextBox();
            btnOk =
            new SkinButton();
            skinPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            titlePanel.SuspendLayout();
            SuspendLayout();
            skinPanel.BackColor = System.Drawing.Color.White;
            skinPanel.BorderColor = System.Drawing.Color.FromArgb(84, 171, 255);
            skinPanel.Controls.Add(lblHint);
            skinPanel.Controls.Add(lblRequired);
            skinPanel.Controls.Add(lblDeviceNum);
            skinPanel.Controls.Add(lblDeviceNumCaption);
            skinPanel.Controls.Add(lblPinCaption);
            skinPanel.Controls.Add(pictureBox);
            skinPanel.Controls.Add(titlePanel);
            skinPanel.Controls.Add(txtPin);
            skinPanel.Controls.Add(btnOk);
            skinPanel.ControlState = DetectionTool2.SkinClass.ControlState.Normal;
            skinPanel.DownBack =
            null;
            skinPanel.Location = new System.Drawing.Point(0, 0);
            skinPanel.MouseBack
            = null;
            skinPanel.Name = ResourceKeyMapper.JFRA5AvJ8m(14408);
            skinPanel.NormlBack
            = null;
            skinPanel.Size = new System.Drawing.Size(440, 300);
            skinPanel.TabIndex = 2;
            lblHint.AutoSize = 
            true;
            lblHint.Location = new System.Drawing.Point(46, 261);
            lblHint.Name = ResourceKeyMapper.JFRA5AvJ8m(3632);
            lblHint.Size = 
            new System.Drawing.Size(71, 12);
            lblHint.TabIndex = 8;
            lblHint.Text = ResourceKeyMapper.JFRA5AvJ8m(23328);
            lblHint.Visible = 
            false;
            lblRequired.AutoSize = 
            true;
            lblRequired.Font = 
            new System.Drawing.Font(ResourceKeyMapper.JFRA5AvJ8m(1268), 10.5f);
            lblRequired.ForeColor = System.Drawing.Color.Red;
            lblRequired.Location = new System.Drawing.Point(24, 261);
            lblRequired.Name = ResourceKeyMapper.JFRA5AvJ8m(5438);
            lblRequired.Size = 
            new System.Drawing.Size(15, 20);
            lblRequired.TabIndex = 7;
            lblRequired.Text = ResourceKeyMapper.JFRA5AvJ8m(23346);
            lblRequired.Visible = 
            false;
            lblDeviceNum.AutoSize = 
            true;
            lblDeviceNum.Font = 
            new System.Drawing.Font(ResourceKeyMapper.JFRA5AvJ8m(1268), 10.5f, 
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 
                134);
            lblDeviceNum.Location = new System.Drawing.Point(282, 98);
            lblDeviceNum.MaximumSize = new System.Drawing.Size(143, 0);
            lblDeviceNum.Name = ResourceKeyMapper.JFRA5AvJ8m(23352);
            lblDeviceNum.Size = new System.Drawing.Size(137, 60);
            lblDeviceNum.TabIndex = 6;
            lblDeviceNum.Text = ResourceKeyMapper.JFRA5AvJ8m(23380);
            lblDeviceNumCaption.AutoSize = 
            true;
            lblDeviceNumCaption.Font = 
            new System.Drawing.Font(ResourceKeyMapper.JFRA5AvJ8m(1268), 10.5f, 
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 
                134);
            lblDeviceNumCaption.Location = 
            new System.Drawing.Point(193, 98);
            lblDeviceNumCaption.Name = ResourceKeyMapper.JFRA5AvJ8m(23456);
            lblDeviceNumCaption.Size = 
            new System.Drawing.Size(93, 20);
            lblDeviceNumCaption.TabIndex = 5;
            lblDeviceNumCaption.Text = ResourceKeyMapper.JFRA5AvJ8m(23494);
            lblPinCaption.AutoSize = 
            true;
            lblPinCaption.Font = 
            new System.Drawing.Font(ResourceKeyMapper.JFRA5AvJ8m(1268), 10.5f, 
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, 
                134);
            lblPinCaption.Location = 
            new System.Drawing.Point(183, 156);
            lblPinCaption.Name = ResourceKeyMapper.JFRA5AvJ8m(23510);
            lblPinCaption.Size = 
            new System.Drawing.Size(103, 20);
            lblPinCaption.TabIndex = 4;
            lblPinCaption.Text = ResourceKeyMapper.JFRA5AvJ8m(23544);
            pictureBox.Image = 
            ((System.Drawing.Image)(resources.GetObject(ResourceKeyMapper.JFRA5AvJ8m(5454))));
            pictureBox.Location = 
            new System.Drawing.Point(20, 79);
            pictureBox.Name = ResourceKeyMapper.JFRA5AvJ8m(3482);
            pictureBox.Size = 
            new System.Drawing.Size(157, 157);
            pictureBox.SizeMode = 
            System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox.TabIndex = 2;
            pictureBox.TabStop = 
            false;
            titlePanel.BackColor = System.Drawing.Color.FromArgb(85, 170, 254);
            titlePanel.Controls.Add(btnClose);
            titlePanel.Controls.Add(lblTitle);
            titlePanel.Location = new System.Drawing.Point(0, 0);
            titlePanel.Name = ResourceKeyMapper.JFRA5AvJ8m(5140);
            titlePanel.Size = new System.Drawing.Size(440, 37);
            titlePanel.TabIndex = 3;
            btnClose.BackColor = 
            System.Drawing.Color.Transparent;
            btnClose.BaseColor = 
            System.Drawing.Color.Transparent;
            btnClose.BorderColor = 
            System.Drawing.Color.Transparent;
            btnClose.ControlState = DetectionTool2.SkinClass.ControlState.Normal;
            btnClose.DownBack =
            null;
            btnClose.DownBaseColor = System.Drawing.Color.Red;
            btnClose.Image = 
            ((System.Drawing.Image)(resources.GetObject(ResourceKeyMapper.JFRA5AvJ8m(23564))));
            btnClose.ImageSize
            = 
            new System.Drawing.Size(10, 10);
            btnClose.IsDrawBorder = 
            false;
            btnClose.IsDrawGlass
            = false;
            btnClose.Location = new System.Drawing.Point(408, 9);
            btnClose.MouseBack
            = null;
            btnClose.MouseBaseColor = System.Drawing.Color.FromArgb(255, 128, 128);
            btnClose.Name = ResourceKeyMapper.JFRA5AvJ8m(23602);
            btnClose.NormlBack
            = null;
            btnClose.Size = 
            new System.Drawing.Size(16, 16);
            btnClose.TabIndex = 1;
            btnClose.UseVisualStyleBackColor = 
            false;
            btnClose.Click += new System.EventHandler(BtnClose_Click);
            lblTitle.AutoSize = 
            true;
            lblTitle.Font = 
            new System.Drawing.Font(ResourceKeyMapper.JFRA5AvJ8m(1268), 9.75f, 
                System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, 
                134);
            lblTitle.ForeColor = System.Drawing.Color.White;
            lblTitle.Location = new System.Drawing.Point(12, 9);
            lblTitle.Name = ResourceKeyMapper.JFRA5AvJ8m(23628);
            lblTitle.Size = 
            new System.Drawing.Size(81, 19);
            lblTitle.TabIndex = 0;
            lblTitle.Text = ResourceKeyMapper.JFRA5AvJ8m(14604);
            txtPin.Location = new System.Drawing.Point(286, 159);
            txtPin.Name = ResourceKeyMapper.JFRA5AvJ8m(23666);
            txtPin.PasswordChar = '*';
            txtPin.Size = new System.Drawing.Size(138, 21);
            txtPin.TabIndex = 0;
            txtPin.Enter += new System.EventHandler(TxtPin_Enter);
            txtPin.Leave += new System.EventHandler(TxtPin_Leave);
            btnOk.BackColor = System.Drawing.Color.Transparent;
            btnOk.BaseColor = System.Drawing.Color.FromArgb(70, 145, 255);
            btnOk.ControlState = DetectionTool2.SkinClass.ControlState.Normal;
            btnOk.DownBack =
            null;
            btnOk.ForeColor = System.Drawing.Color.White;
            btnOk.IsDrawBorder = 
            false;
            btnOk.IsDrawGlass
            = false;
            btnOk.Location = new System.Drawing.Point(242, 204);
            btnOk.MouseBack
            = null;
            btnOk.Name = ResourceKeyMapper.JFRA5AvJ8m(23690);
            btnOk.NormlBack
            = null;
            btnOk.Radius = 32;
            btnOk.RoundStyle = DetectionTool2.SkinClass.RoundStyle.All;
            btnOk.Size = new System.Drawing.Size(103, 32);
            btnOk.TabIndex = 1;
            btnOk.Text = ResourceKeyMapper.JFRA5AvJ8m(1210);
            btnOk.UseVisualStyleBackColor = 
            false;
            btnOk.Click += new System.EventHandler(ConfirmPin);
            AutoScaleDimensions = 
            new System.Drawing.SizeF(6f, 12f);
            AutoScaleMode = 
            System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(440, 300);
            Controls.Add(skinPanel);
            KeyPreview = true;
            Name = ResourceKeyMapper.JFRA5AvJ8m(23710);
            Text = ResourceKeyMapper.JFRA5AvJ8m(23710);
            Load += new System.EventHandler(初始化表单);
            KeyDown +=
            new System.Windows.Forms.KeyEventHandler(InputForm_KeyDown);
            skinPanel.ResumeLayout(false);
            skinPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            titlePanel.ResumeLayout(false);
            titlePanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// This is the key under which the PIN is stored and looked up.
        /// </summary>
        public string DeviceNum;

        /// <summary>
        /// Callers should read this only after DialogResult.OK.
        /// </summary>
        public string UserPin;

        /// <summary>
        /// This is non-null only while a check is running.
        /// </summary>
        private Process authProcess;

        private System.ComponentModel.IContainer components;

        private TextBox txtPin;

        private SkinButton btnOk;

        private SkinPanel skinPanel;

        private Panel titlePanel;

        private Label lblTitle;

        private PictureBox pictureBox;

        private Label lblDeviceNumCaption;

        private Label lblPinCaption;

        private Label lblDeviceNum;

        private Label lblRequired;

        private Label lblHint;

        private SkinButton btnClose;
    }
}
