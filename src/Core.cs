/*
 * Wraps one System.Diagnostics.Process for COM clients. The setters write into the shared
 * process's StartInfo and must run before Start, which launches the program and returns its id.
 * Waiting, stopping and the getters then act on that same process. Most members rethrow any .NET
 * exception as a COMException carrying only the original message.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.IO;
using System.Runtime.InteropServices;

namespace Wpc
{
    [GuidAttribute("0D53A3E8-E51A-49C7-944E-E72A2064F938")] 
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IComEvents))]
    public class Core : IComInterface
    {
        /// <summary>
        /// Created in the constructor and shared by every method: it holds start settings until
        /// Start, then stands for the launched process.
        /// </summary>
        private Process process;

        public Core()
        {
            process = new Process();
        }

        public void SetFile(string filename)
        {
            process.StartInfo.FileName = filename;
        }

        public void SetArgument(string argument)
        {
            process.StartInfo.Arguments = argument;
        }

        public void SetDomain(string domain)
        {
            process.StartInfo.Domain = domain;
        }

        /// <summary>
        /// CreateNoWindow only takes effect without shell execution, so true also clears
        /// UseShellExecute; false leaves UseShellExecute untouched.
        /// </summary>
        public void SetNoWindow(bool set)
        {
            process.StartInfo.CreateNoWindow = set;
            if (set)
            {
                process.StartInfo.UseShellExecute = false;
            }
        }

        /// <summary>
        /// Process.Start refuses a user name while UseShellExecute is true, so it is cleared here.
        /// </summary>
        public void SetUsername(string username)
        {
            process.StartInfo.UserName = username;
            process.StartInfo.UseShellExecute = false;
        }

        /// <summary>
        /// StartInfo.Password only accepts a SecureString, so the plain string is copied in
        /// character by character; a null password fails in the loop and surfaces as a
        /// COMException.
        /// </summary>
        public void SetPassword(string password)
        {
            try
            {
                SecureString s = new SecureString();
                foreach(char c in password)
                {
                    s.AppendChar(c);
                }
                process.StartInfo.Password = s;
            }
            catch(Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// Maps 0 to Normal, 1 to Hidden, 2 to Minimized and 3 to Maximized; any other value, such
        /// as 7, falls to the default and gives Normal.
        /// </summary>
        public void SetStyle(int style)
        {
            try
            {
                switch (style)
                {
                    case 0:
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        break;
                    case 1:
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        break;
                    case 2:
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        break;
                    case 3:
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                        break;
                    default:
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        break;
                }
            }
            catch(Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// The directory is checked now so a bad path is reported with its name; on failure the
        /// earlier working directory stays in place.
        /// </summary>
        public void SetWorkDir(string path)
        {
            if (Directory.Exists(path))
            {
                process.StartInfo.WorkingDirectory = path;
            }
            else
            {
                throw new COMException("the directory is not exist:" + path);
            }
        }

        /// <summary>
        /// Blocks for up to timeOut milliseconds (1024 by default) and returns true only if the
        /// process exited within that time.
        /// </summary>
        public bool SetWaitForExit(int timeOut = 1024)
        {
            try
            {
                return process.WaitForExit(timeOut);
            }
            catch(Exception e)
            {
                throw new COMException(e.Message);
            }
        }
        /// <summary>
        /// Returns the new process id, or 0 when Process.Start reports that no new process was
        /// started; launch failures such as a missing file arrive as COMException.
        /// </summary>
        public int Start()
        {
            try
            {
                if(process.Start())
                {
                    return process.Id;
                }
                else
                {
                    return 0;
                }
            }
            catch(Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// Type 1, the default, asks the main window to close and then releases this object's link
        /// to the process, which alone does not end it; any other value kills the process at once.
        /// </summary>
        public void Stop(int type = 1)
        {
            try
            {
                if (type == 1)
                {
                    process.CloseMainWindow();
                    process.Close();
                }
                else
                {
                    process.Kill();
                }
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public int GetPid()
        {
            return process.Id;
        }

        public int GetSessionId()
        {
            try
            {
                return process.SessionId;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public string GetProcessName()
        {
            try
            {
                return process.ProcessName;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public int GetHandleCount()
        {
            try
            {
                return process.HandleCount;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public string GetMainWindowTitle()
        {
            try
            {
                return process.MainWindowTitle;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        public string GetStartTime()
        {
            try
            {
                return process.StartTime.ToString();
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// ExitTime is only readable once the process has exited, so calling this while it runs
        /// yields a COMException.
        /// </summary>
        public string GetStopTime()
        {
            try
            {
                return process.ExitTime.ToString();
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }

        }

        public bool HasExited()
        {
            try
            {
                return process.HasExited;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }           
        }

    }
}
