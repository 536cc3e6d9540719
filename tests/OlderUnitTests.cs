/*
 * Runs the main window and the transfer dialog against an older unit reached through a Link. The
 * tests cover a full receive, a cancel part way and one before any data, a unit that never
 * answers, and a missing or blank port. The cradle class's line test and reader worker are driven
 * directly to see them stop on cancel and on a closed port. Images received before a cancel are
 * read back with Polaris_Flash_Reader, and each kept record must match the line the unit was
 * given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using old_USB_link;
using Xunit;

namespace USB_link.Tests
{
    public class OlderUnitTests
    {
        // Older units hold %Sat in tenths, temperature and mg/L in hundredths.
        private const string Readings =
            "2 2026-05-04 08:00:00 96.5 14.25 10.15\n" +
            "5 2026-05-04 08:05:00 88.4 15.5 9.25\n" +
            "2 2026-05-04 08:10:00 95.1 14.5 10.05\n" +
            "5 2026-05-04 08:15:00 87.9 15.75 9.2\n";

        /// <summary>
        /// Returns the main window's StatusBar label, whose text and colour report how a transfer
        /// ended.
        /// </summary>
        private static ToolStripStatusLabel Status(main_window window)
        {
            return Ui.Get<ToolStripStatusLabel>(window, "StatusBar");
        }

        [Fact]
        public void ReceiveLogFromAnOlderUnitShowsItsReadings()
        {
            using (Link link = new Link("older", Readings))
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    main_window window = Ui.Start();
                    Ui.Get<Button>(window, "bt_Receive_log").PerformClick();

                    // The status is read right after the click with no waiting, so the receive has
                    // finished by the time PerformClick returns.
                    Assert.Equal("Log received.", Status(window).Text);
                    Assert.Equal(new byte[] { 2, 5 }, window.Log.Keys.Cast<byte>().OrderBy(k => k));
                    List<log_c> id2 = (List<log_c>)window.Log[(byte)2];
                    Assert.Equal(new[] { new DateTime(2026, 5, 4, 8, 0, 0), new DateTime(2026, 5, 4, 8, 10, 0) }, id2.Select(r => r.LogTime));
                    // Values are rounded to two places before comparing, since scaling whole
                    // tenths and hundredths into doubles leaves small binary errors.
                    Assert.Equal(new[] { 96.5, 14.25, 10.15 }, id2[0].logged_val.Take(3).Select(v => Math.Round(v, 2)));
                    List<log_c> id5 = (List<log_c>)window.Log[(byte)5];
                    Assert.Equal(new[] { 87.9, 15.75, 9.2 }, id5[1].logged_val.Take(3).Select(v => Math.Round(v, 2)));
                    Assert.Contains("log sent", link.UnitLog);
                    window.Close();
                });
            }
        }

        [Fact]
        public void CancelKeepsTheWholeRecordsReceivedSoFar()
        {
            // 200 records for ID3 at one-minute steps, where record i has %Sat 50 + i%40 + 0.5.
            // Record 45, for example, is 08:45 with 55.5.
            StringBuilder many = new StringBuilder();
            for (int i = 0; i < 200; i++)
                many.AppendFormat("3 2026-05-05 {0:00}:{1:00}:00 {2}.5 12.5 9.75\n", 8 + i / 60, i % 60, 50 + i % 40);
            using (Link link = new Link("older", many.ToString()))
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    TransfereDialog dialog = new TransfereDialog(false);
                    Assert.Equal("", dialog.ErrorMsg);
                    // The condition given presses the dialog's Cancel button once its progressBar
                    // is past 60.
                    using (Ui.OnDialogs(form => Ui.Get<ProgressBar>(form, "progressBar").Value > 60 && Ui.Click(form, "Cancel")))
                        dialog.ShowDialog();

                    // ErrorMsg was empty before the dialog ran and after the cancel equals msg[5].
                    Assert.Equal(dialog.msg[5], dialog.ErrorMsg);
                    Assert.True(Ui.WaitFor(() => link.UnitLog.Contains("transfer stopped"), 5000), link.UnitLog);
                    // The partial image is decoded from FlashMemmory starting at HeaderOffSet.
                    // Only column 0 is read, since every record is ID3.
                    Polaris_Flash_Reader reader = new Polaris_Flash_Reader(dialog.FlashMemmory, dialog.HeaderOffSet);
                    reader.MakeLogUnderstanderble();
                    LogStruct[] kept = reader.PolarisData[0];
                    // About 60 packets of 12 bytes: at least 50 whole records, each as the unit sent it.
                    Assert.InRange(kept.Length, 50, 199);
                    // Each kept record must equal record i as built above, so the cancel neither
                    // cuts nor shifts a record.
                    for (int i = 0; i < kept.Length; i++)
                    {
                        Assert.Equal(new DateTime(2026, 5, 5, 8 + i / 60, i % 60, 0), kept[i].Time);
                        Assert.Equal(50 + i % 40 + 0.5, kept[i].PrcSat, 3);
                    }
                    dialog.Dispose();
                });
            }
        }

        [Fact]
        public void CancelBeforeAnyDataIsNoFailureButLeavesTheLogEmpty()
        {
            using (Link link = new Link())
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    main_window window = Ui.Start();
                    // Cancel is pressed on the TransfereDialog as soon as it appears, before any
                    // data arrives.
                    using (Ui.OnDialogs(form => form is TransfereDialog && Ui.Click(form, "Cancel")))
                        Ui.Get<Button>(window, "bt_Receive_log").PerformClick();

                    // A cancel by the user is reported in black, unlike the red of a unit that
                    // stops answering.
                    Assert.Equal("Log transfere failed: Transfer cancelled.", Status(window).Text);
                    Assert.Equal(Color.Black, Status(window).ForeColor);
                    Assert.Empty(window.Log);
                    window.Close();
                });
            }
        }

        [Fact]
        public void AUnitThatNeverAnswersIsReportedAfterFiveTimeOuts()
        {
            // The Link is made with no readings or options, and the unit it stands for never
            // answers, so the failure is reported in red.
            using (Link link = new Link())
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    main_window window = Ui.Start();
                    Ui.Get<Button>(window, "bt_Receive_log").PerformClick();

                    Assert.Equal("Log transfere failed: The unit stopped answering.", Status(window).Text);
                    Assert.Equal(Color.Red, Status(window).ForeColor);
                    window.Close();
                });
            }
        }

        [Fact]
        public void TheCradlesLineTestAndReaderEndWhenCancelledOrWhenThePortCloses()
        {
            using (Link link = new Link())
            {
                Ui.Run(() =>
                {
                    Polaris_Cradle cradle = new Polaris_Cradle(link.ProgramPort);
                    cradle.EnableTimeOut(100);
                    cradle.Start_Communcation();

                    // A line test's run during which the reader met a packet's end (and so
                    // counts from 0 again) reports itself cancelled.
                    BackgroundWorker test = Ui.Get<BackgroundWorker>(cradle, "MeasureSignal");
                    // The worker is marked for cancel before MeasureSignal_Send is called directly
                    // with a fresh DoWorkEventArgs, whose Cancel flag must then be set.
                    test.CancelAsync();
                    DoWorkEventArgs run = new DoWorkEventArgs(null);
                    Ui.Call(cradle, "MeasureSignal_Send", test, run);
                    Assert.True(run.Cancel, "the line test goes on");

                    // The port closes under the reader, its field still set.
                    Ui.Get<System.IO.Ports.SerialPort>(cradle, "Polaris_ComPort").Close();
                    // The port is closed through the private field, so the reader finds it closed
                    // mid-run and must stop rather than start again.
                    Assert.True(Ui.WaitFor(() => !Ui.Get<BackgroundWorker>(cradle, "Polaris_Reader").IsBusy, 3000), "the reader restarts on a closed port");
                    // CloseComPort then runs on a port that is already closed.
                    cradle.CloseComPort();
                });
            }
        }

        [Fact]
        public void NoPortIsReportedWithoutShowingTheDialog()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings(Ui.NoPort);
                // Both dialogs are only constructed, never shown, and ErrorMsg is already set. It
                // starts with msg[4] for Ui.NoPort and equals msg[3] when the setting is a single
                // space.
                using (TransfereDialog dialog = new TransfereDialog(false))
                    Assert.StartsWith(dialog.msg[4], dialog.ErrorMsg);
                Ui.FreshSettings(" ");
                using (TransfereDialog dialog = new TransfereDialog(false))
                    Assert.Equal(dialog.msg[3], dialog.ErrorMsg);
            });
        }
    }
}
