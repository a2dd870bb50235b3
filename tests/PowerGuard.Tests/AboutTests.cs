/*
 * Checks that the About tab's link runs IExplore with the program's web address: a temporary
 * folder holding a fake IExplore.exe script is put first on PATH, and the test reads what that
 * script recorded, restoring PATH and deleting the folder in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PowerGuard.Tests
{
    public class AboutTests : FormTest
    {
        [Fact]
        public void WebsiteLinkOpensItsAddressWithIExplore()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string strBrowser = Path.Combine(strFolder, "IExplore.exe");
            string strPath = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(strFolder);
            // The script writes its arguments to a .tmp file and only then renames it to .out, so
            // the test never reads a half-written file.
            File.WriteAllText(strBrowser, "#!/bin/sh\necho \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.out\"\n");
            Process.Start("chmod", "+x " + strBrowser).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", strFolder + Path.PathSeparator + strPath);
            try
            {
                Click(NewForm(), "linkLabel1_Click");
                Assert.True(WaitFor(() => File.Exists(strBrowser + ".out")));
                Assert.Equal("http://www.powerguard-home.example/PowerGuard", File.ReadAllText(strBrowser + ".out").Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", strPath);
                Directory.Delete(strFolder, true);
            }
        }
    }
}
