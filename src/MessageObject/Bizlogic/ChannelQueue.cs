using System.Collections.Generic;

namespace MessageObject.Bizlogic
{
    public static class ChannelQueue
    {
        /// <summary>
        /// The replies of helper programs, keyed by msgHead.
        /// </summary>
        public static Queue<KeyValuePair<string, IpcMsg>> qMsg = new Queue<KeyValuePair<string, IpcMsg>>();
    }
}
