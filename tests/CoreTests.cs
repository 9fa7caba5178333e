/*
 * Exercises Core through IComInterface, as a COM client would use it. Each test creates a Core,
 * sets the file, arguments and other options, calls Start, and only then reads the pid, the times
 * or the exit state, or waits. The Started helper does that create, configure and start sequence
 * for three tests. The programs used, /bin/sh, /bin/sleep and /bin/true, require a Unix-like host.
 * Bad settings are expected to fail with COMException, and reads made with no process with
 * InvalidOperationException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace Wpc.Tests
{
    /// <summary>
    /// Each job of Core, driven as a COM client holds it: through IComInterface.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void StartRunsTheConfiguredProgramWithItsArgumentsInItsFolder()
        {
            // A random folder name keeps separate runs from sharing wd.txt.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            IComInterface process = new Core();
            process.SetFile("/bin/sh");
            // The quotes keep pwd > wd.txt as a single -c argument, so the file is written in the
            // working folder, which is what the check that reads it relies on.
            process.SetArgument("-c \"pwd > wd.txt\"");
            process.SetWorkDir(dir);
            process.SetStyle(1);
            process.SetNoWindow(true);

            int pid = process.Start();

            Assert.Equal(pid, process.GetPid());
            Assert.True(process.SetWaitForExit(10000));
            Assert.Equal(dir, File.ReadAllText(Path.Combine(dir, "wd.txt")).Trim());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StopByForceEndsTheProgramAndWaitSeesIt()
        {
            IComInterface process = Started("/bin/sleep", "30");

            // A 100 ms wait on a 30 s sleep has to time out, so false here means the program is
            // still running.
            Assert.False(process.SetWaitForExit(100));
            process.Stop(0);

            Assert.True(process.SetWaitForExit());
            Assert.True(process.HasExited());
            Assert.True(DateTime.Parse(process.GetStopTime()) >= DateTime.Parse(process.GetStartTime()));
        }

        [Fact]
        public void StopByDefaultReleasesTheHandleAndLeavesTheProgramRunning()
        {
            // Mono asks a program to close its main window with SIGTERM: this one declines, once
            // its shell has had the time to set the trap.
            IComInterface process = Started("/bin/sh", "-c \"trap '' TERM; exec sleep 30\"");
            process.SetWaitForExit(500);
            // The pid is read before Stop, because afterwards GetPid is expected to throw.
            int pid = process.GetPid();

            process.Stop();

            Assert.Throws<InvalidOperationException>(() => process.GetPid());
            using (Process running = Process.GetProcessById(pid))
            {
                Assert.False(running.WaitForExit(500));
                // Stop left the program running, so the test ends it here.
                running.Kill();
            }
        }

        [Fact]
        public void ProcessNameIsReadFromTheRunningProgram()
        {
            IComInterface process = Started("/bin/sleep", "30");
            // The wait is only a pause, giving the program time to start before its name is read.
            process.SetWaitForExit(200);

            Assert.Equal("sleep", process.GetProcessName());
            process.Stop(0);
        }

        [Fact]
        public void FailuresReachTheCaller()
        {
            IComInterface process = new Core();

            Assert.Throws<COMException>(() => process.SetWorkDir("/no/such/folder"));
            Assert.Throws<COMException>(() => process.SetPassword(null));
            Assert.Throws<InvalidOperationException>(() => process.GetPid());
            process.SetFile("/no/such/program");
            Assert.Throws<COMException>(() => process.Start());
        }

        [Fact]
        public void StartAsAnotherUserRunsTheProgram()
        {
            IComInterface process = new Core();
            process.SetFile("/bin/true");
            process.SetUsername("nobody");
            process.SetDomain("WORKGROUP");
            process.SetPassword("secret");

            Assert.NotEqual(0, process.Start());
            Assert.True(process.SetWaitForExit(10000));
        }

        /// <summary>
        /// Returns without waiting, so each caller waits on or stops the process itself.
        /// </summary>
        private static IComInterface Started(string file, string argument)
        {
            IComInterface process = new Core();
            process.SetFile(file);
            process.SetArgument(argument);
            process.Start();
            return process;
        }
    }
}
