/*
 * Command-line entry point that maps list, set and get onto ElectronMicrophoneAPI and prints its
 * JSON to standard output, returning 0 when a command ran and 1 on missing, unknown or malformed
 * arguments.
 */
using System;
using System.Globalization;

public class Program
{
    private static readonly ElectronMicrophoneAPI Api = new ElectronMicrophoneAPI();

    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            PrintUsage();
            return 1;
        }

        string command = args[0];

        switch (command)
        {
            case "list":
                Console.WriteLine(Api.GetAvailableMicrophones());
                return 0;

            case "set":
                if (args.Length == 3)
                {
                    // The volume is parsed with the invariant culture so "0.5" works on any
                    // locale; a negative or non-numeric device ID fails the uint parse.
                    if (uint.TryParse(args[1], out uint setDeviceId) && float.TryParse(args[2], CultureInfo.InvariantCulture, out float volumeToSet))
                    {
                        Console.WriteLine(Api.SetMicrophoneVolumeJSON(setDeviceId, volumeToSet));
                        // Exit code 0 only means the arguments parsed; a device-level failure is
                        // reported as success false inside the JSON.
                        return 0;
                    }
                    Console.WriteLine("{\"success\": false, \"error\": \"Invalid device ID or volume value\"}");
                    return 1;
                }
                Console.WriteLine("{\"error\": \"Invalid command\"}");
                return 1;

            case "get":
                if (args.Length == 2)
                {
                    if (uint.TryParse(args[1], out uint getDeviceId))
                    {
                        Console.WriteLine(Api.GetMicrophoneVolumeJSON(getDeviceId));
                        return 0;
                    }
                    Console.WriteLine("{\"success\": false, \"error\": \"Invalid device ID\"}");
                    return 1;
                }
                Console.WriteLine("{\"error\": \"Invalid command\"}");
                return 1;

            // Unknown commands get a JSON error rather than the usage text, which is printed only
            // when no arguments are given.
            default:
               Console.WriteLine("{\"error\": \"Invalid command\"}");
               return 1;
        }
    }

    private static void PrintUsage()
    {
        Console.WriteLine(@"
Usage:
  MicrophoneControl list
  MicrophoneControl set <device> <volume>
  MicrophoneControl get <device>
");
    }
}
