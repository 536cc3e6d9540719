using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using USB_link.BusinessLogicLayer;
using USB_link.Properties;
using Xunit;
using ZedGraph;

namespace USB_link.Tests
{
    public class DebugModeTests
    {
        [Fact]
        public void LoadDataReadsALogIdFileIntoGraphAndTable()
        {
            string file = Ui.TempFile("load.txt");
            File.WriteAllText(file, "Log ID: 5\nTime\t%Sat\tdeg\tmg/L\t\n2026-05-04 08:00:00\t96.5\t14.25\t10.15\t\n2026-05-04 08:10:00\t95.5\t14.5\t10.05\t\n" +
                                    "Log ID: 6\nTime\t%Sat\tdeg\tmg/L\t\n2026-05-04 08:05:00\t88.5\t15.5\t9.25\t\t65533\t\n\n");
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start(debug: true);
                Assert.True(Ui.Get<ToolStripMenuItem>(window, "debugToolStripMenuItem").Visible);
                Ui.Get<OpenFileDialog>(window, "Load_data").FileName = file;
                using (Ui.OnDialogs(form => Answer(form)))
                    Ui.Get<ToolStripMenuItem>(window, "loadDataToolStripMenuItem").PerformClick();

                List<log_c> id5 = (List<log_c>)window.Log[(byte)5];
                Assert.Equal(new DateTime(2026, 5, 4, 8, 10, 0), id5[1].LogTime);
                Assert.Equal(new[] { 95.5, 14.5, 10.05 }, id5[1].logged_val.Take(3).Select(v => Math.Round(v, 2)));
                Assert.True(((List<log_c>)window.Log[(byte)6])[0].status.last_value);
                Assert.Equal(2, Ui.Get<ZedGraphControl>(window, "Graph").GraphPane.CurveList.Count);
                Assert.Equal("ID5 Log Date", Ui.Get<DataGridView>(window, "TheDataTable").Columns[0].Name);
                window.Close();
            });
        }

        // The file dialog opens the file; the notice that Load data shows first is acknowledged.
        private static bool Answer(Form form)
        {
            return Ui.Click(form, Ui.All(form).OfType<Button>().Any(b => b.Text == "Open") ? "Open" : "OK");
        }

        [Fact]
        public void LegendColorDrawsItsTestCurves()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start(debug: true);
                Ui.Get<ToolStripMenuItem>(window, "legendColorToolStripMenuItem").PerformClick();
                CurveList curves = Ui.Get<ZedGraphControl>(window, "Graph").GraphPane.CurveList;
                Assert.Equal(100, curves.Count);
                // Each runs from (0, 0) to its own point; curve 60 to (75 - 60, sin(6000 / 2pi) * 16).
                Assert.Equal(new PointPair(0, 0).ToString(), curves[60].Points[0].ToString());
                Assert.Equal(15, curves[60].Points[1].X);
                Assert.Equal(Math.Sin(6000 / (2 * Math.PI)) * 16, curves[60].Points[1].Y, 6);
                window.Close();
            });
        }

        [Fact]
        public void TheUsbPortBoxShowsBothPortsAndTheCompareFollowsItsRules()
        {
            object portName = Link.PortName;
            Link.PortName = "COM4";
            Ui.Run(() =>
            {
                Ui.FreshSettings("com4");
                using (MessagesBoxUSB box = new MessagesBoxUSB(new[] { "Errors -" }))
                    Assert.Equal("COM4 com4", Ui.Get<System.Windows.Forms.Label>(box, "lblError").Text);
                Assert.True(UsbPortHandling.CompareCompAndSettingPortNummer());
                Settings.Default.comPort = "COM9";
                Assert.False(UsbPortHandling.CompareCompAndSettingPortNummer());
                Settings.Default.comPort = "Auto";
                Assert.True(UsbPortHandling.CompareCompAndSettingPortNummer());
            });
            Link.PortName = portName;
        }
    }
}
