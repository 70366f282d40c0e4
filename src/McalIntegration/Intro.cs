/*
 * Start form of the wizard: it registers itself as Program.introForm, and its Next handler loads
 * and shows the step0 form modally while hiding itself. A Retry result from that dialog brings
 * this form back for another pass; any other result closes it. When the command line selects an
 * action mode other than UserMode, the form presses Next on its own as soon as it is shown.
 */
using System;
using System.Windows.Forms;

namespace McalIntegration
{
	public partial class Intro : Form
	{
		public Intro()
		{
			InitializeComponent();
			Program.introForm = this;
		}

		private void nextBtn_Click(object sender, EventArgs e)
		{
			try
			{
				Program.step0Form.LoadData();
				Program.introForm.Hide();
                Program.lastForm = Program.step0Form;
                // ShowDialog blocks until step0 closes; Program.lastForm tracks which form is
                // current.
                DialogResult dr = Program.step0Form.ShowDialog();
                
                // Switch back to Intro Page if Action Mode is enabled and repetition is required
                if (dr == DialogResult.Retry)
                {
                    Program.step0Form.Hide();

                    this.CenterToScreen();
                    Program.introForm.Show();
                    Program.lastForm = Program.introForm;
                    this.BringToFront();
                }
                else
                {
                    this.Close();
                }
				
			}
			catch (Exception ex)
			{
				// Any failure while loading or running the steps is logged and closes this form.
				Logging.Error("Exception", ex.Message);
				this.Close();
			}
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void infoMenu_Click(object sender, EventArgs e)
		{
			MessageBox.Show("This Program helps you to use the MCAL with Vector Components. If you need more information about the functionality of this program please use the manual", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About about = new About();
            about.ShowDialog();

        }

        private void Intro_Shown(object sender, EventArgs e)
        {
            if (Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
            {
                nextBtn_Click(this, new EventArgs());
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }
    }


    
}
