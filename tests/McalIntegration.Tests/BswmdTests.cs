/*
 * Tests for the module description handling of the example SIP. Handler loads a config, matches
 * the packages of the first set and evaluates the variable actions configured to run before the
 * derivative scan, giving a handler ready to list derivatives. For a chosen derivative's file name
 * fragment the handler then determines which description files apply. It copies them into the
 * SIP's Bswmd folder under names without the fragment and deletes them again. The scan test
 * rewrites the config on disk before calling Handler, which reads it afresh.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using McalIntegration;
using Xunit;
using static McalIntegration.Tests.TestSip;

namespace McalIntegration.Tests
{
    /// <summary>
    /// The derivatives of the example SIP and their module description files.
    /// </summary>
    public class BswmdTests
    {
        private static BswmdFileHandler Handler(string config)
        {
            Load(config);
            DataContainer.MatchPackages(ConfigReader.Config.PackageSets[0]);
            BswmdFileHandler handler = new BswmdFileHandler();
            handler.EvaluateVariables(ConfigReader.Config.BswmdDerivativesCfg.VarActionsBeforeScan);
            return handler;
        }

        [Fact]
        public void Listed_derivatives_follow_their_conditions_and_their_files_are_copied_and_deleted()
        {
            string sip = CopyExampleSip();
            Write(Path.Combine(sip, "ThirdParty", "McalSupply", "Mcal_Demo_Base_1.0.0", "Supply", "Bswmd", "Renesas", "Port_bswmd_pin_to_port.arxml"), "port");
            BswmdFileHandler handler = Handler(ExampleConfig(sip));
            BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = true };

            // Of the listed derivatives only 02 and 05 are returned, the ones whose conditions
            // hold for this SIP.
            Assert.Equal(new[] { "02", "05" }, handler.GetDerivatives().Derivatives.Select(d => d.FileNameFragment));

            handler.DetermineListOfBswmdFiles("02");
            // For 02 the exact file Can_bswmd_02 and the range file Fls_bswmd_01_to_03 apply; the
            // Port file written above is not picked.
            Assert.Equal(new[] { "Can_bswmd_02.arxml", "Fls_bswmd_01_to_03.arxml" }, handler.GetListOfBswmdFiles().Select(t => FileDirectoryExt.GetFileNameLong(t.FilePath)));
            handler.CopyBswmdFiles(worker);
            // The copies drop the fragment, giving Can_bswmd.arxml and Fls_bswmd.arxml, while the
            // Readme.txt already in the folder stays.
            Assert.Equal(new[] { "Can_bswmd.arxml", "Fls_bswmd.arxml", "Readme.txt" }, Directory.GetFiles(Path.Combine(sip, "Bswmd")).Select(Path.GetFileName).OrderBy(n => n));

            handler.DeleteBswmdFiles(worker);
            // Deleting removes only the copied files.
            Assert.Equal(new[] { "Readme.txt" }, Directory.GetFiles(Path.Combine(sip, "Bswmd")).Select(Path.GetFileName));
        }

        [Fact]
        public void A_derivative_scan_finds_the_derivatives_by_pattern()
        {
            string sip = CopyExampleSip();
            string config = ExampleConfig(sip);
            string text = File.ReadAllText(config);
            int start = text.IndexOf("<Derivatives>");
            // end points past the closing tag, so the whole listed Derivatives element is cut out.
            int end = text.IndexOf("</Derivatives>") + "</Derivatives>".Length;
            // The backslashes are escaped once for C# and once for the regex. The group captures
            // the number in Can_bswmd_NN.arxml, so Can_bswmd_02.arxml yields the name Scanned 02
            // and the fragment 02.
            File.WriteAllText(config, text.Substring(0, start) + "<DerivativeScan><Pattern>ThirdParty\\\\McalSupply\\\\Mcal_Demo_Base_[0-9.]*\\\\Supply\\\\Bswmd\\\\Can_bswmd_(\\d+)\\.arxml</Pattern>" +
                "<DisplayNameBOP>Scanned $1</DisplayNameBOP><IdentifyingFileFragmentBOP>$1</IdentifyingFileFragmentBOP></DerivativeScan>" + text.Substring(end));

            BswmdFileHandler.BswmdDerivatives derivatives = Handler(config).GetDerivatives();

            Assert.Equal(new[] { "Scanned 02", "Scanned 05" }, derivatives.Derivatives.Select(d => d.Name));
            Assert.Equal(new[] { "02", "05" }, derivatives.Derivatives.Select(d => d.FileNameFragment));
        }
    }
}
