/*
 * Starts msiexec from the system directory to uninstall one product, showing reduced UI.
 */
using System;
using System.Diagnostics;

namespace Uninstall
{
    class Program
    {
        static void Main(string[] args)
        {
            string systemRoot = System.Environment.SystemDirectory;
            // The process is not awaited, so this program exits while the uninstall runs.
            Process.Start(systemRoot + "\\msiexec.exe", "/x {05414041-35A0-466D-8BD2-92139B384574} /qr");
        }
    }
}
