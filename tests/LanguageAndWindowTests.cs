/*
 * Checks that the culture stored in Settings.Default.Languag picks the texts of the main window,
 * the Setup and About forms and the message table. A culture with no table of its own gets the
 * English texts. Another test checks that the installer saves the culture its thread runs under.
 * The last test closes the main window to store its size, position and state, then starts it again
 * to see them applied.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using USB_link.Properties;
using USB_link.SprogPakke;
using Xunit;

namespace USB_link.Tests
{
    public class LanguageAndWindowTests
    {
        [Fact]
        public void TheStoredLanguageGivesItsMenusAndMessages()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                Settings.Default.Languag = new CultureInfo("da-DK");
                main_window window = Ui.Start();
                // The culture is stored before the window is created, and the menu, button and
                // status texts checked here are the Danish ones.
                Assert.Equal("Fil", Ui.Get<ToolStripMenuItem>(window, "fileToolStripMenuItem").Text);
                Assert.Equal("Hjælp", Ui.Get<ToolStripMenuItem>(window, "helpToolStripMenuItem").Text);
                Assert.Equal(" Modtag log ", Ui.Get<Button>(window, "bt_Receive_log").Text);
                Assert.Equal("USB link: Ikke forbundet", Ui.Get<ToolStripStatusLabel>(window, "StatusBar").Text);
                // Entry 3 of the message table is the program-error text, and each language's
                // table keeps it at that index.
                Assert.Equal("Programfejl", new ProgramSprogPakke().Get_language_table_for_Messages()[3]);
                using (Setup setup = new Setup())
                    Assert.Equal("Indstillinger", setup.Text);
                window.Close();

                // A ProgramSprogPakke made after the setting changes reads the new culture, so
                // switching from Danish to Polish changes entry 3 with no restart.
                Settings.Default.Languag = new CultureInfo("pl-PL");
                Assert.Equal("Błąd aplikacji", new ProgramSprogPakke().Get_language_table_for_Messages()[3]);
            });
        }

        [Fact]
        public void TheInstallerStoresTheCultureItRunsUnderAndCommits()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The installer reads the thread's current culture, so it is switched to Danish
                // here and restored in the finally block, so a failing install cannot leave the
                // thread on Danish.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
                try
                {
                    // Install and Commit are called in that order and share one state table.
                    System.Collections.Hashtable state = new System.Collections.Hashtable();
                    using (Installer installer = new Installer())
                    {
                        installer.Install(state);
                        installer.Commit(state);
                    }
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
                // Reload rereads the saved settings, so the check proves the culture was written
                // out and not only set in memory.
                Settings.Default.Reload();
                Assert.Equal("da-DK", Settings.Default.Languag.Name);
            });
        }

        [Fact]
        public void AnUnknownCultureFallsBackToEnglish()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                // Japanese has no table, so every text checked below is the English one, including
                // the Setup and About titles.
                Settings.Default.Languag = new CultureInfo("ja-JP");
                main_window window = Ui.Start();
                Assert.Equal("File", Ui.Get<ToolStripMenuItem>(window, "fileToolStripMenuItem").Text);
                Assert.Equal("USB link: NOT** connected", Ui.Get<ToolStripStatusLabel>(window, "StatusBar").Text);
                using (Setup setup = new Setup())
                    Assert.Equal("Settings", setup.Text);
                using (About about = new About())
                    Assert.Equal("About Pelrarex International A / S", about.Text);
                Assert.Equal("Application Error", new ProgramSprogPakke().Get_language_table_for_Messages()[3]);
                window.Close();
            });
        }

        [Fact]
        public void SizePositionAndStateAreStoredOnClosingAndUsedAtTheNextStart()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start();
                window.Size = new Size(640, 420);
                window.Location = new Point(120, 90);
                Ui.Pump(200);
                window.Close();
                // Closing stores the window's values: size 640x420 at (120,90) in the Normal
                // state.
                Assert.Equal(new Size(640, 420), Settings.Default.WindowSize);
                Assert.Equal(new Point(120, 90), Settings.Default.WindowLocation);
                Assert.Equal(FormWindowState.Normal, Settings.Default.WindowStat);

                window = Ui.Start();
                // A new window takes the stored size and position when it starts.
                Assert.Equal(new Size(640, 420), window.Size);
                Assert.Equal(new Point(120, 90), window.Location);
                window.Close();

                // Under Xvfb without a window manager a shown window stays Normal, so the stored
                // state is checked as the constructor applies it.
                Settings.Default.WindowStat = FormWindowState.Maximized;
                window = new main_window(false);
                Assert.Equal(FormWindowState.Maximized, window.WindowState);
            });
        }
    }
}
