/*
 * Runs the Uninstall program's assembly under dotnet with PATH changed so that its msiexec call
 * reaches the program in the repository's stubs/msiexec folder. It then compares the single line
 * that program prints with the expected product code and UI level.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace SurveillanceSystem.Tests
{
    public class UninstallTests
    {
        [Fact]
        public void MainHandsTheProductCodeToMsiexec()
        {
            string root = TestPaths.RepositoryRoot();
            // Uninstall is a referenced assembly, so it loads by name, and its Location is the dll
            // that dotnet runs.
            string program = Assembly.Load("Uninstall").Location;

            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + program + "\"");
            start.RedirectStandardOutput = true;
            start.UseShellExecute = false;
            // The folder goes ahead of the existing PATH, so its msiexec is found first.
            start.Environment["PATH"] = Path.Combine(root, "stubs", "msiexec") + Path.PathSeparator
                + Environment.GetEnvironmentVariable("PATH");

            using (Process process = Process.Start(start))
            {
                // Main does not wait for msiexec, but msiexec keeps the output pipe open until it
                // has printed its line.
                string output = process.StandardOutput.ReadToEnd();
                // Waiting after the read lets the process finish before its output is checked.
                process.WaitForExit();
                Assert.Equal("msiexec: remove product {05414041-35A0-466D-8BD2-92139B384574}, reduced UI",
                    output.Trim());
            }
        }
    }
}
