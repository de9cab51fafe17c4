// Stand-in for the 2N Lift8 Server's configuration program l8-config.exe, which can't be had here.
// It prints the server's configuration as the license tool reads it, and stands for the server's
// restart (-cRestartServer): the server takes the key files then in <data dir>/license as its license.
// Settings: L8_DATA_DIR (the server's data directory) and L8_SERVER_ID (its identification number).
using System;
using System.IO;
using System.Linq;

namespace l8_config
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dataDirectoryPath = Environment.GetEnvironmentVariable("L8_DATA_DIR");
            string serverID = Environment.GetEnvironmentVariable("L8_SERVER_ID");

            if(string.IsNullOrEmpty(dataDirectoryPath) || string.IsNullOrEmpty(serverID))
            {
                Console.Error.WriteLine("L8_DATA_DIR and L8_SERVER_ID must be set.");
                return 1;
            }

            string runningLicensePath = Path.Combine(dataDirectoryPath, "running-license.txt");

            if(args.Contains("-cRestartServer"))
            {
                string licenseDirectoryPath = Path.Combine(dataDirectoryPath, "license");
                string[] keyFileNames = Directory.Exists(licenseDirectoryPath)
                    ? Directory.GetFiles(licenseDirectoryPath).Select(Path.GetFileName).ToArray()
                    : new string[0];

                File.WriteAllText(runningLicensePath, keyFileNames.Length == 0 ? "none" : string.Join(", ", keyFileNames));
                return 0;
            }

            Console.WriteLine("\tApplication data directory: '" + dataDirectoryPath + "'");
            Console.WriteLine("\t2N Lift8 Server identification number: " + serverID);
            Console.WriteLine("\tLicense file: " + (File.Exists(runningLicensePath) ? File.ReadAllText(runningLicensePath) : "none"));
            return 0;
        }
    }
}
