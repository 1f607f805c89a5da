/*
 * Holds the package and task IDs of the test package, and turns file names into paths under the
 * data folder beside the test assembly. Parse wraps ParseManager, leaving out the package in
 * log-only mode. The assembly attribute stops tests of different classes from running at once, so
 * tests using the shared sysssislog table or the screen cursor don't overlap.
 */
using System;
using System.IO;
using CoreComponents;
using SSISPackageAndLogParser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The test package (tests/data/LoadSales.dtsx) and the logs of one run of it.
    /// </summary>
    public static class TestData
    {
        public const string PackageID = "{6A1F0C2E-0B7D-4E54-9C1A-3D2B7F8E9A01}";
        public const string TruncateStaging = "{A1000001-0000-4000-8000-000000000001}";
        public const string LoadCustomers = "{A1000002-0000-4000-8000-000000000002}";
        public const string ArchiveOldRows = "{A1000003-0000-4000-8000-000000000003}";
        public const string PrepareFiles = "{B2000001-0000-4000-8000-000000000011}";
        public const string CheckFolder = "{A1000004-0000-4000-8000-000000000004}";
        public const string CopyFiles = "{A1000005-0000-4000-8000-000000000005}";
        public const string ForeachFile = "{B2000002-0000-4000-8000-000000000012}";

        public static string File(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        public static PackageAndLogCollections Parse(string logFormat, string log, bool logOnly = false, string dateFormat = "DMY")
        {
            // In log-only mode the package path is null; the fourth argument is always null here.
            return new ParseManager().Parse(logOnly ? null : File("LoadSales.dtsx"), File(log), logFormat, null, dateFormat, logOnly);
        }
    }
}
