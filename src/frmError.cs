/*
 * Shows a log text, read-only and scrollable in both directions, in a resizable dialog whose
 * single button closes it with OK from either Enter or Escape.
 */
using System;
using System.Windows.Forms;

namespace RestoreDatabaseTool
{
    public partial class frmError : System.Windows.Forms.Form
    {
        public frmError()
        {
            InitializeComponent();
        }

        public void setText(String LogText)
        {
            this.txtLog.Text = LogText;
        }
    }
}
