/*
 * Keeps per-registry text files of report numbers under BaseDir/NetResto/Registre, one number per
 * line. The registry is the part of a report number before the first '-', so "12-345" lives in
 * 12.txt. Init must set BaseDir before any path is built, because Path.Combine throws on null. A
 * single shared instance serializes appends with a lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Brimera.Objects
{
    public class NetRestoManager
    {
        public String BaseDir { get; set; }

        public static NetRestoManager Instance = new NetRestoManager();

        public String RegistryDir
        {
            get
            {
                return Path.Combine(BaseDir, "NetResto", "Registre");
            }
        }

        object lockObject = new object();

        /// <summary>
        /// String.Split always returns at least one element, so for input with no '-' the whole
        /// number is the registry.
        /// </summary>
        public string GetRegistryNumber(string reportNumber)
        {
            var arrayOfNumbers = reportNumber.Split('-');
            if (arrayOfNumbers.Length == 0)
            {
                return "1";
            }
            return arrayOfNumbers[0];
        }

        public List<string> GetReportNumbersInRegistry(string registryNumber)
        {
            var result = new List<String>();

            var path = GetRegistryFilePath(registryNumber);

            // A registry with no file yet reads as empty rather than failing.
            if (File.Exists(path))
            {
                result.AddRange(File.ReadAllLines(path));
            }

            return result;
        }

        public string GetRegistryFilePath(string registryNumber)
        {
            return Path.Combine(RegistryDir, registryNumber + ".txt");
        }

        public void Init(string taskDir)
        {
            BaseDir = taskDir;
        }

        private NetRestoManager()
        {
        }

        /// <summary>
        /// Reads the whole registry file on each call and matches whole lines exactly.
        /// </summary>
        public bool Exists(string reportNumber)
        {
            var registryNumber = GetRegistryNumber(reportNumber);

            var numbers = GetReportNumbersInRegistry(registryNumber);

            return numbers.Contains(reportNumber);
        }

        public String GetDateId(DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }

        public DateTime GetDate(String dateId)
        {
            return DateTime.ParseExact(dateId, "yyyy-MM-dd", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Creates the registry folder if needed and appends without checking for duplicates, so
        /// adding a number twice writes two lines. Exists still returns true either way.
        /// </summary>
        public bool AddReportNumber(string reportNumber)
        {
            lock (lockObject)
            {
                var registryNumber = GetRegistryNumber(reportNumber);
                var path = GetRegistryFilePath(registryNumber);

                Brimera.Common.DirectoryServices.CreateIfDirectoryNotExists(Path.GetDirectoryName(path));

                File.AppendAllLines(path, new string[] { reportNumber });

                return true;
            }
        }
    }
}
