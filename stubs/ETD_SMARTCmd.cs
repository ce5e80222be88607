// Stand-in for the disk utility ETD_SMARTCmd.exe and the disks behind it: it writes the
// self-test log kept in selftest.csv beside it to the file named by its argument.
using System;
using System.IO;

public static class EtdSmartCmd
{
    public static int Main(string[] args)
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "selftest.csv");
        if (args.Length != 1 || !File.Exists(log))
        {
            Console.Error.WriteLine("No self-test log to write");
            return 1;
        }
        File.Copy(log, args[0], true);
        return 0;
    }
}
