using UnityEngine;
using System.Diagnostics;
using System.Threading;

namespace com.sytelor
{
    public sealed class WindowsUtility
    {
        public static void OpenOSK()
        {

            string url = FileUtility.AddFileProtocoPrefixTo(Application.streamingAssetsPath + "/osk.exe");
            Application.OpenURL(url);
        }
        /// <summary>
        /// 线程式命令调用
        /// </summary>
        /// <param name="command"></param>
        public static void RunCommandThread(string command)
        {
            Thread myThread = new Thread(() => RunCommand(command));
            myThread.Start();
        }
        public static void RunCommand(string command)
        {
            Process p = new Process();
            p.StartInfo.FileName = "powershell";
            p.StartInfo.Arguments = command;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.ErrorDialog = true;
            p.StartInfo.UseShellExecute = false;
            p.Start();
            p.WaitForExit();
            p.Close();
        }

        public static void RunProcessCommand(string command, string argument)
        {
            Process p = Process.Start(
                new ProcessStartInfo()
                {
                    FileName = command,
                    Arguments = argument,
                    CreateNoWindow = true,
                    ErrorDialog = true,
                    UseShellExecute = false
                });
            p.WaitForExit();
            p.Close();
        }
    }
}
