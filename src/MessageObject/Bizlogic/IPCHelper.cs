using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace MessageObject.Bizlogic
{
    public static class IPCHelper
    {
        /// <summary>
        /// Starts HardwareAuth.exe beside the program and queues each "msgHead|rtnResut|rtnMsg"
        /// line of its output in ChannelQueue.qMsg as it arrives.
        /// </summary>
        public static void CallIPCServer(out Process process, string arguments)
        {
            process = new Process();
            process.StartInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HardwareAuth.exe"), arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            process.OutputDataReceived += (sender, e) =>
            {
                string[] fields = (e.Data ?? "").Split('|');
                if (fields.Length == 3)
                {
                    lock (ChannelQueue.qMsg)
                    {
                        ChannelQueue.qMsg.Enqueue(new KeyValuePair<string, IpcMsg>(fields[0], new IpcMsg { msgHead = fields[0], rtnResut = fields[1], rtnMsg = fields[2] }));
                    }
                }
            };
            process.Start();
            process.BeginOutputReadLine();
        }
    }
}
