/*
 * Writes five texts of the Strings resource class to the console, each on its own line after a
 * label naming it, in a fixed order and with no input.
 */
using System;
using EdiabasLibConfigTool.Resources;

namespace EdiabasLibConfigToolExample
{
    // Prints a few texts from the resource class (reached through InternalsVisibleTo).
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("BtInitError: " + Strings.BtInitError);
            Console.WriteLine("Connecting: " + Strings.Connecting);
            Console.WriteLine("CanMode500: " + Strings.CanMode500);
            Console.WriteLine("FirmwareTooOld: " + Strings.FirmwareTooOld);
            Console.WriteLine("WifiUrlOk: " + Strings.WifiUrlOk);
        }
    }
}
