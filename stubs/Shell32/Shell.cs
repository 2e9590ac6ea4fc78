// Stand-in for the Windows shell's COM library (Shell32): only ShellExecute, which starts the file
// through the operating system's shell.
using System.Diagnostics;

namespace Shell32
{
    public interface IShellDispatch4
    {
        void ShellExecute(string File, object vArgs, object vDir, object vOperation, object vShow);
    }

    public class ShellClass : IShellDispatch4
    {
        public void ShellExecute(string File, object vArgs, object vDir, object vOperation, object vShow)
        {
            ProcessStartInfo info = new ProcessStartInfo(File, vArgs == null ? "" : vArgs.ToString()) { UseShellExecute = true };
            if (vDir != null) info.WorkingDirectory = vDir.ToString();
            if (vOperation != null) info.Verb = vOperation.ToString();
            Process.Start(info);
        }
    }
}
