/*
 * Wraps a WinForms SaveFileDialog whose title and file filter are chosen by the requested
 * FileOpType, and returns the chosen path, or an empty string when the user cancels or picks a
 * name with spaces.
 */
namespace TelnoNia
{
    class TCSaveFileDialog
    {
        private System.Windows.Forms.SaveFileDialog Sfd_;

        private string ProjectFilterString_ = "Project Files (*.proj)|*.proj";
        private string SourceFilterString_ = "C Source (*.c)|*.c|Header (*.h)|*.h|All files (*.*)|*.*";
        private string HeaderFilterString_ = "Header (*.h)|*.h";

        private string SourceTitle_ = "Save File";
        private string ProjectTitle_ = "Save Project";

        public TCSaveFileDialog(FileOpType type)
        {
            Sfd_ = new System.Windows.Forms.SaveFileDialog();

            if (type == FileOpType.FILE_OPEN_SOURCE)
            {
                Sfd_.Title = SourceTitle_;
                Sfd_.Filter = SourceFilterString_;
                // FilterIndex is 1-based, so the source case preselects "*.c" and the header case
                // below preselects "*.h" from the same filter list.
                Sfd_.FilterIndex = 1;
            }
            else if (type == FileOpType.FILE_OPEN_PROJECT)
            {
                Sfd_.Title = ProjectTitle_;
                Sfd_.Filter = ProjectFilterString_;
            }
            //saving a header file
            else if (type == FileOpType.FILE_OPEN_HEADER)
            {
                Sfd_.Title = SourceTitle_;
                Sfd_.Filter = SourceFilterString_;
                Sfd_.FilterIndex = 2;
            }
        }

        //returns string.empty if no file was selected
        public string ShowDialog()
        {
            System.Windows.Forms.DialogResult ret = Sfd_.ShowDialog();

            // Only Cancel and Abort count as no selection; every other result goes on to the
            // filename check.
            if (ret == System.Windows.Forms.DialogResult.Cancel || ret == System.Windows.Forms.DialogResult.Abort)
            {
                return System.String.Empty;
            }
            else
            {
                // A path with a space anywhere, including in folder names, is refused after a
                // message box, and an empty string is returned.
                if (Sfd_.FileName.Contains(" "))
                {
                    System.Windows.Forms.MessageBox.Show("Cannot save this file.  The compiler does not support spaces in file names.", "Spaces in filename");
                    return System.String.Empty;
                }
                return Sfd_.FileName;
            }
        }
    }
}
