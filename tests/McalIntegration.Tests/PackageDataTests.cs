/*
 * Tests for reading the config, for matching configured packages against the folders in the SIP's
 * supply folder, and for two patch routines. Sip assembles a minimal config from Head, the given
 * Package elements and Tail, and writes it to Integration\MIPconfig.xml inside a new Sip folder.
 * It also creates the given folders under McalSupply. MatchPackages gives every configured package
 * a state and appends each folder that no configured package claimed as an unknown package.
 */
using System;
using System.IO;
using System.Linq;
using McalIntegration;
using Xunit;
using static McalIntegration.Tests.TestSip;

namespace McalIntegration.Tests
{
    /// <summary>
    /// ConfigReader, DataContainer's matching of configured to found packages, and PatchFiles.
    /// </summary>
    public class PackageDataTests
    {
        private const string Head = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<MipConfig xmlns=\"urn:mipconfig\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:mipconfig MIP2.1.xsd\">\n" +
            "<GeneralInformation><SipBase_RelPath>..\\\\</SipBase_RelPath><McalSupply_RelPath>McalSupply</McalSupply_RelPath></GeneralInformation>\n";
        /// <summary>
        /// The four action sections are empty, so loading this config defines no actions.
        /// </summary>
        private const string Tail = "<Install/><Prepare/><UndoPrepare/><Remove/></MipConfig>\n";

        /// <summary>
        /// NameExpected and NameDescription both get the name; as packages 2 and 3 show,
        /// NameExpected is read as a regular expression.
        /// </summary>
        private static string Package(int id, string name)
        {
            return "<Package Summary=\"P" + id + "\" Id=\"" + id + "\"><NameExpected>" + name + "</NameExpected>" +
                "<NameDescription>" + name + "</NameDescription><Description>d</Description><Mandatory>false</Mandatory></Package>\n";
        }

        /// <summary>
        /// A SIP whose supply folder holds the given package folders, and its config.
        /// </summary>
        private static string Sip(string packages, params string[] folders)
        {
            string sip = Path.Combine(NewDir(), "Sip");
            foreach (string folder in folders)
            {
                Directory.CreateDirectory(Path.Combine(sip, "McalSupply", folder));
            }
            string config = Path.Combine(sip, "Integration", "MIPconfig.xml");
            Write(config, Head + "<Packages Summary=\"Set\">\n" + packages + "</Packages>\n" + Tail);
            return config;
        }

        [Fact]
        public void MatchPackages_gives_each_state()
        {
            string packages = Package(1, "Mcal_Exact_1.0") + Package(2, "Can_R4.*") + Package(3, "Lin_.*_2\\.0") +
                "<Package Summary=\"P4\" Id=\"4\"><StructureExpected AcceptedPackages=\"^Struct_\"><Folder Name=\"Plugins\"><Folder Name=\"Eth\"/></Folder></StructureExpected>" +
                "<Description>d</Description><Mandatory>false</Mandatory></Package>\n" +
                Package(5, "Fls_Drv_3.0") + Package(6, "Pwm_Module_1.0") + Package(7, "Adc_Missing_9.9");
            // The forward slashes in Struct_X/Plugins/Eth create nested folders, so only Struct_X
            // has the Plugins\Eth structure that package 4 expects.
            string config = Sip(packages, "Mcal_Exact_1.0", "Can_R4.1", "Lin_A_2.0", "Lin_B_2.0", "Struct_X/Plugins/Eth", "Struct_Y/Plugins",
                "Fls_Drv_3.1", "Pwm_Module_1.1", "Pwm_Module_1.2", "Zzz_Other");
            Load(config);

            Assert.Equal(DataContainer.PackageFound.OK, DataContainer.IsPackageInSip("Mcal_Exact_1.0"));
            // A pattern that matches two folders, Lin_A_2.0 and Lin_B_2.0, still counts as OK.
            Assert.Equal(DataContainer.PackageFound.OK, DataContainer.IsPackageInSip("Lin_.*_2\\.0"));
            Assert.Equal(DataContainer.PackageFound.NOK, DataContainer.IsPackageInSip("Adc_Missing_9.9"));

            DataContainer.MatchPackages(ConfigReader.Config.PackageSets[0]);
            // The second call must not add entries again; the list still holds exactly nine
            // packages.
            DataContainer.MatchPackages(ConfigReader.Config.PackageSets[0]);

            // In order: 1 matches its exact name, giving EXPECTED. 2 matches one folder, giving
            // COMPATIBLE, and 3 matches two, giving COMPATIBLE_X. 4 matches only Struct_X by
            // structure, giving COMPATIBLE. 5 finds only Fls_Drv_3.1, one off, giving COMPARABLE,
            // and 6 finds two such near folders, giving COMPARABLE_X. 7 finds nothing, giving
            // NOT_AVAILABLE. Struct_Y and Zzz_Other become UNKOWN_PACKAGE.
            Assert.Equal(new[] {
                McalPackage.PossibleStates.AVAILABLE_EXPECTED, McalPackage.PossibleStates.AVAILABLE_COMPATIBLE,
                McalPackage.PossibleStates.AVAILABLE_COMPATIBLE_X, McalPackage.PossibleStates.AVAILABLE_COMPATIBLE,
                McalPackage.PossibleStates.AVAILABLE_COMPARABLE, McalPackage.PossibleStates.AVAILABLE_COMPARABLE_X,
                McalPackage.PossibleStates.NOT_AVAILABLE, McalPackage.PossibleStates.UNKOWN_PACKAGE, McalPackage.PossibleStates.UNKOWN_PACKAGE },
                DataContainer.McalPackages.Select(p => p.State).ToArray());
            // PathInSip_Rel is relative to the SIP base and separated with backslashes.
            Assert.Equal(@"McalSupply\Mcal_Exact_1.0", DataContainer.GetMcalPackageIfAvailable(1).PathInSip_Rel);
            Assert.Equal("Can_R4.1", DataContainer.GetMcalPackageIfAvailable(2).NameAvailableInSip);
            // With several matches the selectable list holds each candidate folder, here Lin_A
            // before Lin_B.
            Assert.Equal(new[] { "Lin_A_2.0", "Lin_B_2.0" }, DataContainer.GetMcalPackageIfAvailable(3).SelectablePackages.Select(c => c.packageInSip.Name));
            Assert.Equal("Struct_X", DataContainer.GetMcalPackageIfAvailable(4).NameAvailableInSip);
            // Fls_Drv_3.1 differs from the expected Fls_Drv_3.0 by one character, giving a
            // NameDistance of 1.
            Assert.Equal(1, DataContainer.GetMcalPackageIfAvailable(5).NameDistance);
            Assert.Equal(2, DataContainer.GetMcalPackageIfAvailable(6).SelectablePackages.Count);
            // A package not found in the SIP keeps an empty relative path.
            Assert.Equal("", DataContainer.GetMcalPackageIfAvailable(7).PathInSip_Rel);
            // Unknown packages come after the seven configured ones, each with its own supply
            // folder path.
            Assert.Equal(new[] { @"McalSupply\Struct_Y", @"McalSupply\Zzz_Other" }, DataContainer.McalPackages.Skip(7).Select(p => p.PathInSip_Rel));
        }

        [Fact]
        public void A_duplicated_package_id_fails_to_parse()
        {
            // Both packages carry Id 1.
            string config = Sip(Package(1, "A_1.0") + Package(1, "B_1.0"), "A_1.0");
            Init();

            // The duplicate is rejected while parsing, with a plain Exception.
            Exception ex = Assert.Throws<Exception>(() => ConfigReader.ParseConfig(Win(config)));

            Assert.Contains("Duplicated package ID", ex.Message);
        }

        [Fact]
        public void PatchFileGeneric_patches_once_and_leaves_a_patched_file_alone()
        {
            Init();
            string file = Path.Combine(NewDir(), "Mcal.cfg");
            Write(file, "A = 1\nVERSION = old\n");

            // The first call replaces the match, with $1 carrying the old value into the new line.
            PatchFiles.PatchFileGeneric(Win(file), "VERSION = (\\w+)", "VERSION = new # was $1", "VERSION = new");
            Assert.Equal("A = 1\nVERSION = new # was old\n", File.ReadAllText(file));

            // A second call with the same arguments leaves the file unchanged, even though VERSION
            // = (\w+) would still match VERSION = new.
            PatchFiles.PatchFileGeneric(Win(file), "VERSION = (\\w+)", "VERSION = new # was $1", "VERSION = new");
            Assert.Equal("A = 1\nVERSION = new # was old\n", File.ReadAllText(file));
        }

        [Fact]
        public void SetErrorLevelInBatch_rewrites_the_error_level_line()
        {
            Init();
            string batch = Path.Combine(NewDir(), "run.bat");
            Write(batch, "@echo off\r\nset MIP_ERRORLEVEL=99\r\nexit /b %MIP_ERRORLEVEL%\r\n");

            // Only the set MIP_ERRORLEVEL line changes, from 99 to 1, and the CRLF line ends are
            // kept.
            PatchFiles.SetErrorLevelInBatch(Win(batch), 1);

            Assert.Equal("@echo off\r\nset MIP_ERRORLEVEL=1\r\nexit /b %MIP_ERRORLEVEL%\r\n", File.ReadAllText(batch));
        }
    }
}
