// STAND-IN: replaces the hardware key's vendor helper program and the USB key it talks to,
// which are a device and its driver and are not rebuilt. The key is key.txt beside this
// program: line 1 its PIN, line 2 the tries left. It checks the PIN given as "[23128]<pin>"
// and prints one reply line "[23158]|<result>|<message>" for DetectionTool2's InputForm.
using System;
using System.IO;

namespace HardwareAuth
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string pin = string.Join(" ", args).Substring("[23128]".Length);
            string keyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "key.txt");
            if (!File.Exists(keyFile))
            {
                Reply("1", "NO_KEY");
                return;
            }
            string[] key = File.ReadAllLines(keyFile);
            int triesLeft = int.Parse(key[1]);
            if (triesLeft == 0)
            {
                Reply("1", "[23304]");
            }
            else if (pin == key[0])
            {
                Reply("[5396]", "");
            }
            else
            {
                triesLeft--;
                File.WriteAllLines(keyFile, new[] { key[0], triesLeft.ToString() });
                Reply("1", triesLeft == 0 ? "[23304]" : "[23292]");
            }
        }

        private static void Reply(string result, string message)
        {
            Console.WriteLine("[23158]|" + result + "|" + message);
        }
    }
}
