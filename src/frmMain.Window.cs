using System;
using System.Threading;
using System.Windows.Forms;
using DetectionTool2.Bizlogic;
using DetectionTool2.SkinControl;

namespace DetectionTool2.Forms
{
    /// <summary>
    /// The main window: the device number, the status of the hardware authorization check, and
    /// the button that runs the check.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// The status texts of a passed and of a failed check.
        /// </summary>
        private static string authorizedStatusText;

        private static string unauthorizedStatusText;

        private bool authorized;

        public frmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            StateCallback callback = new StateCallback { Owner = this, state = DetectionContext.Instance };
            BeginInvoke(new ActionCallback(callback.RunWithState));
        }

        private void InitUserControls(object state)
        {
            lblDeviceNum.Text = "Device number: " + ((DetectionContext)state).DeviceNum;
        }

        private void BtnAuth_Click(object sender, EventArgs e)
        {
            using (InputForm inputForm = new InputForm())
            {
                authorized = inputForm.ShowDialog(this) == DialogResult.OK;
            }
            RunAction();
            if (authorized)
            {
                new Thread(new TimedCallback { Owner = this, IEname = "Internet Explorer" }.RunWithDelay) { IsBackground = true }.Start();
            }
        }

        private void ShowAuthStatus()
        {
            lblStatus.Text = authorized ? authorizedStatusText : unauthorizedStatusText;
        }

        /// <summary>
        /// Runs on a background thread: shows the tip for ticks, then puts the check's status back.
        /// </summary>
        private void ShowReturnTip(long ticks, string IEname)
        {
            Invoke(new StatusTextHandler(str => lblStatus.Text = str), "You can go back to " + IEname + " now.");
            Thread.Sleep(new TimeSpan(ticks));
            Invoke(new RefreshHandler(RunRefresh));
        }

        private void InitializeComponent()
        {
            lblDeviceNum =
            new System.Windows.Forms.Label();
            lblStatus =
            new System.Windows.Forms.Label();
            btnAuth =
            new SkinButton();
            SuspendLayout();
            lblDeviceNum.AutoSize = 
            true;
            lblDeviceNum.Location = new System.Drawing.Point(24, 24);
            lblDeviceNum.Name = "lblDeviceNum";
            lblDeviceNum.TabIndex = 0;
            lblStatus.AutoSize = 
            true;
            lblStatus.Location = new System.Drawing.Point(24, 56);
            lblStatus.Name = "lblStatus";
            lblStatus.TabIndex = 1;
            btnAuth.BaseColor = System.Drawing.Color.FromArgb(70, 145, 255);
            btnAuth.ForeColor = System.Drawing.Color.White;
            btnAuth.IsDrawBorder = 
            false;
            btnAuth.Location = new System.Drawing.Point(24, 96);
            btnAuth.Name = "btnAuth";
            btnAuth.Radius = 32;
            btnAuth.RoundStyle = DetectionTool2.SkinClass.RoundStyle.All;
            btnAuth.Size = new System.Drawing.Size(180, 32);
            btnAuth.TabIndex = 2;
            btnAuth.Text = "Check hardware key";
            btnAuth.Click += new System.EventHandler(BtnAuth_Click);
            ClientSize = new System.Drawing.Size(360, 152);
            Controls.Add(lblDeviceNum);
            Controls.Add(lblStatus);
            Controls.Add(btnAuth);
            FormBorderStyle = 
            System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "frmMain";
            Text = "DetectionTool2";
            Load += new System.EventHandler(FrmMain_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        private Label lblDeviceNum;

        private Label lblStatus;

        private SkinButton btnAuth;
    }
}
