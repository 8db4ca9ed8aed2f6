/*
 * Starts real processes from a copy of sleep and checks that ProcessUtil.Current.KillProcess ends
 * every process of that name. It also checks how the result depends on whether any process is left
 * and on the try count.
 */
using elvitro.Utils;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace elvitro.Tests
{
    public class ProcessUtilTests
    {
        [Fact]
        public void KillProcessEndsEveryProcessOfThatName()
        {
            // A copy of sleep under a name no other process has; Linux keeps 15 characters of it.
            var name = "elvk" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var dir = Directory.CreateTempSubdirectory("elvitro-kill").FullName;
            var exe = Path.Combine(dir, name);
            File.Copy("/bin/sleep", exe);
            var first = Process.Start(exe, "60");
            var second = Process.Start(exe, "60");

            Assert.True(ProcessUtil.Current.KillProcess(name));

            // Both processes must exit within 5 s of KillProcess returning true, and no process of
            // that name may remain.
            Assert.True(first.WaitForExit(5000));
            Assert.True(second.WaitForExit(5000));
            Assert.Empty(Process.GetProcessesByName(name));
        }

        [Fact]
        public void KillProcessSucceedsWhenNoneIsLeftAndFailsWithNoTries()
        {
            Assert.True(ProcessUtil.Current.KillProcess("elvk-none-" + Guid.NewGuid().ToString("N").Substring(0, 4)));
            // With zero tries KillProcess returns false, even though no process of that name
            // exists.
            Assert.False(ProcessUtil.Current.KillProcess("elvk-none", 0));
        }
    }
}
