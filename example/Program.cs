using System;

namespace Wpc.Example
{
    /// <summary>
    /// Stands in for a COM client: holds Core only through IComInterface, starts FILE with
    /// ARGUMENTS from its own command line, waits for it and prints what it can read.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example FILE [ARGUMENTS]");
                return 2;
            }
            IComInterface process = new Core();
            process.SetFile(args[0]);
            process.SetArgument(args.Length > 1 ? args[1] : "");
            Console.WriteLine("pid: " + process.Start());
            bool exited = process.SetWaitForExit(60000);
            Console.WriteLine("start time: " + process.GetStartTime());
            Console.WriteLine("stop time: " + (exited ? process.GetStopTime() : "still running"));
            Console.WriteLine("exited: " + process.HasExited());
            return 0;
        }
    }
}
