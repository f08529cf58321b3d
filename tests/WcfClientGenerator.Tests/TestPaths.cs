using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WcfClientGenerator.Tests
{
    /// <summary>
    /// Where the tests find the built parts and write what they make.
    /// </summary>
    internal static class TestPaths
    {
        public static string BinFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The contracts assembly in its own output folder, which holds no other dll.
        /// </summary>
        public static string ContractsAssembly
        {
            get
            {
                string configuration = Path.GetFileName(BinFolder.TrimEnd(Path.DirectorySeparatorChar));
                return Path.GetFullPath(Path.Combine(BinFolder, "..", "..", "..", "TestContracts", "bin", configuration, "TestContracts.dll"));
            }
        }

        public static string TemplatesAssembly
        {
            get { return Path.Combine(BinFolder, "WcfClientTemplates.dll"); }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wcg-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
