/*
 * Runs an external program with an argument string and returns its standard output; build it with
 * both, then call Execute once.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace GenVersion
{
    public class ProcessTool
    {
        StringBuilder sb = new StringBuilder();
        Process process = new Process();
        public ProcessTool(String prName,String args)
        {
            process.StartInfo.FileName = prName;
            process.StartInfo.Arguments = args;
            //重定向
            process.StartInfo.UseShellExecute = false; //是否使用操作系统外壳程序启动进程
            process.StartInfo.RedirectStandardOutput = true; //是否将输出信息写入 Process.StandardOutput
            process.StartInfo.RedirectStandardInput = true;  //接受来自调用程序的输入信息  


            // Non-empty output lines are appended as they arrive on a background thread.
            process.OutputDataReceived += (sender, e) =>
                 {
                     if (!String.IsNullOrEmpty(e.Data))
                     {
                         sb.AppendLine(e.Data);
                     }
                 };
    
        }
        public string Execute()
        {
            process.Start();
            process.BeginOutputReadLine();
            // WaitForExit without a timeout also waits for the redirected output to drain, so sb
            // is complete here.
            process.WaitForExit();
            return sb.ToString();
        }
    }
}
