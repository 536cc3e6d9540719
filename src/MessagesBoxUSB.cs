/*
 * Form with two labels laid out from its resources. Once the controls are built, the error label
 * shows two USB port values from UsbPortHandling, the one read from the computer and the one from
 * the settings, separated by a space.
 */
#region Using Directives
using System.Windows.Forms;
using System.ComponentModel;
using USB_link.BusinessLogicLayer;
#endregion

namespace USB_link
{
    /// <summary>
    /// This class encapsulates a instructions or messages ment to be display to user.
    /// This class inherit from Form class.
    /// </summary>
    public class MessagesBoxUSB : Form
    {
        private string[] _errorMessages;
        private Label lblError;
        private Label lblSugguestions;

        public MessagesBoxUSB(string[] errorMessages)
        {
            this._errorMessages = errorMessages;
            // The labels must exist before their text is set, so InitializeComponent runs first.
            InitializeComponent();
            ShowErrorMessagesAndGuidence();
        }

        public MessagesBoxUSB()
        {
            InitializeComponent();
            ShowErrorMessagesAndGuidence();
        }


        private void ShowErrorMessagesAndGuidence()
        {
            lblError.Text = USB_link.BusinessLogicLayer.UsbPortHandling.GetUsbConnectedPortNummerFraComputer() + 
                            " " +   USB_link.BusinessLogicLayer.UsbPortHandling.GetUsbConnectedPortNummerFraSetting() ;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MessagesBoxUSB));
            this.lblError = new Label();
            this.lblSugguestions = new Label();
            this.SuspendLayout();
            // 
            // lblError
            // 
            resources.ApplyResources(this.lblError, "lblError");
            this.lblError.Name = "lblError";
            // 
            // lblSugguestions
            // 
            resources.ApplyResources(this.lblSugguestions, "lblSugguestions");
            this.lblSugguestions.Name = "lblSugguestions";
            // 
            // MessagesBoxUSB
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblSugguestions);
            this.Controls.Add(this.lblError);
            this.Name = "MessagesBoxUSB";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }


}
