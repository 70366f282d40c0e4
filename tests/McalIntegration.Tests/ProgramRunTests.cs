/*
 * Runs the program as a separate process in prepare, undoprepare and remove mode on a copy of the
 * example SIP, then checks the exit codes and the files left behind. With -b the program writes
 * its exit code into the batch file's set MIP_ERRORLEVEL line, so the batch's exit /b reports the
 * same value.
 */
using System.IO;
using System.Linq;
using Xunit;
using static McalIntegration.Tests.TestSip;

namespace McalIntegration.Tests
{
    /// <summary>
    /// The unattended modes, run as a batch file runs them: the program as a process on a copy of
    /// the example SIP.
    /// </summary>
    public class ProgramRunTests
    {
        [Fact]
        public void Prepare_runs_the_configured_actions_and_undoprepare_reverts_copy_and_rename()
        {
            string sip = CopyExampleSip();
            string work = Path.GetDirectoryName(sip);
            string batch = Path.Combine(work, "run.bat");
            string settings = Path.Combine(sip, "Settings");
            // The line starts at 99 so the test can see that it was rewritten.
            Write(batch, "@echo off\r\nset MIP_ERRORLEVEL=99\r\nexit /b %MIP_ERRORLEVEL%\r\n");

            Assert.Equal(0, Run(work, "-mode:prepare", "-f:" + Win(ExampleConfig(sip)), "-b:" + Win(batch)));

            Assert.Contains("set MIP_ERRORLEVEL=0\r\n", File.ReadAllText(batch));
            Assert.Equal("MCAL_VERSION = 1.0.0\nDERIVATIVE = none\n", File.ReadAllText(Path.Combine(settings, "Mcal.cfg")));
            // Prepare has copied in Can and Dio.h and given Mcal_Legacy.cfg a disabled name. The
            // ordinal sort puts upper case before lower case.
            Assert.Equal(new[] { "Can", "Dio.h", "Keep.txt", "Mcal.cfg", "Mcal_Legacy_1.0.0.cfg.disabled" },
                Directory.GetFileSystemEntries(settings).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.True(File.Exists(Path.Combine(settings, "Can", "Can_Cfg.h")));

            Assert.Equal(0, Run(work, "-mode:undoprepare", "-f:" + Win(ExampleConfig(sip)), "-b:" + Win(batch)));

            // Undoprepare removes the copies and restores the original name Mcal_Legacy.cfg.
            Assert.Equal(new[] { "Keep.txt", "Mcal.cfg", "Mcal_Legacy.cfg" },
                Directory.GetFileSystemEntries(settings).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal));

            // Without Mcal.cfg, a new prepare run fails with exit code 2, and that code is written
            // into the batch file too.
            File.Delete(Path.Combine(settings, "Mcal.cfg"));

            Assert.Equal(2, Run(work, "-mode:prepare", "-f:" + Win(ExampleConfig(sip)), "-b:" + Win(batch)));
            Assert.Contains("set MIP_ERRORLEVEL=2\r\n", File.ReadAllText(batch));
        }

        [Fact]
        public void Remove_deletes_the_configured_packages()
        {
            string sip = CopyExampleSip();

            Assert.Equal(0, Run(Path.GetDirectoryName(sip), "-mode:remove", "-f:" + Win(ExampleConfig(sip))));

            // Both configured packages are deleted, and the unconfigured OldStuff folder remains.
            Assert.Equal(new[] { "OldStuff" }, Directory.GetDirectories(Path.Combine(sip, "ThirdParty", "McalSupply")).Select(Path.GetFileName));
        }
    }
}
