// Stand-in for the Bridge service: serves PowerManagerService on the SDK's pipe until stopped.
using System;
using System.Threading;

namespace BridgeService
{
    public static class Program
    {
        /// <summary>
        /// Usage: BridgeService [--lacks oled,opst,varibright]
        /// </summary>
        public static void Main(string[] args)
        {
            string[] lacks = args.Length == 2 && args[0] == "--lacks" ? args[1].Split(',') : new string[0];
            using (new BridgeServer(lacks))
            {
                Console.WriteLine("Bridge service stand-in serving PowerManagerService on " + BridgeServer.EndpointName
                    + "; lacks: " + (lacks.Length == 0 ? "nothing" : string.Join(",", lacks)) + ". Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
