// Stand-in for the user-registration service: serves on loopback (port args[0], default 5080) until killed.
using System;
using System.Threading;

namespace AppUsersService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            Server.Start(port);
            Console.WriteLine("AppUsersService listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
