/*
 * Lists the .utl files of one directory in a read-only grid and remembers that directory between
 * runs. The constructor fills the path box from the saved setting; browsing and Refresh both end
 * in ReloadDirectoryUtlDataset, which rebuilds the bound list from disk. Errors are traced, not
 * shown.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;

using zalvoLix.Library.Traceing;

using TraceHandler = zalvoLix.Library.Traceing.TraceHandler;

#endregion

namespace zalvoLix.Utl3Manager.UserControls {
    internal partial class DirectoryUtlDatasetTabPage : TabPage {
        public DirectoryUtlDatasetTabPage() {
            InitializeComponent();
            txtDirectoryUtlDataset.Text = Properties.Settings.Default.LastUsedSummaryDirectory;
        }

        private void cmdBrowseDirectory_Click(object sender, EventArgs e) {
            try {
                fbd.SelectedPath = txtDirectoryUtlDataset.Text;
                fbd.ShowNewFolderButton = false;
                if (fbd.ShowDialog(this) == DialogResult.OK) {
                    txtDirectoryUtlDataset.Text = fbd.SelectedPath;
                    ReloadDirectoryUtlDataset();
                }
            } catch (Exception lclException) {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, lclException);
            }
        }

        private void cmdRefresh_Click(object sender, EventArgs e) {
            ReloadDirectoryUtlDataset();
        }

        private void ReloadDirectoryUtlDataset() {
            try {
                // Unbinding first means that if any file fails to open, the catch leaves the grid
                // empty and the saved directory unchanged.
                bsUtlDataset.DataSource = null;
                m_ListUtlDataset = new SortableBindingList<UtlDataset>();

                // Searches only the top level; an empty or missing path throws and is traced.
                string[] lclFiles =
                        Directory.GetFiles(txtDirectoryUtlDataset.Text, "*.utl");

                foreach (string lclnextFile in lclFiles) {
                    m_ListUtlDataset.Add(UtlDataset.Open(lclnextFile, enmFiletype.Utl));
                }

                bsUtlDataset.DataSource = m_ListUtlDataset;
                // Reached only after every file opened, so only a fully loaded directory is
                // remembered.
                Properties.Settings.Default.LastUsedSummaryDirectory = txtDirectoryUtlDataset.Text;
                Properties.Settings.Default.Save();
            } catch (Exception lclException) {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, lclException);
            }
        }
    }
}
