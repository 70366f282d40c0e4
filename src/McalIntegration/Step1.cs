/*
 * Builds the first wizard page. Each MCAL package in DataContainer.McalPackages becomes a block of
 * three grid rows, where the user picks an action for it and, for copy or replace, a source
 * folder. After a three-row header, rows are told apart by their index modulo 3, and every row's
 * Tag holds its McalPackage, so event handlers can map an edited or clicked cell back to its
 * package. Committed cell edits run through dataGridView1_CellValueChanged, which updates the
 * package and then calls ValidateUserSettings. That writes a status text into each package's third
 * row and disables Next while any package is in ERROR. Next and "Remove MCAL" hand the packages to
 * the step-2 form, shown as a dialog, and a Retry result from it brings this form back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;



namespace McalIntegration
{
    /// <summary>
    /// Step 1
    /// - PackageScan
    /// - user selects action (keep, replace, copy, ...)
    /// </summary>
    public partial class Step1 : Form
    {
        /// <summary>
        /// Result of checking one package's settings, or the worst result over all packages. A
        /// fresh instance starts as ERROR with empty text, so callers set ErrorType explicitly
        /// before use.
        /// </summary>
        public class UserSettingError
        {
            public UserSettingErrorType ErrorType = UserSettingErrorType.ERROR;
            public string ErrorText = "";
        }
        /// <summary>
        /// Severity of a settings check. ValidateUserSettings ranks only ERROR above WARNING above
        /// the rest, and the status row colours each value differently.
        /// </summary>
        public enum UserSettingErrorType
        {
            OK = 0,
            ERROR = 1,
            WARNING = 2,
            NA = 3
        }

        /// <summary>
        /// Column indices, in the order the designer adds the AbstractName, Expected and Found
        /// columns to dataGridView1. Every row-and-cell access in this class goes through these
        /// three constants.
        /// </summary>
        const Int32 GridView_NameDescription_Id = 0;
        const Int32 GridView_StatusText_Id = 1;
        const Int32 GridView_Action_Id = 2;

        #region Constructor
        /// <summary>
        /// Only sets up the form. The grid stays empty until LoadData is called.
        /// </summary>
        public Step1()
        {
            InitializeComponent();
            // Registers this instance globally; nextBtn_Click and removeMcal_Click hide and show
            // the page through Program.step1Form rather than through this.
            Program.step1Form = this;
            // Mono makes the form's BindingContext only when the first combo edit asks for it; the
            // grid then rebinds and drops that edit, so the first click opened no list.
            BindingContext = new BindingContext();
        }
        /// <summary>
        /// Must run after DataContainer.McalPackages has been filled. The designer gives new rows a
        /// height of 3 and sizes rows from displayed cells, so AutoResizeRows is what grows each
        /// row to fit its wrapped text.
        /// </summary>
        public void LoadData()
        {
            CreateControls(DataContainer.McalPackages);
            dataGridView1.AutoResizeRows();
        }
        #endregion Constructor

        #region CreateControls
        /// <summary>
        /// Fills the grid with the header block, then one three-row block per package, in list
        /// order. Row firstRow holds the summary and the action combo. Row firstRow+1 holds the
        /// description, the status text and the source path. Row firstRow+2 is hidden at first and
        /// holds the package chooser and the validation text. For each package, the switch on State
        /// picks the default action, the status text and colour, and the list of offered actions.
        /// Optional packages get the list that includes REMOVE.
        /// </summary>
        private void CreateControls(System.Collections.Generic.List<McalPackage> packages)
        {
            // Clears any earlier blocks, so a rebuild after a Retry starts again at row 0.
            dataGridView1.Rows.Clear();
            // These handlers are attached here in code, while the designer wires CellMouseClick,
            // EditingControlShowing and SelectionChanged.
            dataGridView1.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(dataGridView1_RowPostPaint);
            dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(dataGridView1_CellValueChanged);
            dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(dataGridView1_CurrentCellDirtyStateChanged);

            // The header has to come first: it occupies rows 0 to 2, so the first package starts
            // at row 3. Every later block then starts at a multiple of 3, which the modulo tests
            // in the handlers depend on.
            CreateGridViewHeader();
            Int32 y = 0;
            Int32 comparissonCount = 0;

            Int32 firstRow;
            DataGridViewComboBoxCell perfomAction; // common control
            DataGridViewComboBoxCell choosePackage; // special control: allow user to choose from a list if more than one package is found
            // Example: with two packages, the blocks are rows 3 to 5 and rows 6 to 8, and the grid
            // ends with 9 rows.
            foreach (McalPackage cmp in packages)
            {
                // Adding the rows and writing the texts raises CellValueChanged. Because the
                // action cell is still a plain text cell at that point, the handler only reruns
                // validation.
                firstRow = CreateGridViewPackage(cmp);
                SetGridViewPackageDefaultStyle(firstRow);
                perfomAction = null;
                choosePackage = null;

                // Each case sets the package's default OverallActionSelected before the combo is
                // built, so the value written into the combo below matches an entry of its data
                // source.
                switch (cmp.State)
                {
                    case McalPackage.PossibleStates.AVAILABLE_EXPECTED:
                        perfomAction = new DataGridViewComboBoxCell();
                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DarkGreen;
                        // Mandatory packages get the list without REMOVE, so a required package
                        // cannot be removed from this row.
                        if (cmp.Mandatory)
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = "Package already installed in SIP.\nYou may replace it or leave it untouched.";
                        }
                        else
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_REMOVE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = "Package already installed in SIP.\nYou may replace it or leave it untouched. As this package is optional you may also remove it.";
                        }
                        break;
                    case McalPackage.PossibleStates.AVAILABLE_COMPATIBLE:
                        perfomAction = new DataGridViewComboBoxCell();
                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DarkBlue;
                        if (cmp.Mandatory)
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Compatible package already installed in SIP.\nExpected: {0}\nFound: {1}\nYou may replace it or leave it untouched.", cmp.NameDescription, cmp.NameAvailableInSip);
                        }
                        else
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_REMOVE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Compatible package already installed in SIP.\nExpected: {0}\nFound: {1}\nYou may replace it or leave it untouched. As this package is optional you may also remove it.", cmp.NameDescription, cmp.NameAvailableInSip);
                        }
                        break;
                    // Several installed packages qualify. The hidden third row gets a second combo
                    // listing them, and the closest one is preselected.
                    case McalPackage.PossibleStates.AVAILABLE_COMPATIBLE_X: // multiple compatibles are available
                        perfomAction = new DataGridViewComboBoxCell();
                        choosePackage = new DataGridViewComboBoxCell();

                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.Blue;

                        // Sets cmp.NameAvailableInSip, PathInSip_Rel and NameDistance to the
                        // preselected candidate before the combo is placed in the grid.
                        preselectBestMatchPackage(ref y, ref comparissonCount, cmp, choosePackage);

                        // Replaces the status cell of the third row with the chooser combo. The
                        // loop after the switch makes it editable, and the row only becomes
                        // visible once the validation path reveals it.
                        dataGridView1.Rows[firstRow + 2].Cells[GridView_StatusText_Id] = choosePackage;
                        dataGridView1.Rows[firstRow + 2].Cells[GridView_StatusText_Id].ReadOnly = false;
                        if (cmp.Mandatory)
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Compatible packages already installed in SIP have been found.\nAccepted packages are: {0}\nPlease select package the changes (see user selection) shall be applied to.\n",
                                                                                                                cmp.NameDescription);
                        }
                        else
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_REMOVE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Compatible packages already installed in SIP have been found.\nAccepted packages are: {0}\nPlease select package the changes (see user selection) shall be applied to.\n",
                                                                                                                cmp.NameDescription); 
                        }
                        break;
                    // Same layout as the single compatible case, but the status text shows
                    // NameExpected instead of NameDescription and uses a dark red colour.
                    case McalPackage.PossibleStates.AVAILABLE_COMPARABLE:
                        perfomAction = new DataGridViewComboBoxCell();
                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DarkRed;
                        if (cmp.Mandatory)
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Comparable package already installed in SIP.\nThis package has not been tested by Examplesoft.\nExpected: {0}\nFound: {1}\nYou may try to use it or replace it.", cmp.NameExpected, cmp.NameAvailableInSip);
                        }
                        else
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_REMOVE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Comparable package already installed in SIP.\nThis package has not been tested by Examplesoft.\nExpected: {0}\nFound: {1}\nYou may try to use it or replace it.", cmp.NameExpected, cmp.NameAvailableInSip);
                        }
                        break;
                    // Multi-candidate variant of the comparable case, built the same way as
                    // AVAILABLE_COMPATIBLE_X.
                    case McalPackage.PossibleStates.AVAILABLE_COMPARABLE_X:
                        perfomAction = new DataGridViewComboBoxCell();
                        choosePackage = new DataGridViewComboBoxCell();

                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.KEEP;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DarkRed;
                        
                        preselectBestMatchPackage(ref y, ref comparissonCount, cmp, choosePackage);
                        
                        dataGridView1.Rows[firstRow + 2].Cells[GridView_StatusText_Id] = choosePackage;
                        dataGridView1.Rows[firstRow + 2].Cells[GridView_StatusText_Id].ReadOnly = false;

                        if (cmp.Mandatory)
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Comparable packages already installed in SIP have been found.\nThese packages have not been tested by Examplesoft.\nExpected package: {0}\nPlease select package the changes (see user selection) shall be applied to.\nYou may try to use it or replace it.", cmp.NameExpected);
                        }
                        else
                        {
                            perfomAction.DataSource = McalPackage.POA_KEEP_REPLACE_REMOVE_IGNORE;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Comparable packages already installed in SIP have been found.\nThese packages have not been tested by Examplesoft.\nExpected package: {0}\nPlease select package the changes (see user selection) shall be applied to.\nYou may try to use it, remove or replace it.", cmp.NameExpected);
                        }
                        break;
                    // Only the missing package has no installed copy to keep, so only COPY or
                    // IGNORE is offered.
                    case McalPackage.PossibleStates.NOT_AVAILABLE:
                        perfomAction = new DataGridViewComboBoxCell();
                        // This text sits in the first row's status cell, which is aligned
                        // top-right, next to the action combo.
                        dataGridView1.Rows[firstRow].Cells[GridView_StatusText_Id].Value = "Please choose...";
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        if (cmp.Mandatory)
                        {
                            // A mandatory missing package defaults to COPY with no path yet.
                            // Validation therefore reports ERROR and keeps Next disabled until a
                            // folder is chosen.
                            cmp.OverallActionSelected = McalPackage.OverallAction.IDs.COPY;
                            perfomAction.DataSource = McalPackage.POA_COPY;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = "Package not yet installed in SIP.";
                        }
                        else
                        {
                            // An optional missing package defaults to IGNORE, which validation
                            // reports as NA, so it never blocks Next.
                            cmp.OverallActionSelected = McalPackage.OverallAction.IDs.IGNORE;
                            perfomAction.DataSource = McalPackage.POA_IGNORE_COPY;
                            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = "Package not yet installed in SIP.\nAs this package is optional you may choose";
                        }
                        break;
                    // An unknown package ignores the Mandatory flag: it is always offered IGNORE
                    // or REMOVE, and IGNORE is the default.
                    case McalPackage.PossibleStates.UNKOWN_PACKAGE:
                        perfomAction = new DataGridViewComboBoxCell();
                        // Overwrites the summary text that CreateGridViewPackage wrote into the
                        // first row.
                        dataGridView1.Rows[firstRow].Cells[GridView_NameDescription_Id].Value = "Unknown package";
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.WrapMode = DataGridViewTriState.True;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DarkRed;
                        dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Value = String.Format("Package is unkown.\nDirectory/Package name: {0}\nYou can choose whether you want to keep or remove it.", cmp.NameAvailableInSip);
                        cmp.OverallActionSelected = McalPackage.OverallAction.IDs.IGNORE;
                        perfomAction.DataSource = McalPackage.POA_IGNORE_REMOVE;
                        break;
                }

                // Every case of the switch creates a combo. If State matches none of them, the row
                // keeps its read-only text cell and no action can be chosen.
                if (perfomAction != null)
                {
                    perfomAction.DisplayMember = "Description";
                    perfomAction.ValueMember = "ID";
                    // DisplayMember and ValueMember are set before the cell enters the grid, so
                    // the combo shows each entry's Description while its Value holds the IDs enum
                    // value.
                    dataGridView1.Rows[firstRow].Cells[GridView_Action_Id] = perfomAction;
                    dataGridView1.Rows[firstRow].Cells[GridView_Action_Id].ReadOnly = false;
                    // The value is written last, once the cell sits in a row whose Tag is the
                    // package. The handler needs both the combo and the Tag to fill the path row.
                    perfomAction.Value = cmp.OverallActionSelected; // fires CellValueChanged()
                }
            }
            // A cell made editable in a read-only column or row frees them under .NET, which locks
            // their other cells instead. Mono's grid edits no cell of a read-only column or row, so
            // the package dropdowns never opened: the same is done here.
            dataGridView1.Columns[GridView_StatusText_Id].ReadOnly = false;
            // Every status cell except a chooser combo is made read-only again. Rows that hold a
            // chooser are unlocked, but their action cell stays locked, because it only shows
            // validation text.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                bool choosable = row.Cells[GridView_StatusText_Id] is DataGridViewComboBoxCell;
                row.Cells[GridView_StatusText_Id].ReadOnly = !choosable;
                if (choosable)
                {
                    row.ReadOnly = false;
                    row.Cells[GridView_Action_Id].ReadOnly = true;
                }
            }
            // The button is offered only when McalPackagesInSip holds at least one entry.
            if (DataContainer.McalPackagesInSip.Count > 0)
            {
                removeMcal.Enabled = true;
            }
            else
            {
                removeMcal.Enabled = false;
            }
        }
        /// <summary>
        /// Fills the chooser combo with the name of each candidate and selects the one with the
        /// smallest distance. On a tie the earlier candidate wins, because only a strictly smaller
        /// distance replaces it. Example: distances 3, 1, 1 select index 1. On return, y holds the
        /// number of candidates.
        /// </summary>
        private static void preselectBestMatchPackage(ref System.Int32 y, ref System.Int32 comparissonCount, McalPackage cmp, DataGridViewComboBoxCell choosePackage)
        {
            // The first candidate's distance seeds bestDistance, so no sentinel value is needed.
            y = 0;
            Int32 bestDistance = 0;
            Int32 bestDistanceIndex = 0;
            foreach (McalPackageInSip_Comparisson pi in cmp.SelectablePackages)
            {
                choosePackage.Items.Add(pi.packageInSip.Name);
                if (y == 0)
                {
                    bestDistance = pi.distance;
                }
                else
                {
                    if (bestDistance > pi.distance)
                    {
                        bestDistance = pi.distance;
                        bestDistanceIndex = y;
                    }
                }
                ++y;
            }
            // With no candidates the index stays 0 and the test fails. The combo is then left
            // empty and the package fields are left as they were.
            if (cmp.SelectablePackages.Count > bestDistanceIndex)
            {
                McalPackageInSip_Comparisson pi_tmp = cmp.SelectablePackages.ElementAt(bestDistanceIndex);
                cmp.NameAvailableInSip = pi_tmp.packageInSip.Name;
                // Stores the chosen candidate's path relative to the configured SIP base path.
                // dataGridView1_CellValueChanged does the same when the user picks another entry.
                cmp.PathInSip_Rel = ConfigReader.Config.SipBase_PathAbs.RelativePath(pi_tmp.packageInSip.Path_Abs);
                cmp.NameDistance = pi_tmp.distance;
                // Setting the value by name works because the combo items are the candidate names
                // added above.
                choosePackage.Value = cmp.NameAvailableInSip;
            }
        }

        /// <summary>
        /// The designer hides the real column headers, so row 0 acts as the header. Its texts are
        /// bold white on dark gray.
        /// </summary>
        private void CreateGridViewHeader()
        {
            // header
            dataGridView1.Rows.Add(new string[] { "Package description", "Current status information", "User selection" });
            dataGridView1.Rows[0].Cells[GridView_NameDescription_Id].Style.Font = new Font(dataGridView1.Font, FontStyle.Bold);
            dataGridView1.Rows[0].Cells[GridView_NameDescription_Id].Style.ForeColor = System.Drawing.Color.White;
            dataGridView1.Rows[0].Cells[GridView_NameDescription_Id].Style.BackColor = System.Drawing.Color.DarkGray;
            dataGridView1.Rows[0].Cells[GridView_StatusText_Id].Style.Font = new Font(dataGridView1.Font, FontStyle.Bold);
            dataGridView1.Rows[0].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.White;
            dataGridView1.Rows[0].Cells[GridView_StatusText_Id].Style.BackColor = System.Drawing.Color.DarkGray;
            dataGridView1.Rows[0].Cells[GridView_Action_Id].Style.Font = new Font(dataGridView1.Font, FontStyle.Bold);
            dataGridView1.Rows[0].Cells[GridView_Action_Id].Style.ForeColor = System.Drawing.Color.White;
            dataGridView1.Rows[0].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.DarkGray;

            // two hidden rows, so each package starts at a multiple of 3
            dataGridView1.Rows.Add();
            dataGridView1.Rows.Add();
            dataGridView1.Rows[1].Visible = false;
            dataGridView1.Rows[2].Visible = false;
        }
        /// <summary>
        /// Adds the three rows of one block and returns the index of the first one, which Rows.Add
        /// reports. All three rows are tagged, so a handler can reach the package from any of them.
        /// </summary>
        private Int32 CreateGridViewPackage(McalPackage cmp)
        {
            Int32 firstRow;
            firstRow = dataGridView1.Rows.Add();
            dataGridView1.Rows.Add();
            dataGridView1.Rows.Add();
            dataGridView1.Rows[firstRow].Tag = cmp;
            dataGridView1.Rows[firstRow + 1].Tag = cmp;
            dataGridView1.Rows[firstRow + 2].Tag = cmp;
            // The texts go in once the rows carry the package: Mono's grid raises
            // CellValueChanged for them, and the handler reads the package from the tag.
            dataGridView1.Rows[firstRow].Cells[GridView_NameDescription_Id].Value = cmp.Summary;
            dataGridView1.Rows[firstRow + 1].Cells[GridView_NameDescription_Id].Value = cmp.Description;
            return firstRow;
        }
        /// <summary>
        /// Applies the default look of a block. The cells for the action and the path start
        /// read-only until the combo or an action choice unlocks them. The third row starts hidden
        /// and read-only, with bold white-on-red text for validation messages.
        /// </summary>
        private void SetGridViewPackageDefaultStyle(Int32 firstRow)
        {
            dataGridView1.Rows[firstRow].Cells[GridView_NameDescription_Id].Style.Font = new Font(dataGridView1.Font, FontStyle.Bold);
            // Top-right alignment places texts such as "Please choose..." beside the action combo.
            dataGridView1.Rows[firstRow].Cells[GridView_StatusText_Id].Style.Alignment = DataGridViewContentAlignment.TopRight;
            dataGridView1.Rows[firstRow].Cells[GridView_Action_Id].ReadOnly = true;
            dataGridView1.Rows[firstRow + 1].Cells[GridView_NameDescription_Id].Style.WrapMode = DataGridViewTriState.True;
            dataGridView1.Rows[firstRow + 1].Cells[GridView_NameDescription_Id].Style.ForeColor = System.Drawing.Color.DimGray;
            dataGridView1.Rows[firstRow + 1].Cells[GridView_StatusText_Id].Style.ForeColor = System.Drawing.Color.DimGray;
            dataGridView1.Rows[firstRow + 1].Cells[GridView_Action_Id].ReadOnly = true;
            dataGridView1.Rows[firstRow + 2].Visible = false;
            dataGridView1.Rows[firstRow + 2].ReadOnly = true;
            // Red is only the starting colour. dataGridView1_CellValueChanged recolours this cell
            // for each validation result.
            dataGridView1.Rows[firstRow + 2].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.Red;
            dataGridView1.Rows[firstRow + 2].Cells[GridView_Action_Id].Style.ForeColor = System.Drawing.Color.White;
            dataGridView1.Rows[firstRow + 2].Cells[GridView_Action_Id].Style.Font = new Font(dataGridView1.Font, FontStyle.Bold);
            dataGridView1.Rows[firstRow + 2].Cells[GridView_Action_Id].Style.WrapMode = DataGridViewTriState.True;
        }
        #endregion CreateControls

        #region dataGridView1_ControlHandling

        /// <summary>
        /// Draws a thin dark gray line across the top of every third row, that is above the header
        /// and above the first row of each block. This visually separates the packages, since the
        /// grid draws only vertical cell borders.
        /// </summary>
        void dataGridView1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if ((e.RowIndex % 3) == 0)
            {
                using (Brush brush = new SolidBrush(System.Drawing.Color.DarkGray))
                {
                    using (System.Drawing.Pen p = new System.Drawing.Pen(brush, 1))
                    {
                        Rectangle r = e.RowBounds;
                        // The line runs from the left edge of the name column to the right edge of
                        // the action column.
                        Rectangle rect_action = dataGridView1.GetCellDisplayRectangle(GridView_NameDescription_Id, e.RowIndex, false);
                        Point p1 = new Point(rect_action.Left - 1, dataGridView1.GetCellDisplayRectangle(GridView_NameDescription_Id, e.RowIndex, false).Top);
                        Rectangle rect_options = dataGridView1.GetCellDisplayRectangle(GridView_Action_Id, e.RowIndex, false);
                        Point p2 = new Point(rect_options.Right - 1, dataGridView1.GetCellDisplayRectangle(GridView_Action_Id, e.RowIndex, false).Top);
                        e.Graphics.DrawLine(p, p1, p2);
                    }
                }
            }
        }
        /// <summary>
        /// Commits a combo edit as soon as it makes the cell dirty. CellValueChanged, and with it
        /// validation, then fires on the pick rather than only when the user leaves the cell.
        /// </summary>
        void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.IsCurrentCellDirty)
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// Handles each row type of a block by its index modulo 3, then always reruns
        /// ValidateUserSettings. Rows of type 0 turn the chosen action into the state of the path
        /// cell. Rows of type 1 store a path entered for copy or replace. Rows of type 2 take the
        /// package chosen from the chooser, or restyle the validation text when it changes.
        /// </summary>
        void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex % 3) == 0)
            {
                // Summary texts also raise this event, before the combo has been placed. The type
                // check skips them.
                if (dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id].GetType() == typeof(System.Windows.Forms.DataGridViewComboBoxCell))
                {
                    DataGridViewComboBoxCell perfomAction = (DataGridViewComboBoxCell)dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id];
                    DataGridViewCell Action = dataGridView1.Rows[e.RowIndex + 1].Cells[GridView_Action_Id];
                    McalPackage cmp = (McalPackage)((DataGridView)sender).Rows[e.RowIndex].Tag;
                    if (cmp != null)
                    {
                        // ValueMember is "ID", so the combo's Value is the IDs enum value and can
                        // be cast directly.
                        McalPackage.OverallAction.IDs ovr = (McalPackage.OverallAction.IDs)perfomAction.Value;
                        cmp.OverallActionSelected = ovr;
                        // Only COPY and REPLACE need a source folder. The path cell is unlocked
                        // and shows either the placeholder or the folder remembered earlier.
                        if ((ovr == McalPackage.OverallAction.IDs.COPY) || (ovr == McalPackage.OverallAction.IDs.REPLACE))
                        {
                            if (cmp.CopyFrom_Abs == "")
                            {
                                Action.Value = "[Click here to choose path...]";
                                Action.ReadOnly = false;
                            }
                            else
                            {
                                // CopyFrom_Abs is not empty
                                Action.Value = cmp.CopyFrom_Abs;
                                Action.ReadOnly = false;
                            }
                        }
                        else
                        {
                            // Clearing the cell re-enters this handler through the type-1 branch.
                            // Because the action is no longer COPY or REPLACE, cmp.CopyFrom_Abs is
                            // kept, so switching back to COPY later shows the earlier folder
                            // again.
                            Action.Value = "";
                            Action.ReadOnly = true; // is readonly
                        }
                    }
                }
            }
            else if ((e.RowIndex % 3) == 1)
            {
                if (e.ColumnIndex == GridView_Action_Id)
                {
                    McalPackage cmp = (McalPackage)((DataGridView)sender).Rows[e.RowIndex].Tag;
                    DataGridViewCell dataGridViewCell_tmp = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];
                    // The placeholder text is also stored into CopyFrom_Abs. ValidateUserSettings
                    // recognises it by the word "Click" and reports it as an error.
                    if (((cmp.OverallActionSelected == McalPackage.OverallAction.IDs.COPY) || (cmp.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE)) && (dataGridViewCell_tmp.Value != null))
                    {
                        cmp.CopyFrom_Abs = dataGridViewCell_tmp.Value.ToString();
                        // Example: "[Click here to choose path...]" begins with "[" and turns
                        // blue, while a real folder such as C:\pkg is shown in black.
                        if (dataGridViewCell_tmp.Value.ToString().StartsWith("["))
                        {
                            dataGridViewCell_tmp.Style.ForeColor = System.Drawing.Color.DodgerBlue;
                        }
                        else
                        {
                            dataGridViewCell_tmp.Style.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }
            }
            else if ((e.RowIndex % 3) == 2)
            {
                McalPackage cmp = (McalPackage)((DataGridView)sender).Rows[e.RowIndex].Tag;
                // Column 1 of a third row is only a combo in the blocks built for the
                // multi-candidate states. Anywhere else the type check below lets nothing through.
                if (e.ColumnIndex == GridView_StatusText_Id)
                {
                    //  CopySelectPackageInSip Dropdowm-> Update since user might have changed selection
                    if (dataGridView1.Rows[e.RowIndex].Cells[GridView_StatusText_Id].GetType() == typeof(System.Windows.Forms.DataGridViewComboBoxCell))
                    {
                        DataGridViewComboBoxCell comboBoxCell_tmp = (DataGridViewComboBoxCell)dataGridView1.Rows[e.RowIndex].Cells[GridView_StatusText_Id];
                        foreach (McalPackageInSip_Comparisson pi in cmp.SelectablePackages)
                        {
                            // Matches by name and does not stop at the first hit, so if two
                            // candidates share a name, the last one decides the stored path and
                            // distance.
                            if (pi.packageInSip.Name == comboBoxCell_tmp.Value.ToString())
                            {
                                cmp.NameAvailableInSip = pi.packageInSip.Name;
                                cmp.PathInSip_Rel = ConfigReader.Config.SipBase_PathAbs.RelativePath(pi.packageInSip.Path_Abs);
                                cmp.NameDistance = pi.distance;
                            }
                        }
                    }
                }
                else
                {
                    // This branch runs when ValidateUserSettings writes the status text into the
                    // action cell. That method stores cmp.UserSettingError before writing the
                    // text, so the colour matches the new result: orange for WARNING, red for
                    // ERROR, gray for NA, and green otherwise.
                    if (cmp.UserSettingError.ErrorType == UserSettingErrorType.WARNING)
                    {
                        dataGridView1.Rows[e.RowIndex].Visible = true;
                        dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.DarkOrange;
                    }
                    else if (cmp.UserSettingError.ErrorType == UserSettingErrorType.ERROR)
                    {
                        dataGridView1.Rows[e.RowIndex].Visible = true;
                        dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.Red;
                    }
                    else if (cmp.UserSettingError.ErrorType == UserSettingErrorType.NA)
                    {
                        dataGridView1.Rows[e.RowIndex].Visible = true;
                        dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.Gray;
                    }
                    else
                    {
                        dataGridView1.Rows[e.RowIndex].Visible = true;
                        dataGridView1.Rows[e.RowIndex].Cells[GridView_Action_Id].Style.BackColor = System.Drawing.Color.DarkGreen;
                    }
                }
            }
            // Runs for every change, including the ones the code makes itself while building the
            // rows, so the status rows and the Next button always reflect the latest values.
            ValidateUserSettings();
        }
        /// <summary>
        /// A left click on the path cell of a package set to COPY or REPLACE opens a folder dialog
        /// seeded with the current CopyFrom_Abs. A click with another button only selects the cell.
        /// </summary>
        void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((e.RowIndex % 3) == 1)
            {
                if (e.ColumnIndex == GridView_Action_Id)
                {
                    McalPackage cmp = (McalPackage)((DataGridView)sender).Rows[e.RowIndex].Tag;
                    DataGridViewCell dataGridViewCell_tmp2 = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if ((cmp.OverallActionSelected == McalPackage.OverallAction.IDs.COPY) || (cmp.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE))
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            FolderBrowserDialogAdvanced folderBrowserDialogAdvanced1 = new FolderBrowserDialogAdvanced();
                            folderBrowserDialogAdvanced1.StartPosition = FormStartPosition.CenterScreen;
                            folderBrowserDialogAdvanced1.SelectedPath = cmp.CopyFrom_Abs;
                            folderBrowserDialogAdvanced1.ShowEditbox = true;
                            folderBrowserDialogAdvanced1.Title = "Expected package name: " + cmp.NameExpected;
                            // A confirmed, non-empty folder is written into the cell. The type-1
                            // branch of dataGridView1_CellValueChanged then stores it in
                            // cmp.CopyFrom_Abs and validates it. Cancelling leaves everything as
                            // it was.
                            if (folderBrowserDialogAdvanced1.ShowDialog(this) == DialogResult.OK)
                            {
                                // user has selected path
                                if (folderBrowserDialogAdvanced1.SelectedPath != "")
                                {
                                    dataGridViewCell_tmp2.Value = folderBrowserDialogAdvanced1.SelectedPath;
                                    // Mono commits the editing text box on leaving the cell, dirty
                                    // or not: it gets the chosen path instead of the old text.
                                    ((DataGridView)sender).RefreshEdit();
                                }
                            }
                            // Selecting the header cell moves the highlight away from the path
                            // cell. dataGridView1_SelectionChanged then clears it, because it is
                            // not in the action column.
                            folderBrowserDialogAdvanced1.Dispose();
                            ((DataGridView)sender).Rows[0].Cells[GridView_NameDescription_Id].Selected = true;   // clear visible selection                    
                        }
                        else
                        {
                            dataGridViewCell_tmp2.Selected = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps a visible selection only in the action column. Clicks on any other cell leave
        /// nothing highlighted.
        /// </summary>
        void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection selCol = dataGridView1.SelectedCells;
            if ((selCol.Count > 0) && (selCol[0].ColumnIndex != GridView_Action_Id))
            {
                dataGridView1.ClearSelection();
            }
        }
        /// <summary>
        /// Scans the rows in order and compares each Tag with the package by reference. The header
        /// rows carry no Tag, and all three rows of a block are tagged together, so the first match
        /// is the block's first row.
        /// </summary>
        private Int32 GetFirstRowOfPackage(McalPackage cmp)
        {
            Int32 i = -1;
            foreach (DataGridViewRow r in dataGridView1.Rows)
            {
                ++i;
                if ((McalPackage)r.Tag == cmp)
                {
                    break;
                }
            }
            return i;
        }
        #endregion dataGridView1_ControlHandling

        #region Validation
        /// <summary>
        /// Checks every package against its chosen action, stores the result in
        /// cmp.UserSettingError, and writes its text into the third row of the package's block. It
        /// returns the worst result, where ERROR beats WARNING and every other result counts as OK,
        /// and it disables Next only for ERROR. Actions other than COPY, REPLACE and IGNORE, such
        /// as KEEP or REMOVE, stay OK with the text "Ok".
        /// </summary>
        UserSettingErrorType ValidateUserSettings()
        {
            UserSettingError errorInProcess = new UserSettingError();
            errorInProcess.ErrorType = UserSettingErrorType.OK;
            foreach (McalPackage cmp in DataContainer.McalPackages)
            {
                UserSettingError errorInPackage = new UserSettingError();
                errorInPackage.ErrorType = UserSettingErrorType.OK;
                errorInPackage.ErrorText = "Ok";
                // Packages whose UserSettingError is null are skipped entirely: they get no status
                // text and add nothing to the overall result.
                if (cmp.UserSettingError != null)
                {
                    if ((cmp.OverallActionSelected == McalPackage.OverallAction.IDs.COPY) || (cmp.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE))
                    {
                        // An empty path and the "[Click here to choose path...]" placeholder both
                        // count as no path.
                        if (cmp.CopyFrom_Abs == "" || cmp.CopyFrom_Abs.Contains("Click"))
                        {
                            errorInPackage.ErrorType = UserSettingErrorType.ERROR;
                            if (cmp.Mandatory)
                            {
                                errorInPackage.ErrorText = "Please specify a path. This package is mandatory.";
                            }
                            else
                            {
                                errorInPackage.ErrorText = "Please specify a path or choose different action.";
                            }
                        }
                        else if (FileDirectoryExt.ExistsDirectory(cmp.CopyFrom_Abs) == false)
                        {
                            errorInPackage.ErrorType = UserSettingErrorType.ERROR;
                            errorInPackage.ErrorText = "Specified path does not exist!";
                        }
                        else if (cmp.CopyFrom_Abs.GetDirectoryNameLong() != cmp.NameExpected)
                        {
                            // NameExpected is used as a case-insensitive regular expression that
                            // may match anywhere in the folder name. For example, the pattern
                            // "abc_1.2" matches a folder named "ABC_1x2_patched", because "."
                            // matches any character.
                            if (System.Text.RegularExpressions.Regex.IsMatch(cmp.CopyFrom_Abs.GetDirectoryNameLong(), cmp.NameExpected, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                errorInPackage.ErrorType = UserSettingErrorType.OK;
                                errorInPackage.ErrorText = "This seems to be a compatible package!";
                            }
                            else
                            {
                                errorInPackage.ErrorType = UserSettingErrorType.WARNING;
                                errorInPackage.ErrorText = "This seems to be a different package than expected!\nExpected package name is: " + cmp.NameExpected +
                                                           "\nYou may proceed but result was not tested by Examplesoft.";
                            }
                        }
                    }
                    else if (cmp.OverallActionSelected == McalPackage.OverallAction.IDs.IGNORE)
                    {
                        // An ignored package is reported as NA, never as an error, so it does not
                        // affect Next.
                        errorInPackage.ErrorType = UserSettingErrorType.NA;
                        errorInPackage.ErrorText = "-";
                    }


                    // The first ERROR replaces any earlier WARNING. A later ERROR replaces an
                    // earlier one, so the message of the last failing package is the one kept.
                    if (errorInPackage.ErrorType == UserSettingErrorType.ERROR)
                    {
                        errorInProcess = errorInPackage;
                    }
                    else if ((errorInPackage.ErrorType == UserSettingErrorType.WARNING) && (errorInProcess.ErrorType != UserSettingErrorType.ERROR))
                    {
                        errorInProcess = errorInPackage;
                    }
                    // This must be stored before the text below is written, because that write
                    // re-enters dataGridView1_CellValueChanged, which colours the cell from
                    // cmp.UserSettingError.
                    cmp.UserSettingError = errorInPackage;
                    Int32 firstRow = GetFirstRowOfPackage(cmp);
                    // The bounds check guards against a validation run before the package's three
                    // rows exist in the grid.
                    if ((firstRow >= 0) && (dataGridView1.Rows.Count > (firstRow + 2)))
                    {
                        dataGridView1.Rows[firstRow + 2].Cells[GridView_Action_Id].Value = errorInPackage.ErrorText;
                    }
                }

            }
            if (errorInProcess.ErrorType == UserSettingErrorType.ERROR)
            {
                nxtbtn.Enabled = false;
            }
            else
            {
                nxtbtn.Enabled = true;
            }
            return errorInProcess.ErrorType;
        }
        #endregion Validation

        #region open combobox and prevent double click requirement
        /// <summary>
        /// Subscribing to Enter opens the list as soon as the combo gets focus, so one click on the
        /// cell is enough to choose.
        /// </summary>
        void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox comboBoxCell = e.Control as ComboBox;
            if (comboBoxCell != null)
            {
                // Removing before adding keeps a single subscription when the same editing control
                // is shown again for another cell.
                comboBoxCell.Enter -= new EventHandler(ctrl_Enter);
                comboBoxCell.Enter += new EventHandler(ctrl_Enter);
                // Mono's editing combo never marks the cell dirty, so a pick reached no
                // CellValueChanged, and leaving the cell committed the shown text instead of the
                // value. Mono makes a new editing control for each edit.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    comboBoxCell.SelectionChangeCommitted += new EventHandler(ctrl_SelectionChangeCommitted);
                    comboBoxCell.DropDownClosed += new EventHandler(ctrl_DropDownClosed);
                }
            }
        }

        /// <summary>
        /// Opening the list on focus is what saves the second click.
        /// </summary>
        void ctrl_Enter(object sender, EventArgs e)
        {
            (sender as ComboBox).DroppedDown = true;
        }

        /// <summary>
        /// Under Mono: writes the pick into the cell, as .NET commits it.
        /// </summary>
        void ctrl_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // For the action combo, SelectedValue is the IDs value from ValueMember. The package
            // chooser has plain string items and no ValueMember, so the code falls back to
            // SelectedItem, which is the package name.
            dataGridView1.CurrentCell.Value = comboBox.SelectedValue ?? comboBox.SelectedItem;
        }

        /// <summary>
        /// Under Mono: ends the edit without a commit once the list is closed, so the next click goes
        /// to the cell it hits.
        /// </summary>
        void ctrl_DropDownClosed(object sender, EventArgs e)
        {
            // BeginInvoke queues the cancel to run after the DropDownClosed event has finished,
            // instead of tearing down the editing control from inside its own event.
            BeginInvoke(new MethodInvoker(() => dataGridView1.CancelEdit()));
        }
        #endregion open combobox and prevent double click requirement

        #region Events
        /// <summary>
        /// Logs the chosen actions, then shows the step-2 form as a modal dialog. In user mode,
        /// step 2 only evaluates the packages. In any other mode it also executes the actions at
        /// once. A Retry result from step 2 shows this page again. Any other result closes it.
        /// </summary>
        private void nextBtn_Click(object sender, EventArgs e)
        {
            Logging.Headline("Package status according to user settings");
            // Writes the state of each package after the user's choices, before step 2 acts on
            // them.
            DataContainer.LogMcalPackages(1);
            try
            {
                Program.step1Form.Hide();
                Program.lastForm = Program.step1Form;
                // Resets the flag, which removeMcal_Click may have left set, so step 2 applies the
                // actions chosen per package.
                Program.step2Form.RemoveMcalFromSip = false; 
                if(Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
                {
                    Program.step2Form.EvaluatePackages();
                }
                else
                {
                    Program.step2Form.EvaluatePackagesAndExecuteActions();
                }
         
                Program.step2Form.DialogResult = DialogResult.None; // Mono's ShowDialog would return the last showing's result, such as Retry
                // Blocks until step 2 closes. Its DialogResult decides whether this page comes
                // back.
                DialogResult dialogResult = Program.step2Form.ShowDialog();
                if (dialogResult == DialogResult.Retry)
                {
                    Program.step2Form.Hide();
                    this.CenterToScreen();
                    Program.step1Form.Show();
                    Program.lastForm = Program.step2Form;
                    this.BringToFront();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and ends the run with ERROR, which the close of step 0
                // would otherwise turn into CANCEL.
                Logging.Error("Exception", ex.Message);
                Close();
                Program.Exit(Program.ExitCodes.ERROR);
            }
        }
        /// <summary>
        /// The button is hidden by the designer. Closing the form runs Form1_FormClosing like any
        /// other close.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void infoMenu_Click(object sender, EventArgs e)
        {
            MessageBox.Show("This Program helps you to use the MCAL with Examplesoft Components. If you need more information about the functionality of this program please use the manual",
                "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) //UNUSED
        {
            //Open About form
            About About = new About();
            About.ShowDialog();
        }
        /// <summary>
        /// Records CANCEL as the exit code when the close reason is UserClosing. Other close
        /// reasons leave the exit code unchanged.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Program.SetExitCode(Program.ExitCodes.CANCEL);
            }
        }
        /// <summary>
        /// When this form is shown with ShowDialog, setting DialogResult ends that dialog and
        /// returns Retry to the caller.
        /// </summary>
        private void backBtn_Click(object sender, EventArgs e)
        {
            Program.lastForm = Program.step1Form;
            this.DialogResult = DialogResult.Retry;
        }
        /// <summary>
        /// Sets every package to REMOVE and shows step 2, which only evaluates the packages,
        /// whatever the action mode. If step 2 returns Retry, the grid is rebuilt, because the
        /// per-package choices were overwritten.
        /// </summary>
        private void removeMcal_Click(object sender, EventArgs e)
        {
            foreach (McalPackage cmp in DataContainer.McalPackages)
            {
                cmp.OverallActionSelected = McalPackage.OverallAction.IDs.REMOVE;
            }
            Logging.Headline("Package status set to remove as user wnats to remove MCAL from SIP");
            DataContainer.LogMcalPackages(1);
            try
            {
                Program.step1Form.Hide();
                Program.lastForm = Program.step1Form;
                Program.step2Form.RemoveMcalFromSip = true;
                // Unlike nextBtn_Click, this path never calls EvaluatePackagesAndExecuteActions,
                // even outside user mode.
                Program.step2Form.EvaluatePackages();

                Program.step2Form.DialogResult = DialogResult.None; // Mono's ShowDialog would return the last showing's result, such as Retry
                DialogResult dialogResult = Program.step2Form.ShowDialog();
                if (dialogResult == DialogResult.Retry)
                {
                    Program.step2Form.RemoveMcalFromSip = false;
                    // CreateControls assigns each package its default action again based on its
                    // State, which undoes the REMOVE set above.
                    dataGridView1.Rows.Clear();
                    CreateControls(DataContainer.McalPackages);
                    Program.step2Form.Hide();
                    this.CenterToScreen();
                    Program.step1Form.Show();
                    Program.lastForm = Program.step2Form;
                    this.BringToFront();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and ends the run with ERROR, which the close of step 0
                // would otherwise turn into CANCEL.
                Logging.Error("Exception", ex.Message);
                Close();
                Program.Exit(Program.ExitCodes.ERROR);
            }
        }
        /// <summary>
        /// Opens the About dialog modally. It is wired to the About menu item in the designer.
        /// </summary>
        private void aboutToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            //Open About form
            About About = new About();
            About.ShowDialog();
        }
        /// <summary>
        /// Outside user mode, the wizard goes straight on with the default actions and needs
        /// no user input.
        /// </summary>
        private void Step1_Shown(object sender, EventArgs e)
        {
            // Every mode other than UserMode runs through Next as soon as the form is first shown,
            // using the defaults that CreateControls chose.
            if (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
            {
                nextBtn_Click(this, new EventArgs());
            }
        }
        #endregion Events
    }
}
