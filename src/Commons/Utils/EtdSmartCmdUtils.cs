/*
 * Runs ETD_SMARTCmd.exe so that it writes disk self-test results to SelfTest.csv, then parses each
 * line into a DiskSelfTestAttributes. ExecutableIsSigned is a separate check that a caller can
 * make before GetData. In GetData any failure, whether from starting the program, a non-zero exit,
 * an unreadable file or a bad line, surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Utils
{
    public static class EtdSmartCmdUtils
    {
        public static bool ExecutableIsSigned(string executablePath)
        {
            try
            {
                // Throws when no signer certificate can be read from the file, a missing file
                // included; any exception means false.
                X509Certificate.CreateFromSignedFile(executablePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static HashSet<DiskSelfTestAttributes> GetData(string dataFolder, string executableFolder)
        {
            // The utility writes into this folder, so it must exist first; an existing folder is
            // left as is.
            Directory.CreateDirectory(dataFolder);
            string dataPath = Path.Combine(dataFolder, "SelfTest.csv");
            string executablePath = Path.Combine(executableFolder, "ETD_SMARTCmd.exe");
            // The output path is quoted as the only argument, so a folder name with spaces stays a
            // single argument.
            using (Process process = Process.Start(new ProcessStartInfo(executablePath, "\"" + dataPath + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit();
                // Checked before reading, so that after a failed run a SelfTest.csv left from an
                // earlier run is not parsed.
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("ETD_SMARTCmd.exe exited with code " + process.ExitCode);
                }
            }
            return new HashSet<DiskSelfTestAttributes>(File.ReadAllLines(dataPath).Select(ParseLine));
        }

        private static DiskSelfTestAttributes ParseLine(string line)
        {
            string[] fields = line.Split(',');
            // "S3Z9NB0K123456,2,8812,3,1048576,7,90" splits into seven fields and parses;
            // "WD-WCC4N1234567,1,12034" gives three and throws. A non-numeric field fails in Parse
            // instead.
            if (fields.Length != 7)
            {
                throw new FormatException("Unexpected self-test line: " + line);
            }
            return new DiskSelfTestAttributes
            {
                DriveSerialNumber = fields[0],
                TestType = int.Parse(fields[1]),
                PowerOnHour = long.Parse(fields[2]),
                Checkpoint = long.Parse(fields[3]),
                FailLba = long.Parse(fields[4]),
                Status = int.Parse(fields[5]),
                Percent = int.Parse(fields[6])
            };
        }
    }
}
