using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace USB_link.Tests
{
    public class AliasAndTextExportTests
    {
        internal static readonly log_c[] Id1 =
        {
            Ui.Reading("2026-05-04 08:00:00", 96.5, 14.25, 101.5),
            Ui.Reading("2026-05-04 08:10:00", 95.0, 14.5, 100.75),
        };

        internal static readonly log_c[] Id3 =
        {
            Ui.Reading("2026-05-04 08:05:00", 88.5, 15.5, 99.25),
        };

        /// <summary>
        /// Clicks the menu item, and saves in the file dialog it opens under the name given.
        /// </summary>
        internal static string Export(main_window window, string item, string file)
        {
            if (File.Exists(file)) File.Delete(file);
            Ui.Get<SaveFileDialog>(window, "export_txt_data").FileName = file;
            Ui.Get<SaveFileDialog>(window, "export_csv_data").FileName = file;
            using (Ui.OnDialogs(form => Ui.Click(form, "Save")))
                Ui.Get<ToolStripMenuItem>(window, item).PerformClick();
            return File.ReadAllText(file);
        }

        [Fact]
        public void AnAliasSetInSettingsNamesTheIdInListsLegendAndTable()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start();
                Ui.Fill(window, Ui.Log(1, Id1, 3, Id3));
                using (Ui.OnDialogs(form => form is Setup && Alias((Setup)form, "ID3 = Tank 3")))
                    Ui.Get<ToolStripMenuItem>(window, "settingToolStripMenuItem").PerformClick();

                Assert.Contains("Tank 3", Ui.Get<CheckedListBox>(window, "IDViewList").Items.Cast<string>());
                Assert.Contains("Tank 3", Ui.Get<CheckedListBox>(window, "CheckedListBoxMainIDs").Items.Cast<string>());
                Assert.Contains("Tank 3", Ui.Get<ZedGraph.ZedGraphControl>(window, "Graph").GraphPane.CurveList.Select(c => c.Label.Text));
                DataGridView table = Ui.Get<DataGridView>(window, "TheDataTable");
                Assert.Equal("Tank 3\n%Saturated O2", table.Columns["Tank 3 %Saturated O2"].HeaderText);
                Assert.Equal("ID1\nLog Date ", table.Columns[0].HeaderText);
                window.Close();
            });
        }

        private static bool Alias(Setup setup, string lines)
        {
            Ui.Get<RichTextBox>(setup, "IDAliasBox").Text = lines;
            return Ui.Click(setup, "Update");
        }

        [Fact]
        public void TextExportOfASingleLoggerHoldsItsReadings()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start();
                Ui.Fill(window, Ui.Log(1, Id1));
                string text = Export(window, "exportToolStripMenuItem", Ui.TempFile("single.txt"));

                string[] lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Equal("ID1:", lines[0]);
                Assert.EndsWith(" 08:00:00, 96.5 %Saturated O2, 14.2 Temperature, 101.5 %Saturated gas, 0 Barometer, 0 %Volume other gasses, 0 mg/L O2, 0 %Volume O2, 0 %Saturated Other gasses", lines[1]);
                Assert.EndsWith(" 08:10:00, 95 %Saturated O2, 14.5 Temperature, 100.8 %Saturated gas, 0 Barometer, 0 %Volume other gasses, 0 mg/L O2, 0 %Volume O2, 0 %Saturated Other gasses", lines[2]);
                window.Close();
            });
        }
    }
}
