using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static McalIntegration.ConfigReader;

namespace McalIntegration
{
	/// <summary>
	/// Step2 window class: runs the remove and install actions of the packages as chosen in step 1
	/// and, in the unattended modes, the prepare, undo prepare or remove actions (inherited).
	/// </summary>
	public class Step2 : Step4
	{
		#region presentation helpers
		/// <summary>
		/// Evaluate the remove and install actions of the packages as chosen by the user
		/// </summary>
		public override void EvaluatePackages()
		{
			Logging.Headline("Evaluate configured actions of packages...");

			this.dataGridView1.Rows.Clear();
			this.ActionSets.Clear();

			Logging.Separator(1);
			Logging.Log(1, "Remove");
			foreach (McalPackage pack in DataContainer.McalPackages)
			{
				if (((pack.OverallActionSelected == McalPackage.OverallAction.IDs.REMOVE) ||
					 (pack.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE)) &&
					(pack.PathInSip_Rel != ""))
				{
					// An unknown package has no configured remove action: its folder is removed.
					if (pack.PackageConfig == null)
					{
						this.AddActionSet(pack, new ConfigActionRemoveFolder() { Summary = "Remove unknown package", RelatedPackage = -1 });
					}
					else
					{
						this.AddActionSets(pack, ConfigReader.Config.RemoveActions, pack.PackageConfig.Id);
					}
				}
			}
			if (this.RemoveMcalFromSip)
			{
				this.AddActionSets(null, ConfigReader.Config.RemoveActions, -1);
			}
			int installStart = this.ActionSets.Count;
			this.AddActionSetsToGridView(this.ActionSets, 0, "Remove packages...");
			// The agreement text under the table speaks of the remove section.
			this.checkBoxAgree.Visible = installStart > 0;

			Logging.Separator(1);
			Logging.Log(1, "Install");
			foreach (McalPackage pack in DataContainer.McalPackages)
			{
				if ((pack.OverallActionSelected == McalPackage.OverallAction.IDs.COPY) ||
					(pack.OverallActionSelected == McalPackage.OverallAction.IDs.REPLACE))
				{
					this.AddActionSets(pack, ConfigReader.Config.InstallActions, pack.PackageConfig.Id);
				}
			}
			this.AddActionSetsToGridView(this.ActionSets, installStart, "Install packages...");

			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.MarqueeAnimationSpeed = 30;
		}

		/// <summary>
		/// Adds an action set for each of the actions whose RelatedPackage is relatedPackage
		/// </summary>
		private void AddActionSets(McalPackage pack, List<ConfigActionInterface> actions, int relatedPackage)
		{
			foreach (ConfigActionInterface act in actions)
			{
				if (act.RelatedPackage == relatedPackage)
				{
					this.AddActionSet(pack, act);
				}
			}
		}

		private void AddActionSet(McalPackage pack, ConfigActionInterface act)
		{
			this.ActionSets.Add(new ActionSet() { Status = ActionSet.StatusType.Waiting, McalPackage = pack, Action = act });
			Logging.Log(2, act.ActionType.ToString(), this.ActionSets[this.ActionSets.Count - 1].Description);
		}
		#endregion

		#region handling functions
		/// <summary>
		/// In user mode the button leads on to step 3 once the actions are done; Retry from step 3
		/// shows this form again, any other result closes it.
		/// </summary>
		protected override void nextBtn_Click(object sender, EventArgs e)
		{
			if ((this.nextBtn.Text == "Start") || (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode))
			{
				base.nextBtn_Click(sender, e);
				return;
			}

			try
			{
				this.Hide();
				Program.lastForm = this;
				Program.step3Form.RemoveMcalFromSip = this.RemoveMcalFromSip;
				Program.step3Form.LoadData();
				Program.step3Form.DialogResult = DialogResult.None; // Mono's ShowDialog would return the last showing's result, such as Retry
				DialogResult dialogResult = Program.step3Form.ShowDialog();
				if (dialogResult == DialogResult.Retry)
				{
					Program.step3Form.Hide();
					this.CenterToScreen();
					this.Show();
					Program.lastForm = Program.step3Form;
					this.BringToFront();
				}
				else
				{
					this.Close();
				}
			}
			catch
			{
				this.Close();
			}
		}

		/// <summary>
		/// In user mode the finished button reads Next>>, as it leads on to step 3.
		/// </summary>
		protected override void GuiFinished(bool noActionsTaken)
		{
			base.GuiFinished(noActionsTaken);
			if (Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
			{
				this.nextBtn.Text = "Next>>";
			}
		}
		#endregion
	}
}
