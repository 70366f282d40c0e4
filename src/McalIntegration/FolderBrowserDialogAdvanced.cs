using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Folder chooser that hosts a FolderSelection: the path can be picked with its Select button
    /// or typed into its edit box, and OK hands it over.
    /// </summary>
    public partial class FolderBrowserDialogAdvanced : Form
    {
        public FolderBrowserDialogAdvanced()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chosen folder; set it before ShowDialog to start there.
        /// </summary>
        public string SelectedPath
        {
            get { return folderSelection1.Path; }
            set { folderSelection1.Path = value; }
        }

        /// <summary>
        /// Whether the path can be typed; without the edit box only Select chooses it.
        /// </summary>
        public bool ShowEditbox
        {
            get { return folderSelection1.Controls["txt"].Visible; }
            set { folderSelection1.Controls["txt"].Visible = value; }
        }

        /// <summary>
        /// The text above the path.
        /// </summary>
        public string Title
        {
            get { return folderSelection1.Label; }
            set { folderSelection1.Label = value; }
        }
    }
}
