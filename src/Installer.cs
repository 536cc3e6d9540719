/*
 * Runs during setup because of the RunInstaller attribute: after the base install steps, it saves
 * the installing thread's current culture as the program's language setting. The About dialog and
 * other screens later read that setting to pick their texts.
 */
using System.Collections;
using System.Configuration.Install;
using System.Globalization;
using System.Threading;


namespace USB_link
{
    [System.ComponentModel.RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components = null;

        public Installer()
        {
            InitializeComponent();
            
        }


        // install: here the language is set
        public override void Install(IDictionary stateSaver)
        {
            // The base class runs the nested installers and records the state Commit reads.
            base.Install(stateSaver);
            // Runs only after base.Install returns. If a nested installer throws, no language is
            // saved.
            SetLanaguageAtInstallation();
        }


        // language function
        private void SetLanaguageAtInstallation()
        {
            CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
            // The whole CultureInfo is stored; readers use its name, such as "en-GB", to choose a
            // text table.
            USB_link.Properties.Settings.Default.Languag = currCulture;
            USB_link.Properties.Settings.Default.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
