/*
 * Drives the main window against a Link built with a unit kind, reading lines and options. The
 * program connects to the Link's ProgramPort, and its UnitLog records what the unit was asked and
 * did. The tests receive a log and check how its readings are grouped by ID and drawn, ask for the
 * new log only, dump the raw image to a file, abort a running transfer and find the port when the
 * setting is Auto. One test calls the protocol reader's completion handlers directly with a
 * cancelled run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace USB_link.Tests
{
    public class NewerUnitTests
    {
        /// <summary>
        /// Each line gives an ID, date, time and three values, and can end with a last marker.
        /// There are three IDs (1, 4 and 9), so a received log has three keys, and ID1's second
        /// line is the one marked last.
        /// </summary>
        private const string Readings =
            "1 2026-05-04 08:00:00 96.5 14.25 101.5\n" +
            "1 2026-05-04 08:10:00 95.0 14.5 100.75 last\n" +
            "1 2026-05-04 09:00:00 97.25 14.0 101.0\n" +
            "4 2026-05-04 08:05:00 88.5 15.5 99.25\n" +
            "4 2026-05-04 08:15:00 87.75 15.75 98.5\n" +
            "9 2026-05-04 08:20:00 110.25 11.0 103.25\n";

        /// <summary>
        /// Polls the handy_con status label until it holds the given version text, failing with the
        /// label's current text so a mismatch shows what the window found.
        /// </summary>
        private static void WaitForVersion(main_window window, string version)
        {
            Assert.True(Ui.WaitFor(() => Ui.Get<ToolStripStatusLabel>(window, "handy_con").Text.Contains(version)),
                "status bar: " + Ui.Get<ToolStripStatusLabel>(window, "handy_con").Text);
        }

        [Fact]
        public void ReceiveLogShowsTheUnitsReadingsAndDumpsTheImage()
        {
            using (Link link = new Link("newer", Readings, "--type", "2", "--firmware", "4.18"))
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    main_window window = Ui.Start(debug: true);
                    WaitForVersion(window, "Handy TGP V.4.13");
                    Assert.Equal("USB link: Connected", Ui.Get<ToolStripStatusLabel>(window, "StatusBar").Text);
                    Assert.True(Ui.Get<CheckBox>(window, "cb_entire_log").Visible);

                    Button receive = Ui.Get<Button>(window, "bt_Receive_log");
                    receive.PerformClick();
                    // The button shows "Receive log" again once the transfer ends, and the log
                    // then holds IDs 1, 4 and 9.
                    Assert.True(Ui.WaitFor(() => receive.Text == "Receive log" && window.Log.Count == 3), "the log did not arrive");

                    List<log_c> id1 = (List<log_c>)window.Log[(byte)1];
                    // Readings of one ID stay in the order sent: 08:00, 08:10 and 09:00 for ID1.
                    Assert.Equal(new[] { "08:00:00", "08:10:00", "09:00:00" }, id1.Select(r => r.LogTime.ToString("HH:mm:ss")));
                    Assert.Equal(new DateTime(2026, 5, 4), id1[0].LogTime.Date);
                    Assert.Equal(new[] { 96.5, 14.25, 101.5 }, id1[0].logged_val.Take(3));
                    Assert.Equal(new[] { false, true, false }, id1.Select(r => r.status.last_value));
                    List<log_c> id4 = (List<log_c>)window.Log[(byte)4];
                    // ID4's second reading is its 08:15 line. ID9, ID4 and the two pieces of ID1
                    // give the four curves checked next.
                    Assert.Equal(new[] { 87.75, 15.75, 98.5 }, id4[1].logged_val.Take(3));
                    // ID1's curve breaks after its last-value reading.
                    Assert.Equal(4, Ui.Get<ZedGraph.ZedGraphControl>(window, "Graph").GraphPane.CurveList.Count);
                    // The last frame is short (26 bytes): its ack too reaches the unit, so the
                    // new log asked for next is empty.
                    Assert.True(Ui.WaitFor(() => link.UnitLog.Contains("log sent"), 3000), link.UnitLog);
                    // Unchecking cb_entire_log makes the next receive ask for the new log only,
                    // which the unit logs as "log asked (n)". After the previous ack that log
                    // holds 0 readings.
                    Ui.Get<CheckBox>(window, "cb_entire_log").Checked = false;
                    receive.PerformClick();
                    Assert.True(Ui.WaitFor(() => link.UnitLog.Contains("log asked (n): 0 readings")), link.UnitLog);

                    SaveFileDialog dump = Ui.Get<SaveFileDialog>(window, "dump_memmory");
                    // The temp file is deleted first so the file read back is the one written now.
                    // The FileOk handler is then called directly with the name already set, in
                    // place of showing the dialog.
                    dump.FileName = Ui.TempFile("dump.txt");
                    File.Delete(dump.FileName);
                    Ui.Call(window, "dump_memmory_FileOk", dump, new CancelEventArgs());
                    // The first header: version 1, values 0-2 set, then the start time.
                    Assert.StartsWith("\n01, 07, ", File.ReadAllText(dump.FileName));
                    window.Close();
                });
            }
        }

        [Fact]
        public void TheReadersCompletionIsAttachedOnceAndTakesACancelledRun()
        {
            Ui.Run(() =>
            {
                // A protocol with no port gets get_log and two abort_log calls. Afterwards exactly
                // one RunWorkerCompleted handler may be reader_RunWorkerCompleted, so the calls
                // must not attach it again.
                ul_ir_protokol link = new ul_ir_protokol(Ui.NoPort);
                BackgroundWorker reader = Ui.Get<BackgroundWorker>(link, "reader");
                link.get_log(true);
                link.abort_log();
                link.abort_log();
                Assert.Single(Ui.Get<RunWorkerCompletedEventHandler>(reader, "RunWorkerCompleted").GetInvocationList(),
                    handler => handler.Method.Name == "reader_RunWorkerCompleted");

                // A run that ends cancelled has no result to read.
                RunWorkerCompletedEventArgs cancelled = new RunWorkerCompletedEventArgs(null, null, true);
                // Reading Result on args whose Cancelled is true throws InvalidOperationException,
                // so both handlers are called with such args and must not fail.
                Ui.Call(link, "reader_RunWorkerCompleted", reader, cancelled);
                Ui.Call(link, "set_version_string", reader, cancelled);
                Ui.Pump(300);
            });
        }

        [Fact]
        public void AutoFindsThePortTheRegistryNames()
        {
            using (Link link = new Link("newer", Readings, "--type", "1", "--firmware", "4.05"))
            {
                Ui.Run(() =>
                {
                    // With "Auto" in place of a port name the window has to find the unit's port
                    // itself. Type 1 with firmware 4.05 is expected to show as Polaris 2, with
                    // cb_entire_log hidden.
                    Ui.FreshSettings("Auto");
                    main_window window = Ui.Start();
                    WaitForVersion(window, "Handy Polaris 2 V.4.00");
                    Assert.False(Ui.Get<CheckBox>(window, "cb_entire_log").Visible);
                    window.Close();
                });
            }
        }

        [Fact]
        public void AbortStopsTheUnitsTransfer()
        {
            // 600 readings for ID2, one a minute from 08:00. Reading i falls at hour 8 + i/60 and
            // minute i%60, so i = 599 gives 17:59, which keeps the transfer running long enough to
            // abort it.
            StringBuilder many = new StringBuilder();
            for (int i = 0; i < 600; i++)
                many.AppendFormat("2 2026-05-04 {0:00}:{1:00}:00 90.5 14.0 100.0\n", 8 + i / 60, i % 60);
            using (Link link = new Link("newer", many.ToString()))
            {
                Ui.Run(() =>
                {
                    Ui.FreshSettings(link.ProgramPort);
                    main_window window = Ui.Start();
                    WaitForVersion(window, "Handy TGP");
                    Button receive = Ui.Get<Button>(window, "bt_Receive_log");
                    ToolStripProgressBar bar = Ui.Get<ToolStripProgressBar>(window, "log_rx_bar");
                    receive.PerformClick();
                    // The progress bar passing 5 shows the transfer has begun before the abort.
                    Assert.True(Ui.WaitFor(() => bar.Value > 5), "the transfer did not start");

                    // A second click while receiving aborts. The button text and the hidden bar
                    // are checked at once, before the unit confirms it stopped.
                    receive.PerformClick();
                    Assert.Equal("Receive log", receive.Text);
                    Assert.False(bar.Visible);
                    Assert.True(Ui.WaitFor(() => link.UnitLog.Contains("transfer stopped"), 5000), link.UnitLog);
                    // With the unit silent, the reader's time-out ends its read loop.
                    ul_ir_protokol protocol = Ui.Get<ul_ir_protokol>(window, "usb_link_mgm");
                    Assert.True(Ui.WaitFor(() => !protocol.get_reader_busy_flag, 3000), "the reader goes on reading");
                    // An aborted transfer leaves the window's log empty rather than holding part
                    // of it.
                    Assert.Empty(window.Log);
                    window.Close();
                });
            }
        }
    }
}
