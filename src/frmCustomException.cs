using System;
using System.Windows.Forms;

namespace Enhanced_Copy
{
    /// <summary>
    /// Shows an swCustomException: its message, where it happened and the inner exception's message.
    /// </summary>
    public partial class frmCustomException : Form
    {
        public frmCustomException(swCustomException pException, string pTitle)
        {
            InitializeComponent();
            this.Text = pTitle;
            lblMessage.Text = pException.Message;
            lblLocation.Text = "Location: " + pException.mLocation;
            if (pException.InnerException != null)
            {
                lblDetails.Text = "Details: " + pException.InnerException.Message;
            }
        }
    }
}
