/*
 * Shows the configured actions for the installed packages in a two-column grid, runs them one
 * after another on a background worker, and keeps each row's status and error text current. Before
 * the form is shown, one of two evaluation methods fills ActionSets and the grid:
 * EvaluatePackagesAndExecuteActions for the unattended prepare, undo-prepare and remove modes, and
 * EvaluatePackages for the finalize actions. Each displayed set gets a status row and a hidden
 * error row, and its StatusChanged and ErrorChanged events update those rows. Start, or the Shown
 * handler in unattended mode, marks the first Waiting set Running and starts the worker. Each
 * completion settles that set and starts the next Waiting one until none remain, and then the GUI
 * switches to Exit. The exit code, from the Exit button or from closing the form, is ERROR when
 * any set of step 2 or of this form failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static McalIntegration.ConfigReader;

namespace McalIntegration
{
	/// <summary>
	/// Step4 window class
	/// </summary>
	public class Step4 : Form
	{
		/// <summary>
		/// Read only by CreateFinalizeActionSets. When true, finalize actions whose RelatedPackage
		/// is -1 are queued without a package, so it must be set before EvaluatePackages runs.
		/// </summary>
		public bool RemoveMcalFromSip;
		/// <summary>
		/// The run queue. List order is execution order, because GetNextActionSet takes the first
		/// Waiting entry. RunExitCode also reads it through Program.step4Form.
		/// </summary>
		public List<ActionSet> ActionSets = new List<ActionSet>();

		/// <summary>
		/// Column indices match the order Description, Status given to Columns.AddRange in
		/// InitializeComponent.
		/// </summary>
		private const int GridView_StatusPos = 1;
		private const int GridView_DescPos = 0;

		private IContainer components;
		private Button cancelBtn;
		private Button backBtn;
		protected Button nextBtn;
		private BackgroundWorker backgroundWorker1;
		protected ProgressBar progressBar1;
		protected DataGridView dataGridView1;
		private DataGridViewTextBoxColumn Description;
		private DataGridViewTextBoxColumn Status;
		private Label label2;
		protected CheckBox checkBoxAgree;
		private LinkLabel linkLabel1;
		private ToolTip toolTip1;
		private PictureBox pictureBox2;
		private Panel panel1;
		private RichTextBox richTextBox1;
		private RichTextBox currentStep;
		private Panel panel2;

		public Step4()
		{
			this.InitializeComponent();

			// DoWork is wired in InitializeComponent. When the worker is started from the UI
			// thread, these two events are raised back on that thread, so their handlers can touch
			// the grid and controls directly.
			backgroundWorker1.ProgressChanged += this.backgroundWorker1_ProgressChanged;
			backgroundWorker1.RunWorkerCompleted += this.backgroundWorker1_RunWorkerCompleted;
		}

		#region presentation helpers
		/// <summary>
		/// Evaluate the configured prepare actions of the involved packages
		/// </summary>
		public void EvaluatePackagesAndExecuteActions()
		{
			Logging.Headline("Evaluate configured actions of packages...");

			// Clearing both the grid and the list lets the method run again, for example after
			// Back, without duplicate rows. Hiding the checkbox means nextBtn_Click does not ask
			// for agreement.
			this.dataGridView1.Rows.Clear();
			this.ActionSets.Clear();
			// Index in ActionSets from which AddActionSetsToGridView starts adding rows. There is
			// only one batch here, so every queued set is considered.
			int offset = 0;
			this.checkBoxAgree.Visible = false;

			// Each unattended mode runs its own configured action list.
			List<ConfigActionInterface> actions = null;
			// If the mode is none of the three, for example user mode, actions stays null and
			// nothing is queued. The Shown handler then reports "Nothing to be done".
			string title = "";
			if (Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.Prepare)
			{
				actions = ConfigReader.Config.PrepareActions;
				title = "Prepare the installed packages for usage within the SIP";
			}
			else if (Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UndoPrepare)
			{
				actions = ConfigReader.Config.UndoPrepareActions;
				title = "Undo the preparation of the installed packages";
			}
			else if (Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.Remove)
			{
				actions = ConfigReader.Config.RemoveActions;
				title = "Remove the installed packages from the SIP";
			}

			if (actions != null)
			{
				////////////////////////////////
				// prepare, undo prepare or remove
				foreach (ConfigActionInterface act in actions)
				{
					// Actions whose related package is not available are skipped without any
					// message.
					McalPackage pack = DataContainer.GetMcalPackageIfAvailable(act.RelatedPackage);
					if (pack != null)
					{
						// A package with an empty relative SIP path is skipped as well.
						if (pack.PathInSip_Rel != "") // we need to have a path anyway
						{
							this.ActionSets.Add(new ActionSet() { Status = ActionSet.StatusType.Waiting, McalPackage = pack, Action = act });
							Logging.Log(2, ActionSets.Last().Action.ActionType.ToString(), this.ActionSets.Last().Description);
						}
					}
				}
				offset += this.AddActionSetsToGridView(this.ActionSets, offset, title);
			}

			// The marquee is only for the moment after evaluation. GuiInit in the Shown handler
			// resets the bar to Continuous at zero.
			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.MarqueeAnimationSpeed = 30;
		}

		/// <summary>
		/// Evaluate the configured finalize actions of the involved packages
		/// </summary>
		public virtual void EvaluatePackages()
		{
			Logging.Headline("Evaluate configured actions of packages...");

			this.dataGridView1.Rows.Clear();
			this.ActionSets.Clear();
			int offset = 0;
			this.checkBoxAgree.Visible = false;

			{
				Logging.Separator(1);
				Logging.Log(1, "Finalize");
				// Sets whose package does not qualify are never created, so the grid and the run
				// only ever contain queued actions.
				this.CreateFinalizeActionSets();
				offset += this.AddFinalizeActionSetsToGridView(this.ActionSets, offset,
																"Actions to finalize the packages after derivative has been chosen");
			}

			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.MarqueeAnimationSpeed = 30;
		}

		/// <summary>
		/// Creates the list of finalize action sets
		/// </summary>
		private void CreateFinalizeActionSets()
		{
			McalPackage pack; 

			// Each finalize action is queued in one of two cases. The first is when its package is
			// available, its selected overall action is COPY, REPLACE or KEEP, and it has a SIP
			// path. The second is when it has no package (RelatedPackage -1) and RemoveMcalFromSip
			// is set. Everything else is dropped.
			for (int i = 0; i < ConfigReader.Config.FinalizeActions.Count; i++)
			{
				ConfigActionInterface act = ConfigReader.Config.FinalizeActions[i];
				pack = DataContainer.GetMcalPackageIfAvailable(ConfigReader.Config.FinalizeActions[i].RelatedPackage);
				if (pack != null) 
				{
					if (((pack.OverallActionSelected == McalPackage.OverallAction.IDs.COPY) ||
						 (pack.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE) ||
						 (pack.OverallActionSelected == McalPackage.OverallAction.IDs.KEEP)) &&
						(pack.PathInSip_Rel != "")) // we need to have a path anyway
					{
						this.ActionSets.Add(new ActionSet() { Status = ActionSet.StatusType.Waiting, McalPackage = pack, Action = act });
						if (act.actionGroup != null)
						{
							// Resetting the group bookkeeping makes
							// AddFinalizeActionSetsToGridView create a fresh summary row, with -1
							// meaning "no row yet". Without it, a second evaluation would reuse
							// row indices that point into the cleared grid.
							act.actionGroup.row1 = -1;
							act.actionGroup.row2 = -1;
							act.actionGroup.firstAction = null;
							act.actionGroup.lastAction = null;
							act.actionGroup.errorOccured = false;
						}
						Logging.Log(2, this.ActionSets.Last().Action.ActionType.ToString(), this.ActionSets.Last().Description);
					}
				}
				else if (ConfigReader.Config.FinalizeActions[i].RelatedPackage == -1)
				{
					if (this.RemoveMcalFromSip)
					{
						// No package is attached to this set, so its Description and execution
						// must not depend on one.
						this.ActionSets.Add(new ActionSet() { Status = ActionSet.StatusType.Waiting, McalPackage = null, Action = act });
						Logging.Log(2, this.ActionSets.Last().Action.ActionType.ToString(), this.ActionSets.Last().Description);
					}
				}
			}

		}
		#endregion

		#region handling functions

		/// <summary>
		/// Adds a bold grey header row, then a status row and a hidden error row for every set from
		/// startIndex on, and returns how many sets got rows. Example: three sets, one of them a
		/// hidden DefVar, give the header plus four rows and a return value of 2.
		/// </summary>
		protected int AddActionSetsToGridView(List<ActionSet> actionSets, int startIndex, string title)
		{
			int added = 0;
			// When no set lies at or after startIndex, not even the header is added and 0 is
			// returned.
			if (actionSets.Count > startIndex)
			{
				int rowIndex = this.dataGridView1.Rows.Add(title);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.Font = new Font(this.dataGridView1.Font, FontStyle.Bold);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.ForeColor = Color.White;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.BackColor = Color.DarkGray;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.Font = new Font(this.dataGridView1.Font, FontStyle.Bold);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.ForeColor = Color.White;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.BackColor = Color.DarkGray;

				for (int j = startIndex; j < actionSets.Count; j++)
				{
					// Hidden DefVar sets get no rows and no handler subscription, so their status
					// changes never reach the grid.
					if (!(actionSets[j].Action.ActionType == ConfigActionTypes.ActionDefVar &&
						  ((ConfigActionDefVar)actionSets[j].Action).ExecuteHidden == true))
					{
						int r = this.dataGridView1.Rows.Add(actionSets[j].Description, actionSets[j].Status.ToString());
						this.dataGridView1.Rows[r].Cells[GridView_DescPos].Style.ForeColor = SystemColors.ControlText;
						// A blank row reserved for this set's error text. ActionSet_ErrorChanged
						// shows it only while the error is non-empty.
						int err = this.dataGridView1.Rows.Add();
						actionSets[j].StatusChanged += this.ActionSet_StatusChanged;
						actionSets[j].ErrorChanged += this.ActionSet_ErrorChanged;
						// The event argument carries both rows. The handlers read Arg1 as the
						// status row and Arg2 as the error row.
						actionSets[j].EventArg = new ActionSetEventArgs(this.dataGridView1.Rows[r], this.dataGridView1.Rows[err]);
						this.dataGridView1.Rows[err].Visible = false;
						this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.ForeColor = Color.Red;
						this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.WrapMode = DataGridViewTriState.True;
						added++;
					}
				}
			}
			return added;
		}

		/// <summary>
		/// Lays out the finalize batch like AddActionSetsToGridView, except that sets sharing an
		/// actionGroup share one status row and one error row. The first member creates the rows,
		/// and later members reuse them and advance lastAction. Example: members A, B and C give
		/// one row pair, firstAction A, lastAction C, and a count of 1 for the whole group. This
		/// relies on the reset done in CreateFinalizeActionSets.
		/// </summary>
		private int AddFinalizeActionSetsToGridView(List<ActionSet> actionSets, int startIndex, string title)
		{
			int added = 0;
			if (actionSets.Count > startIndex)
			{
				int rowIndex = this.dataGridView1.Rows.Add(title);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.Font = new Font(this.dataGridView1.Font, FontStyle.Bold);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.ForeColor = Color.White;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_DescPos].Style.BackColor = Color.DarkGray;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.Font = new Font(this.dataGridView1.Font, FontStyle.Bold);
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.ForeColor = Color.White;
				this.dataGridView1.Rows[rowIndex].Cells[GridView_StatusPos].Style.BackColor = Color.DarkGray;

				for (int j = startIndex; j < actionSets.Count; j++)
				{
					if (actionSets[j].Action.actionGroup == null)
					{
						if (!(actionSets[j].Action.ActionType == ConfigActionTypes.ActionDefVar &&
							((ConfigActionDefVar)actionSets[j].Action).ExecuteHidden == true))
						{
							int r = this.dataGridView1.Rows.Add(actionSets[j].Description, actionSets[j].Status.ToString());
							this.dataGridView1.Rows[r].Cells[GridView_DescPos].Style.ForeColor = SystemColors.ControlText;
							int err = this.dataGridView1.Rows.Add();
							actionSets[j].StatusChanged += this.ActionSet_StatusChanged;
							actionSets[j].ErrorChanged += this.ActionSet_ErrorChanged;
							actionSets[j].EventArg = new ActionSetEventArgs(this.dataGridView1.Rows[r], this.dataGridView1.Rows[err]);
							this.dataGridView1.Rows[err].Visible = false;
							this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.ForeColor = Color.Red;
							this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.WrapMode = DataGridViewTriState.True;
							added++;
						}
					}
					else if (actionSets[j].Action.actionGroup != null)
					{
						// -1 marks "no row". Both branches below assign real indices before the
						// subscription check.
						int r = -1;
						int err = -1;
						// A row1 of -1 identifies the first queued member of this group in the
						// current evaluation.
						if (actionSets[j].Action.actionGroup.row1 == -1)
						{
							r = this.dataGridView1.Rows.Add(actionSets[j].Action.actionGroup.Summary, actionSets[j].Status.ToString());
							this.dataGridView1.Rows[r].Cells[GridView_DescPos].Style.ForeColor = SystemColors.ControlText;
							err = this.dataGridView1.Rows.Add();
							this.dataGridView1.Rows[err].Visible = false;
							this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.ForeColor = Color.Red;
							this.dataGridView1.Rows[err].Cells[GridView_DescPos].Style.WrapMode = DataGridViewTriState.True;
							added++;
							actionSets[j].Action.actionGroup.row1 = r;
							actionSets[j].Action.actionGroup.row2 = err;
							actionSets[j].Action.actionGroup.firstAction = actionSets[j].Action;
							actionSets[j].Action.actionGroup.lastAction = actionSets[j].Action;
						}
						else
						{
							r = actionSets[j].Action.actionGroup.row1;
							err = actionSets[j].Action.actionGroup.row2;
							// Overwritten by every later member, so after the loop it holds the
							// group's last queued member, which ActionSet_StatusChanged uses to
							// decide when the group is finished.
							actionSets[j].Action.actionGroup.lastAction = actionSets[j].Action;
						}
						if ((r != -1) && (err != -1))
						{
							// Every member is subscribed to the shared rows, so any member's
							// status or error can update the group's display.
							actionSets[j].StatusChanged += this.ActionSet_StatusChanged;
							actionSets[j].ErrorChanged += this.ActionSet_ErrorChanged;
							actionSets[j].EventArg = new ActionSetEventArgs(this.dataGridView1.Rows[r], this.dataGridView1.Rows[err]);
						}
					}
				}
			}
			return added;
		}

		/// <summary>
		/// ActionSet status changed handler function
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">argument object</param>
		public void ActionSet_StatusChanged(object sender, EventArgs e)
		{
			ActionSetEventArgs args = e as ActionSetEventArgs;
			ActionSet actset = sender as ActionSet;

			// Without ActionSetEventArgs the rows are unknown and nothing is updated.
			if (args != null)
			{
				DataGridViewRow row = (DataGridViewRow)args.Arg1;

				if (actset.Action.actionGroup == null)
				{
					row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
					//set status color
					if (actset.Status == ActionSet.StatusType.Running)
					{
						row.Cells[GridView_StatusPos].Style.ForeColor = Color.Blue;
					}
					else if (actset.Status == ActionSet.StatusType.Finished)
					{
						row.Cells[GridView_StatusPos].Style.ForeColor = Color.LimeGreen;
					}
					else if (actset.Status == ActionSet.StatusType.NothingDone)
					{
						row.Cells[GridView_StatusPos].Style.ForeColor = Color.DarkGray;
					}
					else if (actset.Status == ActionSet.StatusType.Failed)
					{
						row.Cells[GridView_StatusPos].Style.ForeColor = Color.Red;
					}
					else
					{
						row.Cells[GridView_StatusPos].Style.ForeColor = Color.Black;
					}
				}
				else
				{
					// Grouped actions share one status row: only the first action may show
					// Running, only the last may show Finished or NothingDone, and a failure of any
					// member marks the group so later updates cannot overwrite the red Failed state.
					if (!actset.Action.actionGroup.errorOccured)
					{
						if (actset.Action.actionGroup.firstAction == actset.Action)
						{
							if (actset.Status == ActionSet.StatusType.Running)
							{
								//set status color
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = Color.Blue;
							}
							else if (actset.Status == ActionSet.StatusType.Failed)
							{
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = Color.Red;
								actset.Action.actionGroup.errorOccured = true;
							}
							else if ((actset.Action.actionGroup.lastAction == actset.Action) &&
									 ((actset.Status == ActionSet.StatusType.Finished) || (actset.Status == ActionSet.StatusType.NothingDone)))
							{
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = (actset.Status == ActionSet.StatusType.Finished) ? Color.LimeGreen : Color.DarkGray;
							}
							else if ((actset.Status != ActionSet.StatusType.Finished) &&
									 (actset.Status != ActionSet.StatusType.NothingDone) &&
									 (actset.Status != ActionSet.StatusType.Failed))
							{
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = Color.Black;
							}
						}
						else if (actset.Action.actionGroup.lastAction == actset.Action)
						{
							if ((actset.Status == ActionSet.StatusType.Finished) || (actset.Status == ActionSet.StatusType.NothingDone))
							{
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = (actset.Status == ActionSet.StatusType.Finished) ? Color.LimeGreen : Color.DarkGray;
							}
							else if (actset.Status == ActionSet.StatusType.Failed)
							{
								row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
								row.Cells[GridView_StatusPos].Style.ForeColor = Color.Red;
								actset.Action.actionGroup.errorOccured = true;
							}
						}
						else if (actset.Status == ActionSet.StatusType.Failed)
						{
							row.Cells[GridView_StatusPos].Value = actset.Status.ToString();
							row.Cells[GridView_StatusPos].Style.ForeColor = Color.Red;
							actset.Action.actionGroup.errorOccured = true;
						}
					}
				}

				// The description is rewritten on every change: grouped members keep the group
				// summary and other sets keep their own description.
				if (actset.Action.actionGroup != null)
				{
					row.Cells[GridView_DescPos].Value = actset.Action.actionGroup.Summary;
				}
				else
				{
					row.Cells[GridView_DescPos].Value = actset.Description;
				}
			}
		}

		/// <summary>
		/// ActionSet error changed handler function
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">argument object</param>
		public void ActionSet_ErrorChanged(object sender, EventArgs e)
		{
			ActionSetEventArgs args = e as ActionSetEventArgs;
			ActionSet actset = sender as ActionSet;

			if (args != null)
			{
				DataGridViewRow row = (DataGridViewRow)args.Arg2;
				row.Cells[GridView_DescPos].Value = actset.Error;
				if (actset.Error != "")
				{
					row.Visible = true;
				}
				else
				{
					row.Visible = false;
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the nextBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected virtual void nextBtn_Click(object sender, EventArgs e)
		{
			// The button text doubles as state: "Start" before the run, "Running" while disabled,
			// and "Exit" after GuiFinished. Any text other than "Start" leads to exit.
			if (this.nextBtn.Text == "Start")
			{
				// Agreement is only demanded while the checkbox is visible, and both evaluation
				// methods hide it.
				if ((!this.checkBoxAgree.Visible) || (this.checkBoxAgree.Checked))
				{
					this.GuiStart();

					Logging.Headline("Start execution of actions...");

					ActionSet actSet = this.GetNextActionSet();
					if (actSet != null)
					{
						Logging.Log(0, "Start action", actSet.Description);

						// Marking the set Running before starting the worker is what lets
						// RunWorkerCompleted find it through GetRunningActionSet.
						actSet.Status = ActionSet.StatusType.Running;
						this.backgroundWorker1.RunWorkerAsync(actSet);
					}
				}
				else
				{
					MessageBox.Show("Please agree to the statement shown under the table.");
				}
			}
			else
			{
				Program.Exit(RunExitCode());
			}
		}

		/// <summary>
		/// Handles the Click event of the cancelBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Handles the FormClosed event of the Step4 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FormClosedEventArgs"/> instance containing the event data.</param>
		private void Step4_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing exits the program only when no set is waiting or running; CloseReason.None
			// is excluded. Step 2 in user mode (its button reads Next>>) leads on to step 3, so its
			// close leaves the code that steps 3 and 4 set, such as CANCEL, standing. Mono raises
			// Back's close (DialogResult Retry) with UserClosing instead of None, so Retry is
			// excluded as well.
			if (this.GetNextActionSet() == null && this.GetRunningActionSet() == null && e.CloseReason != CloseReason.None && this.DialogResult != DialogResult.Retry && this.nextBtn.Text == "Exit")
			{
				Program.Exit(RunExitCode());
			}
		}

		/// <summary>
		/// OK for a finished run, or ERROR when an action of step 2 or step 4 has failed.
		/// </summary>
		private static Program.ExitCodes RunExitCode()
		{
			// Only Failed counts. Sets that ended as NothingDone after a warning still yield OK.
			// Example: step 2 all Finished and one step 4 set NothingDone give OK.
			bool failed = Program.step2Form.ActionSets.Concat(Program.step4Form.ActionSets).Any(a => a.Status == ActionSet.StatusType.Failed);
			return failed ? Program.ExitCodes.ERROR : Program.ExitCodes.OK;
		}

		/// <summary>
		/// Handles the Click event of the backBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void backBtn_Click(object sender, EventArgs e)
		{
			// When the form is shown modally, setting DialogResult closes it. Retry is the value
			// Step4_FormClosed excludes, so Back does not end the program.
			this.DialogResult = DialogResult.Retry;
		}

		/// <summary>
		/// Handles the SelectionChanged event of the dataGridView1 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			// Clearing the selection on every change keeps any row from being shown as selected.
			this.dataGridView1.ClearSelection();
		}

		/// <summary>
		/// Initializes the gui.
		/// </summary>
		private void GuiInit()
		{
			// Called from the Shown handler so the display starts idle, replacing the marquee set
			// by the evaluation methods.
			this.nextBtn.Text = "Start";
			this.backBtn.Visible = true;
			this.linkLabel1.Visible = false;
			this.progressBar1.Style = ProgressBarStyle.Continuous;
			this.progressBar1.Value = 0;
			this.progressBar1.MarqueeAnimationSpeed = 0;
		}

		/// <summary>
		/// Starts the gui.
		/// </summary>
		private void GuiStart()
		{
			this.nextBtn.Text = "Running";
			this.nextBtn.Enabled = false;
			this.backBtn.Visible = false;
			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.MarqueeAnimationSpeed = 20;
		}

		/// <summary>
		/// Sets the gui to state after finish.
		/// </summary>
		/// <param name="noActionsTaken">if set to <c>true</c> no actions have been executed.</param>
		protected virtual void GuiFinished(bool noActionsTaken)
		{
			// noActionsTaken is true only when the Shown handler found nothing queued. In that
			// case Back stays visible so the user can return, whereas after a real run it is
			// hidden.
			this.nextBtn.Text = "Exit";
			this.nextBtn.Enabled = true;
			this.toolTip1.SetToolTip(this.linkLabel1, Logging.Logging_FilePathAbs);
			this.linkLabel1.Visible = true;
			if (noActionsTaken)
			{
				this.backBtn.Visible = true;
				this.currentStep.Text = "Nothing to be done";
				Logging.Line("Nothing to be done");
			}
			else
			{
				this.backBtn.Visible = false;
				this.currentStep.Text = "Completed";
				Logging.Line("All actions completed");
			}
			this.progressBar1.Style = ProgressBarStyle.Continuous;
			this.progressBar1.MarqueeAnimationSpeed = 0;
			this.progressBar1.Value = 100;

			// The log is flushed before the automatic exit below, which may end the program
			// immediately.
			Logging.Flush();

			// here we call the exit in case of automatic execution
			if (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
				this.nextBtn_Click(this, new EventArgs());

		}

		/// <summary>
		/// backgroundWorker1 DoWork handler function
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">argument object</param>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread. An exception escaping from Execute reaches
			// RunWorkerCompleted as e.Error, and the result below is only set when Execute
			// returns.
			ActionSetHandler.Execute(e.Argument as ActionSet, this.backgroundWorker1);

			e.Result = new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Ok, Message = "" };
		}

		/// <summary>
		/// backgroundWorker1 ProgressChanged handler function
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">argument object</param>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Only Running feedback changes the display, by putting its message in the
			// current-step box. Other result types are ignored here.
			ActionSetHandler.Feedback fdb = e.UserState as ActionSetHandler.Feedback;

			switch (fdb.Result)
			{
				case ActionSetHandler.Feedback.ResultType.Running:
					this.currentStep.Text = fdb.Message;
					break;
			}
		}

		/// <summary>
		/// backgroundWorker1 RunWorkerCompleted handler function
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">argument object</param>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Both are read before any status changes: the Running set is the one that just ended,
			// and nextAct is the first set still Waiting.
			ActionSet actSet = this.GetRunningActionSet();
			ActionSet nextAct = this.GetNextActionSet();

			if (e.Error != null)
			{
				// An exact type match is used, so only ActionHandlerWarning itself makes the set
				// NothingDone, with no error row. Any other exception marks it Failed, shows the
				// message in its error row, and logs the action, message and stack trace.
				if (e.Error.GetType() == typeof(ActionSetHandler.ActionHandlerWarning))
				{
					actSet.Status = ActionSet.StatusType.NothingDone;
					Logging.Log(0, "Warning", e.Error.Message);
				}
				else
				{
					actSet.Status = ActionSet.StatusType.Failed;
					actSet.Error = e.Error.Message;
					Logging.SeparatorError();
					Logging.Log(0, "Exception during action", actSet.Action.ToString());
					Logging.Log(0, "- exception", e.Error.Message);
					Logging.Log(0, "- stack trace", e.Error.StackTrace);
					Logging.SeparatorError();
				}
			}
			else
			{
				// A cancelled run is counted as Failed but gets no error text.
				if (e.Cancelled)
				{
					actSet.Status = ActionSet.StatusType.Failed;
				}
				else
				{
					// DoWork always sets an Ok Feedback, so a normal return ends as Finished.
					if (e.Result == null)
					{
						actSet.Status = ActionSet.StatusType.Failed;
					}
					else
					{
						ActionSetHandler.Feedback fdb = e.Result as ActionSetHandler.Feedback;
						if (fdb.Result == ActionSetHandler.Feedback.ResultType.Ok)
						{
							actSet.Status = ActionSet.StatusType.Finished;
						}
						else
						{
							actSet.Status = ActionSet.StatusType.Failed;
							actSet.Error = "no result from action, internal error";
							Logging.Error(actSet.Error, actSet.Action.ToString());
						}
					}
					Logging.Log(0, "Result", actSet.Status.ToString());
				}
			}

			// Failures do not stop the chain: the next Waiting set is started whatever the outcome
			// was, and GuiFinished runs only when none are left.
			if (nextAct == null)
			{
				this.GuiFinished(false);
			}
			else
			{
				Logging.Separator();
				Logging.Log(0, "Start action", nextAct.Description);
				nextAct.Status = ActionSet.StatusType.Running;
				this.backgroundWorker1.RunWorkerAsync(nextAct);
			}
		}

		/// <summary>
		/// Gets the running action set.
		/// </summary>
		/// <returns>ActionSet</returns>
		private ActionSet GetRunningActionSet()
		{
			// Returns the first set in list order whose status is Running, or null.
			foreach (ActionSet item in this.ActionSets)
			{
				if (item.Status == ActionSet.StatusType.Running)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the next action set.
		/// </summary>
		/// <returns>ActionSet</returns>
		private ActionSet GetNextActionSet()
		{
			// Returns the first Waiting set in list order, or null when every set has been
			// started.
			foreach (ActionSet item in this.ActionSets)
			{
				if (item.Status == ActionSet.StatusType.Waiting)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Handles the Click event of the linkLabel1 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void linkLabel1_Click(object sender, EventArgs e)
		{
			// Mono's Process.Start runs the path itself instead of opening the document, so the log
			// goes to the desktop's opener, which needs the path with '/'.
			if (Type.GetType("Mono.Runtime") != null)
			{
				Process.Start("xdg-open", "\"" + Logging.Logging_FilePathAbs.Replace('\\', '/') + "\"");
				return;
			}
			// Outside Mono, Process.Start with a file path opens it with the program associated to
			// its type.
			Process.Start(Logging.Logging_FilePathAbs);
		}

		/// <summary>
		/// Handles the Shown event of the Step4 control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void Step4_Shown(object sender, EventArgs e)
		{
			// The list is checked only after GuiInit, so an empty run goes straight to the
			// finished state.
			this.GuiInit();
            
			ActionSet actSet = this.GetNextActionSet();
            if (actSet == null)
            {
                // In unattended mode GuiFinished clicks Exit itself, so an empty action list ends
                // the program at once.
                this.GuiFinished(true);
                return;
            }

			// In unattended mode the run starts without waiting for the user. The checkbox is
			// hidden at this point, so no agreement is needed.
			if (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
				this.nextBtn_Click(this, new EventArgs());
		}
		#endregion
		private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{

		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components holds the tooltip, so disposing it releases the tooltip together with the
			// form.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and layout. It sets WorkerReportsProgress, without which
		/// ReportProgress from the worker throws instead of raising ProgressChanged. It adds the
		/// Description and Status columns in the order the position constants assume, and wires
		/// DoWork, the button clicks, FormClosed and Shown.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowsDefaultCellStyle = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Step4));
			this.cancelBtn = new Button();
			this.backBtn = new Button();
			this.nextBtn = new Button();
			this.backgroundWorker1 = new BackgroundWorker();
			this.progressBar1 = new ProgressBar();
			this.dataGridView1 = new DataGridView();
			this.Description = new DataGridViewTextBoxColumn();
			this.Status = new DataGridViewTextBoxColumn();
			this.label2 = new Label();
			this.checkBoxAgree = new CheckBox();
			this.linkLabel1 = new LinkLabel();
			this.toolTip1 = new ToolTip(this.components);
			this.pictureBox2 = new PictureBox();
			this.panel1 = new Panel();
			this.richTextBox1 = new RichTextBox();
			this.currentStep = new RichTextBox();
			this.panel2 = new Panel();
			((ISupportInitialize)(this.dataGridView1)).BeginInit();
			((ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelBtn
			// 
			this.cancelBtn.Location = new Point(666, 510);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new Size(75, 23);
			this.cancelBtn.TabIndex = 45;
			this.cancelBtn.Text = "Cancel";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Visible = false;
			this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
			// 
			// backBtn
			// 
			this.backBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.backBtn.Location = new Point(783, 510);
			this.backBtn.Name = "backBtn";
			this.backBtn.Size = new Size(75, 23);
			this.backBtn.TabIndex = 43;
			this.backBtn.Text = "<<Back";
			this.backBtn.UseVisualStyleBackColor = true;
			this.backBtn.Click += new EventHandler(this.backBtn_Click);
			// 
			// nextBtn
			// 
			this.nextBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.nextBtn.Location = new Point(864, 510);
			this.nextBtn.Name = "nextBtn";
			this.nextBtn.Size = new Size(75, 23);
			this.nextBtn.TabIndex = 42;
			this.nextBtn.Text = "Start";
			this.nextBtn.UseVisualStyleBackColor = true;
			this.nextBtn.Click += new EventHandler(this.nextBtn_Click);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new Point(12, 443);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new Size(927, 23);
			this.progressBar1.TabIndex = 46;
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridView1.BackgroundColor = SystemColors.Control;
			this.dataGridView1.BorderStyle = BorderStyle.None;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = SystemColors.Control;
			columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			columnHeadersStyle.ForeColor = SystemColors.WindowText;
			columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.ColumnHeadersVisible = false;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
				this.Description,
				this.Status});
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = Color.White;
			defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.dataGridView1.DefaultCellStyle = defaultCellStyle;
			this.dataGridView1.Location = new Point(12, 30);
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeadersStyle.BackColor = SystemColors.Control;
			rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			rowHeadersStyle.ForeColor = SystemColors.WindowText;
			rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
			this.dataGridView1.RowHeadersVisible = false;
			rowsDefaultCellStyle.ForeColor = SystemColors.ActiveCaptionText;
			rowsDefaultCellStyle.SelectionBackColor = SystemColors.Window;
			rowsDefaultCellStyle.SelectionForeColor = SystemColors.ActiveCaptionText;
			rowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridView1.RowsDefaultCellStyle = rowsDefaultCellStyle;
			this.dataGridView1.Size = new Size(917, 372);
			this.dataGridView1.TabIndex = 48;
			this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
			this.dataGridView1.SelectionChanged += new EventHandler(this.dataGridView1_SelectionChanged);
			// 
			// Description
			// 
			this.Description.HeaderText = "Description";
			this.Description.Name = "Description";
			this.Description.ReadOnly = true;
			this.Description.Width = 800;
			// 
			// Status
			// 
			this.Status.HeaderText = "Status";
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			this.Status.Width = 90;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(9, 427);
			this.label2.Name = "label2";
			this.label2.Size = new Size(48, 13);
			this.label2.TabIndex = 50;
			this.label2.Text = "Progress";
			// 
			// checkBoxAgree
			// 
			this.checkBoxAgree.AutoSize = true;
			this.checkBoxAgree.ForeColor = Color.DarkRed;
			this.checkBoxAgree.Location = new Point(12, 409);
			this.checkBoxAgree.Name = "checkBoxAgree";
			this.checkBoxAgree.Size = new Size(800, 17);
			this.checkBoxAgree.TabIndex = 51;
			this.checkBoxAgree.Text = "I understood that the packages listed under the section \"Remove packages...\" above will be deleted completely. I have made a backup from my project in advance.";
			this.checkBoxAgree.UseVisualStyleBackColor = true;
			this.checkBoxAgree.Visible = false;
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new Point(823, 475);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(116, 13);
			this.linkLabel1.TabIndex = 52;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "See log file for details...";
			this.linkLabel1.Visible = false;
			this.linkLabel1.Click += new EventHandler(this.linkLabel1_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.pictureBox2.BackColor = Color.White;
			this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new Point(12, 503);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(108, 36);
			this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox2.TabIndex = 53;
			this.pictureBox2.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.White;
			this.panel1.Location = new Point(0, 500);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(951, 43);
			this.panel1.TabIndex = 54;
			// 
			// richTextBox1
			// 
			this.richTextBox1.BackColor = SystemColors.Control;
			this.richTextBox1.BorderStyle = BorderStyle.None;
			this.richTextBox1.Location = new Point(11, 11);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new Size(926, 20);
			this.richTextBox1.TabIndex = 55;
			this.richTextBox1.Text = "According to the actions you have choosen the following actions will be executed:";
			// 
			// currentStep
			// 
			this.currentStep.BackColor = SystemColors.Control;
			this.currentStep.BorderStyle = BorderStyle.None;
			this.currentStep.Location = new Point(13, 468);
			this.currentStep.Name = "currentStep";
			this.currentStep.ReadOnly = true;
			this.currentStep.Size = new Size(926, 30);
			this.currentStep.TabIndex = 56;
			this.currentStep.Text = "...";
			// 
			// panel2
			// 
			this.panel2.BackColor = Color.White;
			this.panel2.Location = new Point(0, 403);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(951, 2);
			this.panel2.TabIndex = 55;
			// 
			// Step4
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(951, 541);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.checkBoxAgree);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.backBtn);
			this.Controls.Add(this.nextBtn);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.currentStep);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Name = "Step4";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "3rdParty McalIntegrationHelper";
			this.FormClosed += new FormClosedEventHandler(this.Step4_FormClosed);
			this.Shown += new EventHandler(this.Step4_Shown);
			((ISupportInitialize)(this.dataGridView1)).EndInit();
			((ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
