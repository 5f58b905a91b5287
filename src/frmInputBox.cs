using System;
using System.Windows.Forms;

namespace Enhanced_Copy
{
    /// <summary>
    /// Asks for one line of text. Enter is OK, Escape is Cancel.
    /// </summary>
    public partial class frmInputBox : Form
    {
        public frmInputBox(string pPrompt, string pTitle, string pDefault)
        {
            InitializeComponent();
            lblPrompt.Text = pPrompt;
            this.Text = pTitle;
            txtInput.Text = pDefault;
        }

        public string Input
        {
            get
            {
                return txtInput.Text;
            }
        }
    }
}
