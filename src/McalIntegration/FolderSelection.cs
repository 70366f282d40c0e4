using System;
using System.Drawing;
using System.Windows.Forms;


using System.IO;

namespace McalIntegration
{
    /// <summary>
    /// This controls handles the folder selection for the Base-Package path.
    /// </summary>
    public partial class FolderSelection : UserControl
    {
        /// <summary>
        /// Saves the last selected directory, which means it also saves which directory the user used.
        /// </summary>
        private static string lastSelectedDirectory = null;

        /// <summary>
        /// The EventHandler for the event "path selected". This is raised when a given path has been selected. 
        /// </summary>
        public event EventHandler<PathSelectedEventArgs> PathSelected;

        /// <summary>
        /// Constructur which initializes the components.
        /// </summary>
        public FolderSelection()
        {
            // Several instances can sit on one form and share the static lastSelectedDirectory.
            InitializeComponent();
        }


        /// <summary>
        /// Gets or sets the label for the folder selector.
        /// </summary>
        public string Label
        {
            get
            {
                return label1.Text;
            }

            set
            {
                label1.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the hint for the labels.
        /// </summary>
        public string Hint
        {
            get
            {
                return label2.Text;
            }

            set
            {
                label2.Text = value;
            }
        }

        /// <summary>
        /// Highlikes the hint label for the Base-Package with a dark red color instead of blue.
        /// </summary>
        public bool HighlightHint
        {
            // Write-only: the current colour cannot be read back through this property.
            set
            {
                if(value)
                {
                    label2.ForeColor = Color.DarkRed;
                }
                else
                {
                    label2.ForeColor = Color.RoyalBlue;
                }
            }
        }

        /// <summary>
        /// Gets or sets the path of the selected folder.
        /// </summary>
        public string Path
        {
            get
            {                
                return txt.Text;
            }
            set
            {
                txt.Text = value;
                
            }
        }


        /// <summary>
        /// When the path has been selected, call this method.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPathSelected(PathSelectedEventArgs e)
        {
            // The delegate is copied first, so an unsubscribe between the null check and the call
            // cannot leave it null.
            EventHandler<PathSelectedEventArgs> handler = PathSelected;
            if (handler != null)
            {                
                handler(this, e);
            }
        }


        /// <summary>
        /// Gets or sets the label of the button.
        /// </summary>
        public string Button
        {
            get
            {
                return btnOpen.Text;
            }
            set
            {
                btnOpen.Text = value;
            }
        }

        /// <summary>
        /// Method which get's called when the user has clicked on the "select" button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, EventArgs e)
        {

            FolderBrowserDialog browse = new FolderBrowserDialog();
            // if a directory has been selected before, start in this directory
            if (lastSelectedDirectory != null)
            {
                // The field is static and is also set from typed text, so the dialog may start at
                // a folder picked or typed in another selector, or at a path that does not exist.
                browse.SelectedPath = lastSelectedDirectory;
            }

            // select folder
            DialogResult res = browse.ShowDialog();
            // On cancel the text box, the last directory and the event all stay unchanged.
            if (res == DialogResult.OK)
            {
                 
                // set the path
                txt.Text = browse.SelectedPath;
                // save the last selected directory
                lastSelectedDirectory = browse.SelectedPath;
                // save the last selected directory
                lastSelectedDirectory = txt.Text;

                PathSelectedEventArgs args = new PathSelectedEventArgs();
                // Same value as txt.Text and browse.SelectedPath at this point.
                args.Path = lastSelectedDirectory;
                // The label text tells a handler shared by several selectors which one raised the
                // event.
                args.Name = label1.Text;



                OnPathSelected(args);
                

            }

            browse.Dispose();
        }

        /// <summary>
        /// TextChanged to bind a textBox to the function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Leave for the textBox to bind the FolderSelection to it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Leave(object sender, EventArgs e)
        {
            // Runs on every focus loss, even when the text is empty or unchanged, so handlers must
            // tolerate repeated or empty paths.
            lastSelectedDirectory = txt.Text;
            PathSelectedEventArgs args = new PathSelectedEventArgs();
            args.Path = lastSelectedDirectory;
            args.Name = label1.Text;
            OnPathSelected(args);


        }

    }

}
