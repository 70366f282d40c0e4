using System;
using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Step 0
    /// - user selects the package set to integrate
    /// </summary>
    public partial class Step0 : Form
    {
        /// <summary>
        /// The package set preselected by Program, and after Next>> the one the user chose.
        /// </summary>
        public ConfigReader.ConfigPackageSet SelectedConfigPackageSet { get; set; }

        #region Constructor
        public Step0()
        {
            InitializeComponent();
            Program.step0Form = this;
        }

        /// <summary>
        /// Lists the configured package sets by Summary, each with whether its mandatory packages
        /// are found in the SIP, and selects SelectedConfigPackageSet, or the first set when
        /// Program found none.
        /// </summary>
        public void LoadData()
        {
            packageSetList.Items.Clear();
            foreach (ConfigReader.ConfigPackageSet packageSet in ConfigReader.Config.PackageSets)
            {
                bool allFound = packageSet.Packages.TrueForAll(p => !p.Mandatory || DataContainer.IsPackageInSip(p.NameExpected) == DataContainer.PackageFound.OK);
                packageSetList.Items.Add(packageSet.Summary + (allFound ? "   (all mandatory packages found in SIP)" : "   (mandatory packages missing in SIP)"));
            }
            if (packageSetList.Items.Count > 0)
            {
                packageSetList.SelectedIndex = Math.Max(0, ConfigReader.Config.PackageSets.IndexOf(SelectedConfigPackageSet));
            }
        }
        #endregion Constructor

        #region Events
        /// <summary>
        /// Matches the SIP packages to the chosen set and shows step 1 modally. Retry from step 1
        /// brings this form back; any other result closes it.
        /// </summary>
        private void nextBtn_Click(object sender, EventArgs e)
        {
            if (packageSetList.SelectedIndex < 0)
            {
                return;
            }
            SelectedConfigPackageSet = ConfigReader.Config.PackageSets[packageSetList.SelectedIndex];
            Logging.Headline("Package set chosen");
            Logging.Log(1, "Summary", SelectedConfigPackageSet.Summary);
            try
            {
                DataContainer.MatchPackages(SelectedConfigPackageSet);
                Logging.Headline("Packages matched to SIP");
                DataContainer.LogMcalPackages(1);

                Program.step1Form.LoadData();
                Program.step0Form.Hide();
                Program.lastForm = Program.step0Form;
                Program.step1Form.DialogResult = DialogResult.None; // Mono's ShowDialog would return the last showing's result, such as Retry
                DialogResult dialogResult = Program.step1Form.ShowDialog();
                if (dialogResult == DialogResult.Retry)
                {
                    Program.step1Form.Hide();
                    this.CenterToScreen();
                    Program.step0Form.Show();
                    Program.lastForm = Program.step1Form;
                    this.BringToFront();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Under Mono, Program.Exit disposes the forms shown modally: that is no error.
                if (!this.IsDisposed)
                {
                    Logging.Error("Exception", ex.Message);
                    Close();
                    Program.SetExitCode(Program.ExitCodes.ERROR);
                }
            }
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Open About form
            About About = new About();
            About.ShowDialog();
        }
        /// <summary>
        /// Only a close by the user counts as cancel.
        /// </summary>
        private void Step0_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Program.SetExitCode(Program.ExitCodes.CANCEL);
            }
        }
        /// <summary>
        /// Outside user mode the wizard goes on with the preselected package set.
        /// </summary>
        private void Step0_Shown(object sender, EventArgs e)
        {
            if (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
            {
                nextBtn_Click(this, new EventArgs());
            }
        }
        #endregion Events
    }
}
