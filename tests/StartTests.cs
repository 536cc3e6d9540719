/*
 * Drives the program's windows on Ui's shared UI thread to check its start-up behaviour. A first
 * start answers the settings dialog and then inspects the main window's layout. A device-change
 * message that arrives with no link object must leave the status unchanged. The settings dialog's
 * Update must store the port, the separator and the alias lines, defaults must be written out on
 * save, and the About box must follow the stored language. Every test except the save test begins
 * from FreshSettings; the save test deletes the stored settings file instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using USB_link.Properties;
using Xunit;

namespace USB_link.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartOpensSettingsThenTheLabelledMainWindow()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                Settings.Default.HasbeenSetUp = false;
                bool settingsShown = false;
                // The answer sets settingsShown only for a Setup dialog and then clicks Close. Any
                // other modal form yields false, so OnDialogs offers it again on its next tick.
                // The answering timer is started before Start so that a dialog shown while the
                // window starts is already being answered.
                using (Ui.OnDialogs(form => form is Setup && (settingsShown = true) && Ui.Click(form, "Close")))
                {
                    main_window window = Ui.Start();
                    Assert.True(settingsShown);
                    Assert.True(Settings.Default.HasbeenSetUp);

                    MenuStrip menu = Ui.Get<MenuStrip>(window, "menuStrip");
                    // Only visible top-level items count, and they must come in this order, so a
                    // hidden menu entry does not fail the check.
                    Assert.Equal(new[] { "File", "Option", "Help" }, menu.Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Text));
                    // Each named control must be visible, and its Bounds must lie inside the
                    // window's client rectangle. FreshSettings stores 500 by 300 as the window
                    // size.
                    foreach (string name in new[] { "bt_Receive_log", "buttonClearLog", "IDViewList", "tabControl", "status_bar" })
                    {
                        Control control = Ui.Get<Control>(window, name);
                        Assert.True(control.Visible, name);
                        Assert.True(window.ClientRectangle.Contains(control.Bounds), name + " lies outside the window");
                    }
                    Assert.Equal("Receive log", Ui.Get<Button>(window, "bt_Receive_log").Text);
                    // With NoPort stored as the port, the status label is expected to keep its
                    // not-connected text.
                    Assert.Equal("USB link: NOT** connected", Ui.Get<ToolStripStatusLabel>(window, "StatusBar").Text);
                    window.Close();
                }
            });
        }

        [Fact]
        public void WithNoLinkObjectAPortArrivalIsIgnored()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start();
                // What a link object whose construction failed at the start leaves.
                typeof(main_window).GetField("usb_link_mgm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(window, null);

                // A 12-byte unmanaged block serves as the message's LParam header. AllocHGlobal
                // does not zero it, so only the field written at offset 4 is set. WndProc is
                // protected, so it is called through reflection instead of by sending a real
                // message.
                IntPtr header = Marshal.AllocHGlobal(12);
                Marshal.WriteInt32(header, 4, 3);                   // DBT_DEVTYP_PORT
                Message arrival = Message.Create(window.Handle, 0x219, (IntPtr)0x8000, header);
                typeof(main_window).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(window, new object[] { arrival });
                // The block is freed only after WndProc has returned, since the handler may read
                // it through LParam.
                Marshal.FreeHGlobal(header);
                // The unchanged text shows that the handler passed over the null link object; an
                // exception inside it would surface from Invoke and fail the test.
                Assert.Equal("USB link: NOT** connected", Ui.Get<ToolStripStatusLabel>(window, "StatusBar").Text);
                window.Close();
            });
        }

        [Fact]
        public void SettingsUpdateStoresPortSeparatorAndAliasLines()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                // Setup is shown modelessly, so no OnDialogs answer is needed, and the test sets
                // its controls directly.
                Setup setup = new Setup();
                setup.Show();
                Ui.Get<ComboBox>(setup, "ComportSelect").Text = "/dev/ttyUSB7";
                Ui.Get<ComboBox>(setup, "SparationCharComboBox").SelectedItem = ",";
                // The box holds two lines separated by \n, and the alias file must hold exactly
                // those two lines.
                Ui.Get<RichTextBox>(setup, "IDAliasBox").Text = "ID1 = Pond\nID3 = Tank 3";
                Ui.Click(setup, "Update");

                Assert.True(setup.ReturnOnClose);
                Assert.Equal("/dev/ttyUSB7", Settings.Default.comPort);
                Assert.Equal(",", Settings.Default.CSVExportChar);
                Assert.Equal(new[] { "ID1 = Pond", "ID3 = Tank 3" }, File.ReadAllLines(Ui.AliasFile));
            });
        }

        [Fact]
        public void SettingsStillAtTheirDefaultsAreSavedWithTheirValues()
        {
            Ui.Run(() =>
            {
                // Saving first makes sure a user.config exists. Single then demands exactly one
                // such file under XDG_DATA_HOME and throws if there are none or several.
                Settings.Default.Save();
                string file = Directory.GetFiles(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "user.config", SearchOption.AllDirectories).Single();
                File.Delete(file);
                Settings.Default.Reload();              // nothing stored yet, as at a first start
                Assert.Equal("Auto", Settings.Default.comPort);
                Settings.Default.Save();                // as closing the main window does

                string saved = File.ReadAllText(file);
                // Line endings are normalized so the check holds for either kind. The value must
                // sit on the next line with four spaces of indent, which shows that a default
                // value was written out and not left out.
                Assert.Contains("<setting name=\"comPort\" serializeAs=\"String\">\n    <value>Auto</value>", saved.Replace("\r\n", "\n"));
                Assert.Contains("<value>;</value>", saved);
                Assert.Contains("<value>en-GB</value>", saved);
            });
        }

        [Fact]
        public void AboutShowsTitleAndDescriptionOfTheStoredLanguage()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                // The language is set after FreshSettings, which stores English. The asserts run
                // without showing the form, so both texts must already be in place once the
                // constructor returns.
                Settings.Default.Languag = new System.Globalization.CultureInfo("da-DK");
                using (About about = new About())
                {
                    Assert.Equal("Om Pelrarex International A / S", about.Text);
                    Assert.StartsWith("Besøg vores hjemmeside", Ui.Get<TextBox>(about, "textBoxDescription").Text);
                }
            });
        }
    }
}
