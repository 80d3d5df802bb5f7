using System.Globalization;

namespace MessageObject.Helpers
{
    public static class SysHelper
    {
        public static bool ISzhCN()
        {
            return CultureInfo.CurrentUICulture.Name == "zh-CN";
        }
    }
}
