using System;
using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Asks whether the read-only flag of a path may be removed. Yes and No answer for this path
    /// only, Yes to All and No to All for every later path as well.
    /// </summary>
    public partial class MessageBoxRO : Form
    {
        public enum ResultTypes { Undefined, Yes, All, No, None };

        /// <summary>
        /// The button the user pressed; Undefined while none was pressed, also after closing the
        /// window without an answer.
        /// </summary>
        public ResultTypes Result { get; private set; }

        public MessageBoxRO(string message, string caption)
        {
            InitializeComponent();
            this.Text = caption;
            this.messageLabel.Text = message;
            this.Result = ResultTypes.Undefined;
        }

        private void Answer(ResultTypes result)
        {
            this.Result = result;
            this.Close();
        }

        private void yesBtn_Click(object sender, EventArgs e)
        {
            Answer(ResultTypes.Yes);
        }

        private void yesToAllBtn_Click(object sender, EventArgs e)
        {
            Answer(ResultTypes.All);
        }

        private void noBtn_Click(object sender, EventArgs e)
        {
            Answer(ResultTypes.No);
        }

        private void noToAllBtn_Click(object sender, EventArgs e)
        {
            Answer(ResultTypes.None);
        }
    }
}
