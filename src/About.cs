/*
 * Shows an About dialog. The designer layout loads fixed texts and images from the form's
 * resources. The constructor then puts the running product version in a label and replaces the
 * window title and description with the texts for the language saved in the application settings.
 * Texts live in a table keyed by culture name, which is built before the lookup; a language
 * missing from the table gets the English texts. The OK button closes the dialog and the link
 * label opens a website in the browser.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Collections;

#endregion

namespace USB_link
{
    internal class About : Form
    {
        #region Private parameters
        //######################################################
        // som motesktsvariabler
        private USB_link.SprogPakke.SprogPakke SprogPakkeObj;
        /// <summary>
        /// Maps a culture name to a two-string array: index 0 is the window title and index 1 is
        /// the description. Hashtable.Add throws on a key already present, so the table can be
        /// filled only once per instance.
        /// </summary>
        Hashtable SprogIntefaceTabel = new Hashtable();
        /// <summary>
        /// Counts clicks on the picture; it only grows and is never reset.
        /// </summary>
        int clickCount = 0;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel;
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Label labelCompanyName;
        private TextBox textBoxDescription;
        private PictureBox pictureBox1;
        private Button okButton;
        private LinkLabel linkLabel1;
        #endregion

        #region Constructors
        public About()
        {
            // Must run first, because the lines after it write into the labels and text box it
            // creates.
            InitializeComponent();
            SprogPakkeObj = new USB_link.SprogPakke.SprogPakke();

            // version
            this.labelVersion.Text = Application.ProductVersion;

            // The table must be filled before the lookup below. With an empty table even the
            // English fallback returns null, and indexing it throws.
            Create_International_Interface();
            ChangeInterfaceSporg();
        }
        #endregion

        #region Events
        // menu
        private void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start passes the address to the shell, which opens it in the default
            // browser.
            System.Diagnostics.Process.Start("http://www.pelrarex.example/");
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if(clickCount++ == 3)
            {
            }
        }
        #endregion

        #region Run time language changes
        //#########################################################
        // Det interntionel interface der skal main, mainMenu, settings
        // om systemet
        public void ChangeInterfaceSporg()
        {
            string[] languageTabel = get_language_table_for_interface();
            // The arrays hold exactly two entries, so only indexes 0 and 1 are valid.
            this.Text = languageTabel[0];
            textBoxDescription.Text = languageTabel[1];
        }
        private string[] get_language_table_for_interface()
        {
            // The setting holds a CultureInfo (the installer assigns one), and its ToString gives
            // the culture name, such as "da-DK", in the same form as the table keys.
            string lang = USB_link.Properties.Settings.Default.Languag.ToString();
            string[] str;
            if (SprogIntefaceTabel.ContainsKey(lang))
            {
                str = (string[])SprogIntefaceTabel[lang];
            }
            else
            {
                //Get Text from english
                str = (string[])SprogIntefaceTabel["en-GB"];
            }
            return str;
        }
        private void Create_International_Interface()
        {
            //Engelsk (dansk)
            string[] enSporg = { "About Pelrarex International A / S", "Please visit our website to learn more about us and our products" };
            SprogIntefaceTabel.Add("en-GB", enSporg);
            //Dansk
            string[] daSpog = { "Om Pelrarex International A / S", "Besøg vores hjemmeside for at få mere at vide om os og vores produkter" };
            SprogIntefaceTabel.Add("da-DK", daSpog);
            //Fransk
            string[] frSpog = { "À propos d'Pelrarex International A / S", "Visitez notre site Web pour en savoir plus sur nous et nos produits" };
            SprogIntefaceTabel.Add("fr-FR", frSpog);
            //Spansk
            string[] spSpor = { "Acerca de Pelrarex International A / S", "Visite nuestro sitio web para obtener más información sobre nosotros y nuestros productos" };
            SprogIntefaceTabel.Add("es-ES", spSpor);
            //Tysk
            string[] gerSpor = { "Über Pelrarex International A / S", "Bitte besuchen Sie unsere Website, um mehr über uns und unsere Produkte zu erfahren" };
            SprogIntefaceTabel.Add("de-DE", gerSpor);
            //Svensk
            string[] sveSpor = { "Om Pelrarex International A / S", "Besök vår hemsida för att lära dig mer om oss och våra produkter" };
            SprogIntefaceTabel.Add("sv-SE", sveSpor);
            //Polsk
            string[] polSpor = { "O Pelrarex International A / S", "Proszę odwiedzić naszą stronę, aby dowiedzieć się więcej o nas i naszych produktach" };
            SprogIntefaceTabel.Add("pl-PL", polSpor);
        }
        #endregion

        #region Form layout
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Size, position and text of each control come from the resource file through
        /// ApplyResources. The okButton is both the AcceptButton and a Cancel result, so Enter and
        /// the button both close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.labelCompanyName = new Label();
            this.textBoxDescription = new TextBox();
            this.pictureBox1 = new PictureBox();
            this.okButton = new Button();
            this.linkLabel1 = new LinkLabel();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.labelProductName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelVersion, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelCopyright, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelCompanyName, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.textBoxDescription, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.pictureBox1, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.okButton, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.linkLabel1, 0, 5);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // labelProductName
            // 
            resources.ApplyResources(this.labelProductName, "labelProductName");
            this.labelProductName.Name = "labelProductName";
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.Name = "labelCopyright";
            // 
            // labelCompanyName
            // 
            resources.ApplyResources(this.labelCompanyName, "labelCompanyName");
            this.labelCompanyName.Name = "labelCompanyName";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // About
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
