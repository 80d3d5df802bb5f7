namespace MessageObject
{
    /// <summary>
    /// One reply of a helper program.
    /// </summary>
    public class IpcMsg
    {
        public string msgHead;

        public string rtnResut;

        public string rtnMsg;
    }
}
