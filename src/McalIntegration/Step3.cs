using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Step 3
    /// - user selects the chip derivative
    /// - its module description files (BSWMD) are copied, or deleted when the MCAL is removed
    /// </summary>
    public partial class Step3 : Form
    {
        public bool RemoveMcalFromSip;
        private BswmdFileHandler bswmdFileHandler = new BswmdFileHandler();

        #region Constructor
        public Step3()
        {
            InitializeComponent();
            Program.step3Form = this;
        }

        /// <summary>
        /// A config with a Bswmd element always defines the variable BswmdMcalFolder; without it
        /// there are no module description files to handle.
        /// </summary>
        private static bool HasBswmd
        {
            get
            {
                ConfigReader.BswmdDerivativesConfig cfg = ConfigReader.Config.BswmdDerivativesCfg;
                return cfg.VarActionsBeforeScan.Concat(cfg.VarActionsBeforeCopy).Any(a => a.definesBswmdFolder);
            }
        }

        /// <summary>
        /// Lists the derivatives of the delivery by name and preselects the one given by
        /// -derivative:. When the MCAL is removed nothing is chosen.
        /// </summary>
        public void LoadData()
        {
            derivativeList.Items.Clear();
            derivativeList.Enabled = !RemoveMcalFromSip;
            currentStep.Text = RemoveMcalFromSip ? "The module description files of the MCAL will be deleted." : "...";
            if (!HasBswmd || RemoveMcalFromSip)
            {
                return;
            }

            Logging.Headline("Evaluate derivatives...");
            try
            {
                bswmdFileHandler.EvaluateVariables(ConfigReader.Config.BswmdDerivativesCfg.VarActionsBeforeScan);
                foreach (BswmdFileHandler.BswmdDerivative derivative in bswmdFileHandler.GetDerivatives().Derivatives)
                {
                    derivativeList.Items.Add(derivative);
                    if (derivative.FileNameFragment == Program.CommandLineParser.DerivativeFileFragment)
                    {
                        derivativeList.SelectedItem = derivative;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }
        #endregion Constructor

        #region Events
        /// <summary>
        /// Copies the files of the chosen derivative, or deletes them when the MCAL is removed, on
        /// the background worker; step 4 follows when it is done.
        /// </summary>
        private void nextBtn_Click(object sender, EventArgs e)
        {
            if (!HasBswmd)
            {
                ShowStep4();
                return;
            }

            BswmdFileHandler.BswmdDerivative derivative = derivativeList.SelectedItem as BswmdFileHandler.BswmdDerivative;
            if (!RemoveMcalFromSip && derivative == null)
            {
                MessageBox.Show("Please choose a derivative.");
                return;
            }

            nxtbtn.Enabled = false;
            backBtn.Enabled = false;
            Logging.Headline(RemoveMcalFromSip ? "Delete module description files..." : "Copy module description files...");
            backgroundWorker1.RunWorkerAsync(derivative);
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            if (RemoveMcalFromSip)
            {
                e.Result = bswmdFileHandler.DeleteBswmdFiles(backgroundWorker1);
            }
            else
            {
                bswmdFileHandler.DetermineListOfBswmdFiles(((BswmdFileHandler.BswmdDerivative)e.Argument).FileNameFragment);
                e.Result = bswmdFileHandler.CopyBswmdFiles(backgroundWorker1);
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            currentStep.Text = ((ActionSetHandler.Feedback)e.UserState).Message;
        }

        /// <summary>
        /// A failure is shown and logged; step 4 follows in any case.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            nxtbtn.Enabled = true;
            backBtn.Enabled = true;
            if (e.Error != null)
            {
                ShowError(e.Error.Message);
            }
            else if (((ActionSetHandler.Feedback)e.Result).Result != ActionSetHandler.Feedback.ResultType.Ok)
            {
                ShowError(((ActionSetHandler.Feedback)e.Result).Message);
            }
            else
            {
                currentStep.Text = "Completed";
                Logging.Line("Module description files completed");
            }
            ShowStep4();
        }

        private void ShowError(string message)
        {
            currentStep.Text = "Failed";
            Logging.Error("Module description files", message);
            MessageBox.Show("Error occured.\n\n" + message + "\n\nPlease see 3rdPartyMcalIntegrationHelper.log for details!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows step 4 modally. Retry from step 4 brings this form back, or step 2 when there is
        /// nothing to choose here; any other result closes it.
        /// </summary>
        private void ShowStep4()
        {
            try
            {
                Program.step4Form.RemoveMcalFromSip = RemoveMcalFromSip;
                Program.step4Form.EvaluatePackages();
                this.Hide();
                Program.lastForm = this;
                Program.step4Form.DialogResult = DialogResult.None; // Mono's ShowDialog would return the last showing's result, such as Retry
                DialogResult dialogResult = Program.step4Form.ShowDialog();
                if (dialogResult == DialogResult.Retry)
                {
                    Program.step4Form.Hide();
                    if (!HasBswmd)
                    {
                        this.DialogResult = DialogResult.Retry;
                        return;
                    }
                    this.CenterToScreen();
                    this.Show();
                    Program.lastForm = Program.step4Form;
                    this.BringToFront();
                }
                else
                {
                    Close();
                }
            }
            catch
            {
                Close();
            }
        }

        private void backBtn_Click(object sender, EventArgs e)
        {
            Program.lastForm = this;
            this.DialogResult = DialogResult.Retry;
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
        private void Step3_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Program.SetExitCode(Program.ExitCodes.CANCEL);
            }
        }

        /// <summary>
        /// A config without a Bswmd element goes straight on to step 4, each time this step is
        /// shown (Shown is raised only the first time).
        /// </summary>
        private void Step3_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && !HasBswmd)
            {
                BeginInvoke(new MethodInvoker(() => nextBtn_Click(this, new EventArgs())));
            }
        }
        #endregion Events
    }
}
