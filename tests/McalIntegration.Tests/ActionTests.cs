/*
 * Tests that drive the action layer directly. Each test builds an ActionSet and hands it to
 * ActionSetHandler.Execute with a null second argument, then checks the file system, the package's
 * PathInSip_Rel or the variables kept by ActionDataHandler. ConfigReader.Config and DataContainer
 * are static; each test fills them itself, either by assigning a MipConfig or by loading the
 * example configuration. The Step2 test executes the planned action sets in the order
 * EvaluatePackages returns them, the same order its summary assertion pins down.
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
    /// The actions that the unattended runs do not pass through.
    /// </summary>
    public class ActionTests
    {
        /// <summary>
        /// Runs one DefVar action and reads back the variable it defined under action.Name, so each
        /// caller compares the resolved value of a single variable.
        /// </summary>
        private static string Execute(ConfigReader.ConfigActionDefVar action)
        {
            ActionSetHandler.Execute(new ActionSet() { Action = action }, null);
            return ActionDataHandler.GetVariable(action.Name);
        }

        [Fact]
        public void ActionCopyPackage_copies_into_the_supply_folder_and_ActionRemovePackage_deletes_it()
        {
            Init();
            string root = NewDir();
            Write(Path.Combine(root, "Delivery", "Mcal_New_1.0", "Supply", "Can.c"), "can");
            Directory.CreateDirectory(Path.Combine(root, "Sip", "Supply"));
            // Only the two absolute paths are set on the config. The expected relative path is the
            // supply folder's path below the SIP base plus the package folder's name:
            // root\Sip\Supply relative to root\Sip gives Supply, and adding Mcal_New_1.0 gives
            // Supply\Mcal_New_1.0.
            ConfigReader.Config = new ConfigReader.MipConfig() { SipBase_PathAbs = Win(Path.Combine(root, "Sip")), McalSupply_PathAbs = Win(Path.Combine(root, "Sip", "Supply")) };
            McalPackage package = new McalPackage() { CopyFrom_Abs = Win(Path.Combine(root, "Delivery", "Mcal_New_1.0")) };

            // The copy places the whole CopyFrom_Abs folder, under its own name, inside the supply
            // folder, so Delivery\Mcal_New_1.0\Supply\Can.c ends up at
            // Sip\Supply\Mcal_New_1.0\Supply\Can.c.
            ActionSetHandler.Execute(new ActionSet() { Action = new ConfigReader.ConfigActionCopyFolder(), McalPackage = package }, null);

            Assert.Equal("can", File.ReadAllText(Path.Combine(root, "Sip", "Supply", "Mcal_New_1.0", "Supply", "Can.c")));
            Assert.Equal(@"Supply\Mcal_New_1.0", package.PathInSip_Rel);

            // Removing with the same package object deletes the folder the copy created and resets
            // PathInSip_Rel to the empty string.
            ActionSetHandler.Execute(new ActionSet() { Action = new ConfigReader.ConfigActionRemoveFolder(), McalPackage = package }, null);

            Assert.False(Directory.Exists(Path.Combine(root, "Sip", "Supply", "Mcal_New_1.0")));
            Assert.Equal("", package.PathInSip_Rel);
        }

        [Fact]
        public void Step2_removes_and_installs_the_packages_as_chosen()
        {
            string sip = CopyExampleSip();
            // The delivery folder sits beside the SIP copy, outside the SIP tree.
            string delivery = Path.Combine(Path.GetDirectoryName(sip), "Delivery", "Mcal_Demo_Base_1.0.0");
            Write(Path.Combine(delivery, "Supply", "New.txt"), "new");
            Load(ExampleConfig(sip));
            // MatchPackages has to run first; GetMcalPackageIfAvailable looks up the matched
            // packages by their configured id.
            DataContainer.MatchPackages(ConfigReader.Config.PackageSets[0]);
            DataContainer.GetMcalPackageIfAvailable(1).OverallActionSelected = McalPackage.OverallAction.IDs.REPLACE;
            DataContainer.GetMcalPackageIfAvailable(1).CopyFrom_Abs = Win(delivery);
            DataContainer.GetMcalPackageIfAvailable(2).OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
            // This entry is addressed by list index rather than by id; the expected summaries show
            // it is the unknown package, which is set to be removed.
            DataContainer.McalPackages[2].OverallActionSelected = McalPackage.OverallAction.IDs.REMOVE;

            using (Step2 step2 = new Step2())
            {
                // A REPLACE becomes a removal and a later copy, the unknown package's removal
                // falls between them, and KEEP yields no action set.
                step2.EvaluatePackages();
                Assert.Equal(new[] { "Remove the base package", "Remove unknown package", "Copy the base package into the SIP" }, step2.ActionSets.Select(a => a.Action.Summary));
                foreach (ActionSet actionSet in step2.ActionSets)
                {
                    ActionSetHandler.Execute(actionSet, null);
                }
            }

            string supply = Path.Combine(sip, "ThirdParty", "McalSupply");
            // Only the replaced base package and the kept extra package remain; the unknown
            // package's folder is gone.
            Assert.Equal(new[] { "Mcal_Demo_Base_1.0.0", "Mcal_Demo_Extra_2.1" }, Directory.GetDirectories(supply).Select(Path.GetFileName).OrderBy(n => n));
            // The replaced package holds nothing but the delivered New.txt, so the old contents
            // were deleted rather than merged.
            Assert.Equal(new[] { "New.txt" }, Directory.GetFiles(Path.Combine(supply, "Mcal_Demo_Base_1.0.0", "Supply")).Select(Path.GetFileName));
        }

        [Fact]
        public void ActionDefVar_defines_a_variable_of_each_kind()
        {
            Load(ExampleConfig(CopyExampleSip()));

            // The path kind matches the pattern against paths in the SIP and fills $1 of ValueBOP
            // with the captured group, so Mcal_Demo_Base_1.0.0 gives 1.0.0.
            Assert.Equal("1.0.0", Execute(new ConfigReader.ConfigActionDefVar() { Name = "Path", LookForPathPattern = @"ThirdParty\\McalSupply\\Mcal_Demo_Base_([0-9.]*)$", ValueBOP = "$1" }));
            // The in-file kind searches the file at PathRel for the pattern; its captured group,
            // here unknown, becomes the value.
            Assert.Equal("unknown", Execute(new ConfigReader.ConfigActionDefVar() { Name = "InFile", PathRel = @"Settings\\Mcal\.cfg", LookForPatternInFile = @"^MCAL_VERSION = (\w+)$", ValueBOP = "$1" }));
            Assert.Equal("plain", Execute(new ConfigReader.ConfigActionDefVar() { Name = "Plain", Value = "plain" }));
            // ?VAR.Path? is replaced by the variable defined two lines above, giving
            // Mcal_Demo_Base_1.0.0. BasePattern captures the 1 before the first dot, and ValueBOP
            // turns it into R1. These assertions therefore depend on their order.
            Assert.Equal("R1", Execute(new ConfigReader.ConfigActionDefVar() { Name = "Based", BaseValue = "Mcal_Demo_Base_?VAR.Path?", BasePattern = @"Mcal_Demo_Base_(\d+)\..*", ValueBOP = "R$1" }));
        }

        [Fact]
        public void An_undefined_variable_throws()
        {
            // The variable store is static, so clearing it ensures Missing is undefined whatever
            // other tests have defined.
            ActionDataHandler.Variables.Clear();

            // Assert.Throws needs the exact type, so an undefined name raises a plain Exception
            // and not a subclass.
            Exception ex = Assert.Throws<Exception>(() => ActionDataHandler.ReplaceAllVars(@"Settings\\?VAR.Missing?\\x"));

            Assert.Equal("Variable not defined: Missing", ex.Message);
        }
    }
}
