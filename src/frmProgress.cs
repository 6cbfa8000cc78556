/*
 * Fixed-size, non-resizable wait window with a fixed rebuild message and a status line whose text
 * SetStatus replaces.
 */
using System;
using System.Windows.Forms;

namespace RestoreDatabaseTool
{
    public partial class frmProgress : System.Windows.Forms.Form
    {
        public frmProgress()
        {
            InitializeComponent();
        }

        public void SetStatus(String Status)
        {
            this.lblStatus.Text = Status;
        }
    }
}
