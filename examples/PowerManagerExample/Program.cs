/*
 * Queries OPST and OLED support, turns OPST on and reads its state again, then sets OLED power
 * saving and ELP through PowerManagerHelper, printing each reply; a failing command ends the run
 * in the catch, and the connection is closed either way.
 */
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK;
using System;
using System.Threading.Tasks;

namespace PowerManagerExample
{
    /// <summary>
    /// Calls a few of the SDK's methods against the running Bridge service and prints what comes back.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            try
            {
                Console.WriteLine("OPST supported: " + await PowerManagerHelper.GetIfSystemSupportsOpst());
                Console.WriteLine("OPST state: " + await PowerManagerHelper.GetOpst());
                Console.WriteLine("Enable OPST: " + await PowerManagerHelper.EnableOpst());
                Console.WriteLine("OPST state: " + await PowerManagerHelper.GetOpst());
                Console.WriteLine("OLED supported: " + await PowerManagerHelper.IsOledSupported());
                Console.WriteLine("OLED power saving on: " + await PowerManagerHelper.SetOLEDPowerSavingOn());
                Console.WriteLine("Set ELP on: " + await PowerManagerHelper.SetElp(true));
            }
            catch (Exception e)
            {
                // A service error arrives as an exception whose HResult is the service status, so
                // on a machine lacking OLED the run stops at the power-saving call and SetElp
                // never runs.
                Console.WriteLine("Error " + e.HResult + ": " + e.Message);
            }
            finally
            {
                PowerManagerHelper.CloseRPCConnection();
            }
        }
    }
}
