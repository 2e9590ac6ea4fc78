// Stand-in for the host application's add wizard, which is not rebuilt here. It takes the
// argument the launcher icon passes ("3_<category>_<ini path>"), reads Description and ActionPath
// from that ini and the action from the file ActionPath names, and appends one line to
// AddWizard.log in the icon's user folder.
using System;
using System.IO;
using System.Linq;

namespace AddWizard
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string[] parts = string.Join(" ", args).Split(new[] { '_' }, 3);
            if (parts.Length < 3) return 1;
            string userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ActiveWords");
            // The icon joins the ini name to its user folder with a backslash, which Mono's
            // argument splitting drops as an escape: put the separator back.
            string iniPath = parts[2];
            if (!File.Exists(iniPath) && iniPath.StartsWith(userPath)) iniPath = Path.Combine(userPath, iniPath.Substring(userPath.Length));
            string[] ini = File.ReadAllLines(iniPath);
            Func<string, string> value = key => ini.Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault() ?? "";
            string action = File.ReadAllText(value("ActionPath"));
            Directory.CreateDirectory(userPath);
            File.AppendAllText(Path.Combine(userPath, "AddWizard.log"), string.Format("{0}\t{1}\t{2}{3}", parts[1], value("Description"), action, Environment.NewLine));
            return 0;
        }
    }
}
