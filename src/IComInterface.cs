/*
 * Defines the COM contract Core implements: start options, then launch, wait and stop, then
 * queries about the running or exited process. The GUID fixes the identity COM clients bind to.
 */
using System.Runtime.InteropServices;

namespace Wpc
{
    [GuidAttribute("EAA4976A-45C3-4BC5-BC0B-E474F4C3C83F")]
    public interface IComInterface
    {
        void SetFile(string filename);
        void SetArgument(string argument);
        void SetDomain(string domain);
        void SetNoWindow(bool set);
        void SetUsername(string username);        
        void SetPassword(string password);
        void SetStyle(int style);
        void SetWorkDir(string path);
        
        bool SetWaitForExit(int timeOut = 1024);
        int Start();
        void Stop(int type = 1);
        
        int GetPid();
        int GetSessionId();
        string GetProcessName();
        int GetHandleCount();  
        string GetMainWindowTitle();
        string GetStartTime();
        string GetStopTime();
        bool HasExited();
    }
    
}
