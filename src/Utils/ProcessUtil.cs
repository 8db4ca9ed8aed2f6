/*
 * Provides a lazily created singleton whose method kills every process with a given name, then
 * checks whether any remain, pausing one second between rounds until none are left or the attempts
 * run out.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace elvitro.Utils
{
    public class ProcessUtil
    {
        static readonly Lazy<ProcessUtil> _instance = new Lazy<ProcessUtil>(() =>
        {
            return new ProcessUtil();
        });
        /// <summary>
        /// 获取处理单例
        /// </summary>
        public static ProcessUtil Current => _instance.Value;
        /// <summary>
        /// 关掉多个同名的进程
        /// </summary>
        /// <param name="name">进程名字</param>
        /// <param name="fusecount">保险系数 超过这个次数再判定失败</param>
        /// <returns>成功关闭返回true</returns>
        public bool KillProcess(string name,int fusecount = 5)
        {
            bool killed = false;
            // With fusecount 5 and a process that never exits, this runs five rounds, sleeping
            // after each, and returns false; zero or negative returns false without trying.
            for (int i = 0; i < fusecount; i++)
            {
                Process.GetProcessesByName(name).ToList().ForEach(app =>
                {
                    // Kill failures are ignored here; success is judged only by the recheck below.
                    try { app.Kill(); } catch { }
                });
                if (!Process.GetProcessesByName(name).Any())
                {
                    killed = true;
                    break; //跳出循环 成功判定
                }
                Thread.Sleep(1000);//没有成功杀死 等1秒
            }
            return killed;
        }
    }
}
