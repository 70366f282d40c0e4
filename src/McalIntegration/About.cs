/*
 * Dialog that names the program and shows its product version; OK, which Enter also presses,
 * closes it.
 */
using System;
using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the label and sets its designer
            // text.
            this.versionLabel.Text = "Version " + Application.ProductVersion;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
