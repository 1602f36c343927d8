using System;
using System.IO;

namespace SurveillanceSystem.Tests
{
    internal static class TestPaths
    {
        /// <summary>
        /// The checkout's root: the first folder above the test binaries that holds the solution.
        /// </summary>
        public static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "SurveillanceSystem.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
