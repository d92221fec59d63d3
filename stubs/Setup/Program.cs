// Stand-in for a soft's setup program: real setups can't be run here.
// The stand-in server serves it with the soft's name and version appended after its bytes (then
// their length on 4 bytes), as a self-extracting setup carries its payload. Run, it reads them back
// from the end of its own file and writes the soft's Uninstall entry under HKEY_CURRENT_USER; run
// with /uninstall, it deletes that entry. It ignores the silent-install switches that Market adds.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace StandInSetup
{
    static class Program
    {
        static void Main(string[] args)
        {
            string path = Path.GetFullPath(Assembly.GetEntryAssembly().Location);
            byte[] file = File.ReadAllBytes(path);
            int length = BitConverter.ToInt32(file, file.Length - 4);
            string[] payload = Encoding.UTF8.GetString(file, file.Length - 4 - length, length).Split('\n');
            string key = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + payload[0];
            if (args.Length > 0 && args[0] == "/uninstall")
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
                return;
            }
            using (RegistryKey entry = Registry.CurrentUser.CreateSubKey(key))
            {
                entry.SetValue("DisplayName", payload[0]);
                entry.SetValue("DisplayVersion", payload[1]);
                entry.SetValue("UninstallString", "\"" + path + "\" /uninstall");
            }
        }
    }
}
