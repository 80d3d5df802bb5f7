/*
 * Part of frmMain that loads two status texts from the resource table once, routes refresh and
 * action to ShowAuthStatus, and defines small holder classes. These classes capture the form and
 * one value so that a parameterless method can call InitUserControls or ShowReturnTip later.
 */
using App.Resources;

namespace DetectionTool2.Forms
{
    public partial class frmMain : BaseForm
    {
        /// <summary>
        /// Runs once, before frmMain is first used.
        /// </summary>
        static frmMain()
        {
            authorizedStatusText = ResourceKeyMapper.JFRA5AvJ8m(22994);
            unauthorizedStatusText = ResourceKeyMapper.JFRA5AvJ8m(23010);
        }

        private void RunRefresh()
        {
            ShowAuthStatus();
        }

        private void RunAction()
        {
            ShowAuthStatus();
        }

        /// <summary>
        /// Holds the state so that RunWithState can forward it to InitUserControls.
        /// </summary>
        private sealed class StateCallback
        {
            public frmMain Owner;

            public object state;

            internal void RunWithState()
            {
                Owner.InitUserControls(state);
            }
        }

        /// <summary>
        /// Holds IEname for the deferred ShowReturnTip call.
        /// </summary>
        private sealed class TimedCallback
        {
            public frmMain Owner;

            public string IEname;

            internal void RunWithDelay()
            {
                // 60000000 ticks: the tip stays for six seconds.
                Owner.ShowReturnTip(60000000L, IEname);
            }
        }

        private delegate void ActionCallback();

        public delegate void InitUserControlsCallBack(object state);

        public delegate void TabControlChangeCallBack(int index);

        private delegate void TextUpdateHandler(string txt);

        private delegate void RefreshHandler();

        private delegate void StatusTextHandler(string str);
    }
}
