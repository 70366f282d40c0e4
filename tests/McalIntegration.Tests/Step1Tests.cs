/*
 * Tests for Step 1's package grid, with the form actually shown. ShowStep1 loads the example
 * config, matches the packages, fills and shows the form, and pumps the message queue. Pick makes
 * a combo cell current and calls the combo's protected selection-committed and drop-down-closed
 * handlers through reflection, so the grid reacts as it would to a real pick. Each package has a
 * row tagged with its McalPackage, and the rows after it hold its path, message or package choice
 * cells.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static McalIntegration.Tests.TestSip;

namespace McalIntegration.Tests
{
    /// <summary>
    /// Step 1's grid on screen (the display of the test run): a choice arrives in a combo cell as a
    /// user's pick does, through the grid's editing combo.
    /// </summary>
    public class Step1Tests
    {
        private static Step1 ShowStep1(string sip)
        {
            Load(ExampleConfig(sip));
            DataContainer.MatchPackages(ConfigReader.Config.PackageSets[0]);
            Step1 step1 = new Step1();
            step1.LoadData();
            step1.Show();
            // DoEvents lets the pending window messages run before the grid is queried.
            Application.DoEvents();
            return step1;
        }

        /// <summary>
        /// Makes the cell current, which starts its edit, and picks the item as the combo's list does.
        /// </summary>
        private static void Pick(DataGridView grid, DataGridViewCell cell, int index)
        {
            grid.CurrentCell = cell;
            ComboBox combo = (ComboBox)grid.EditingControl;
            combo.SelectedIndex = index;
            // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the
            // protected handler is invoked directly.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { System.EventArgs.Empty });
            typeof(ComboBox).GetMethod("OnDropDownClosed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { System.EventArgs.Empty });
            Application.DoEvents();
        }

        [Fact]
        public void Copy_picked_for_a_missing_optional_package_opens_its_path_row()
        {
            string sip = CopyExampleSip();
            // Deleting Mcal_Demo_Extra_2.1 leaves package 2 missing from the SIP.
            Directory.Delete(Path.Combine(sip, "ThirdParty", "McalSupply", "Mcal_Demo_Extra_2.1"), true);
            using (Step1 step1 = ShowStep1(sip))
            {
                DataGridView grid = (DataGridView)step1.Controls.Find("dataGridView1", true)[0];
                McalPackage extra = DataContainer.GetMcalPackageIfAvailable(2);
                // Each package's row is found through its Tag, which holds the McalPackage.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Tag == extra);

                // Column 2 holds the action combo; for this missing package, item 1 is Copy.
                Pick(grid, row.Cells[2], 1);

                Assert.Equal(McalPackage.OverallAction.IDs.COPY, extra.OverallActionSelected);
                Assert.Equal("[Click here to choose path...]", grid.Rows[row.Index + 1].Cells[2].Value);
                // The row after the package asks for a path, and the one after that keeps the
                // prompt until a path is given.
                Assert.Equal("Please specify a path or choose different action.", grid.Rows[row.Index + 2].Cells[2].Value);

                // Moving to the path row must leave the current cell there and must not change the
                // chosen action.
                grid.CurrentCell = grid.Rows[row.Index + 1].Cells[0];

                Assert.Equal(row.Index + 1, grid.CurrentCell.RowIndex);
                Assert.Equal(McalPackage.OverallAction.IDs.COPY, extra.OverallActionSelected);
            }
        }

        [Fact]
        public void A_package_picked_among_several_comparable_ones_becomes_the_package_in_the_SIP()
        {
            string sip = CopyExampleSip();
            // A second Extra folder, 2.2, gives package 2 two comparable candidates, and 2.1 is
            // the one taken at first.
            Write(Path.Combine(sip, "ThirdParty", "McalSupply", "Mcal_Demo_Extra_2.2", "Supply", "Readme.txt"), "extra");
            using (Step1 step1 = ShowStep1(sip))
            {
                DataGridView grid = (DataGridView)step1.Controls.Find("dataGridView1", true)[0];
                McalPackage extra = DataContainer.GetMcalPackageIfAvailable(2);
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Tag == extra);
                Assert.Equal("Mcal_Demo_Extra_2.1", extra.NameAvailableInSip);

                // Two rows below the package row, column 1 holds the combo of selectable packages,
                // and item 1 is Mcal_Demo_Extra_2.2.
                Pick(grid, grid.Rows[row.Index + 2].Cells[1], 1);

                Assert.Equal("Mcal_Demo_Extra_2.2", extra.NameAvailableInSip);
                // The relative path follows the picked folder.
                Assert.Equal(@"ThirdParty\McalSupply\Mcal_Demo_Extra_2.2", extra.PathInSip_Rel);
            }
        }
    }
}
