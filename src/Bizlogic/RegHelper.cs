using Microsoft.Win32;

namespace DetectionTool2.Bizlogic
{
    /// <summary>
    /// Keeps one accepted PIN per device number under HKEY_CURRENT_USER\Software\DetectionTool2.
    /// </summary>
    public static class RegHelper
    {
        private const string KeyPath = @"Software\DetectionTool2";

        public static string GetUserPin(string deviceNum)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return key == null ? "" : key.GetValue(deviceNum, "").ToString();
            }
        }

        public static void SaveUserPin(string deviceNum, string pin)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(deviceNum, pin);
            }
        }
    }
}
