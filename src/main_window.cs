/*
 * Main form of the link program: it finds the serial port, creates the `ul_ir_protokol` device
 * link, and watches for USB arrival and removal. It pulls logged readings into `Log`, which maps a
 * byte device ID to its `List<log_c>`, then shows them as ZedGraph curves and as a grid built by
 * `table_control`. A single BackgroundWorker, `tjek_for_update`, serves two jobs. It acts as a
 * half-second poll for the device's version answer, and as a progress timer during a log transfer;
 * the matching handler pair is swapped in before each run, and only one run can be active at a
 * time. The graph's ID list, the grid's column list and the per-ID list all drive which curves and
 * columns are visible. Every visible text comes from two language tables keyed by culture name,
 * with en-GB as the fallback.
 */
#define DEBUG

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Globalization;
using ZedGraph;
using Microsoft.Win32;
using USB_link.SprogPakke;
using USB_link.BusinessLogicLayer;
using MessageBoxExt;


namespace USB_link
{
    public partial class main_window : Form
    {
        // Constant values from WINUSER.H used for WndProc handling
        // Receiving the WM_DEVICECHANGE message will enable the program 
        // to detect both removal and insertion events using the same 
        // DBT_ values as in the Win32 API.
        private const int WM_DEVICECHANGE = 0x219;      // device change event 
        private const int DBT_DEVICEARRIVAL = 0x8000;    // system detected a new device        
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;    // device is gone  
        private const int DBT_DEVNODES_CHANGED = 0x0007; // A device has been added to or removed from the system.
        private Random rand = new Random();
        /// <summary>
        /// Table builder created by `fill_data_table` for the current `Log`. Later column show/hide
        /// calls reach the grid through it by column position, so it must be built before any
        /// column check box is toggled.
        /// </summary>
        private table_control tempTable;
        /// <summary>
        /// Device link for the chosen port. It stays null when its constructor throws, and
        /// `setup_tjekforupdate` and `WndProc` test for that before using it.
        /// </summary>
        private ul_ir_protokol usb_link_mgm = null;
        /// <summary>
        /// One worker shared by the version poll and the transfer progress loop. Callers remove and
        /// re-add the handler pair they need before `RunWorkerAsync`, and that call throws while an
        /// earlier run is still busy.
        /// </summary>
        private BackgroundWorker tjek_for_update= null;
        /// <summary>
        /// Opened only in Auto port mode, read once and closed right away.
        /// </summary>
        private RegistryKey USBEnum = null;
        private SprogPakke.SprogPakke SprogPakkeObj = null;
        /// <summary>
        /// Copied from the constructor flag. When set, a TGP transfer keeps a copy of the raw flash
        /// image for the dump menu, and the older text export also writes each reading's status.
        /// </summary>
        private bool Debugging = false;
        /// <summary>
        /// Index into the message table of the last connection status shown, so
        /// `ChangeMessageSporg` can show it again after the language changes.
        /// </summary>
        private int statusBar_Message_Option = 0;
        /// <summary>
        /// The pane captured at start-up, whose X-axis title `ChangeGraphTextSporg` rewrites.
        /// </summary>
        private GraphPane forChangeLoanguageText = null;

        /// <summary>
        /// Each ID's curves use `legend_color[id % 35]` (35 entries). For example, ID 37 gives 37 %
        /// 35 = 2, BlueViolet, the same colour as ID 2.
        /// </summary>
        private Color[] legend_color = new Color[]{Color.Black,Color.Blue, Color.BlueViolet, Color.Brown, Color.BurlyWood, Color.CadetBlue,
            Color.Chartreuse, Color.Chocolate, Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, Color.DarkOrchid,
            Color.DarkRed, Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateGray, Color.DeepPink, Color.DimGray, Color.Firebrick,
            Color.Gold, Color.Green, Color.HotPink, Color.IndianRed, Color.Indigo, Color.LightPink, Color.Olive,
            Color.Yellow, Color.YellowGreen, Color.Plum, Color.Tomato, Color.Red, Color.SaddleBrown, Color.Peru,
            Color.SpringGreen, Color.Violet};

        /// <summary>
        /// Nine marker shapes handed out in turn to each new curve segment, whatever its ID, so
        /// segments of one ID can carry different markers.
        /// </summary>
        private SymbolType[] Symbols = new SymbolType[]{ SymbolType.Circle,SymbolType.Diamond,SymbolType.Plus,SymbolType.Square,SymbolType.Star,
            SymbolType.Triangle,SymbolType.TriangleDown,SymbolType.VDash, SymbolType.XCross};
        /// <summary>
        /// Index of the next marker. `AddSampleListToPane` advances it modulo 9 and nothing resets
        /// it, so the markers depend on the order curves were drawn during the session.
        /// </summary>
        private int SymbolMarking = 0;

        /// <summary>
        /// Culture name to status-message array. It is filled once by
        /// `create_international_messages` and read through `get_language_table`.
        /// </summary>
        private Hashtable SprogMsgTabel = new Hashtable();
        /// <summary>
        /// Culture name to control-caption array. It is filled once by
        /// `Create_International_Interface` and read through `get_language_table_for_interface`.
        /// </summary>
        private Hashtable SprogIntefaceTabel = new Hashtable();

        /// <summary>
        /// Upper-cased key such as "ID7" mapped to display text, loaded by `AliasReadFile`. Curve
        /// labels and list items use the alias in place of the key.
        /// </summary>
        private Hashtable IDAlias = new Hashtable();

        /// <summary>
        /// Boxed byte ID to `List&lt;log_c&gt;`. Every loop casts the keys to byte. A TGP transfer
        /// replaces the whole table, the older transfer and file loading merge into it, and
        /// `Clear_Log` empties it.
        /// </summary>
        public Hashtable Log = new Hashtable();
        /// <summary>
        /// Stays null until a debug-mode transfer stores a copy here. The dump menu only opens its
        /// dialog when this is set.
        /// </summary>
        private byte[] polaris_flash_memmory = null;
        /// <summary>
        /// Grid column names in the same order as the items in `TableCheckedListBox`, so position i
        /// refers to the same column in both. `UpdateTableCheckedListBox` matches ID prefixes
        /// against these names.
        /// </summary>
        private List<string> RealCheckboxNames = new List<string>();

        private bool logTranferWrongSms =false;
        /// <summary>
        /// Keeps the port-mismatch box to one showing. Accepting the settings dialog clears it
        /// again.
        /// </summary>
        private bool connOrDisconnError = false;
        /// <summary>
        /// Gate for `CheckedListBoxMainIDs_ItemCheck`. `update_idsForTree` sets it false while it
        /// refills that list, and `update_ids` or `sort_id_list` set it true afterwards.
        /// </summary>
        private bool dataCheckBox = false;
        private bool Debug_enable = false;

        /// <summary>
        /// All set-up runs in `setup_main_window`, after the debug flag has been stored.
        /// </summary>
        public main_window(bool Debug_enable)
        {
            this.Debug_enable = Debug_enable;

            setup_main_window(Debug_enable);
        }

        /// <summary>
        /// Builds the language tables, then the controls, then the captions; `ChangeInterfaceSporg`
        /// needs both the tables and the controls. It then restores the window, loads aliases or
        /// runs first-time setup, opens the device link, starts the first connection check and
        /// prepares the graph pane.
        /// </summary>
        public void setup_main_window(bool Debug_enable)
        {
            SprogPakkeObj = new USB_link.SprogPakke.SprogPakke();
            // The tables must exist before `ChangeInterfaceSporg` and `Set_StatusBar_Text` index
            // into them.
            create_international_messages();
            Create_International_Interface();

            InitializeComponent();
            // Replaces the resource texts that `InitializeComponent` applied with captions from
            // the table for the saved language.
            ChangeInterfaceSporg();

            // Restores the geometry that `main_window_FormClosing` saved.
            Size = Properties.Settings.Default.WindowSize;
            Location = Properties.Settings.Default.WindowLocation;
            WindowState = Properties.Settings.Default.WindowStat;
            // The UI culture is forced to en-US here and again at the end. Only an accepted
            // settings dialog switches it to the saved language.
            CultureInfo My_culture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = My_culture;
            // Hooked after the saved size is applied, so that assignment does not run the
            // label-font handler.
            this.SizeChanged += new System.EventHandler(Main_window_Resize);

            // Both mouse moves and wheel turns pass through `mouse_event_handler`, which re-picks
            // the date format once a pan or zoom has finished.
            Graph.MouseMove += new MouseEventHandler(mouse_event_handler);
            Graph.MouseWheel += new MouseEventHandler(mouse_event_handler);

            // Re-parented onto the graph so the start-date label floats over the plot. The
            // transparent back colour lets the chart fill show through.
            label_startDate.Parent = Graph;
            label_startDate.BackColor = Color.Transparent;

            // First run: the settings dialog opens, and accepting it also loads the aliases. The
            // set-up flag is written to disk only when `main_window_FormClosing` saves the
            // settings.
            if (Properties.Settings.Default.HasbeenSetUp != true)
            {
                settingToolStripMenuItem_Click(this, new EventArgs());
                Properties.Settings.Default.HasbeenSetUp = true;
            }
            else
            {
                AliasReadFile();
            }

            if (Debug_enable)
            {
                Debugging = true;
                debugToolStripMenuItem.Visible = true;
                debugToolStripMenuItem.Enabled = true;
            }

            // Fixed fallback port, used when the Auto lookup fails or finds no key.
            object PortName = "COM7";

            // Auto mode reads the `PortName` value, read-only, from one fixed device key under the
            // registry's USB enumeration branch. Any exception is only logged and leaves the
            // fallback in place.
            if (Properties.Settings.Default.comPort == "Auto")
            {
                try
                {
                    USBEnum = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_10C4&PID_8506\\0001\\Device Parameters", false);
                    if (USBEnum != null)
                    {
                        // If the key exists but has no `PortName` value, this becomes null.
                        // `ToString` below then throws inside its try, and `usb_link_mgm` stays
                        // null.
                        PortName = USBEnum.GetValue("PortName");
                        USBEnum.Close();

                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("main_window1: " + e.Message.ToString() + "\n");
                }
            }
            else
            {
                PortName = Properties.Settings.Default.comPort;
            }

            try
            {
                // On failure `usb_link_mgm` stays null, and `setup_tjekforupdate` then shows
                // message 7 and disables the receive button.
                usb_link_mgm = new ul_ir_protokol(PortName.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLine("main_window2: " + e.Message.ToString() + "\n");
            }

            // Cancellation is enabled because `WndProc`, `transfer_log` and
            // `main_window_FormClosing` call `CancelAsync` on this worker.
            tjek_for_update = new BackgroundWorker();
            tjek_for_update.WorkerSupportsCancellation = true;

            // Needs the worker created above; it starts the first version poll when a device
            // answers.
            setup_tjekforupdate();

            GraphPane myPane = Graph.GraphPane;

            forChangeLoanguageText = myPane;

            // Both titles follow the selected value type; `InitGraph` sets them again once data is
            // drawn.
            myPane.Title.Text = (string)ValuesInLog.SelectedItem;
            myPane.YAxis.Title.Text = (string)ValuesInLog.SelectedItem;
            string[] sprog = this.get_language_table_for_interface();
            // The X title and the help box use interface entries 16 and 17.
            myPane.XAxis.Title.Text = sprog[16];
           // Placed at 5% across and 95% down in chart-fraction units, anchored bottom-left, so
           // the help box sits near the lower-left corner of the plot.
           TextObj text = new TextObj(sprog[17], .05f, .95f, CoordType.ChartFraction, AlignH.Left, AlignV.Bottom);
           text.FontSpec.StringAlignment = StringAlignment.Near;
           text.FontSpec.Fill = new Fill(Color.White, Color.PowderBlue, 45f);
            text.FontSpec.Size = 8f ;
           myPane.GraphObjList.Add(text);
           myPane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45f);

            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");

            // The sort choice stays hidden until `sort_id_list` has run after data arrives.
            groupBox1.Visible = false;

        }

        /// <summary>
        /// Has three outcomes. With a link and a responding device it hides the controls that need
        /// a version, sends the version question and starts the poll, showing message 3. With a
        /// link but no device it shows message 4. With no link at all it shows message 7. In both
        /// failure cases the receive button is disabled.
        /// </summary>
        private void setup_tjekforupdate()
        {

            if(usb_link_mgm != null)
            {
                if(usb_link_mgm.test_device())
                {
                    cb_entire_log.Visible = false;
                    ValuesInLog.Visible = false;

                    // Cleared so the completion handler sees an empty version until the device
                    // answers, and keeps re-running the poll until then.
                    usb_link_mgm.Version = "";

                    usb_link_mgm.get_handy_version();

                    // The pair is removed before being added, so a repeat call from
                    // `buttonClearLog_Click` still leaves one subscription of each.
                    tjek_for_update.DoWork -= new DoWorkEventHandler(tjek_version_update);
                    tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.tjek_version_RunWorkerCompleted);

                    tjek_for_update.DoWork += new DoWorkEventHandler(tjek_version_update);
                    tjek_for_update.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.tjek_version_RunWorkerCompleted);
                    // Throws if a poll or transfer is still running. This call is not caught here;
                    // `buttonClearLog_Click` catches it and asks the user to retry.
                    tjek_for_update.RunWorkerAsync(usb_link_mgm);
                    this.Set_StatusBar_Text(3, "", Color.Green);
                    statusBar_Message_Option = 3;

                    string[] sprog = get_language_table();
                    handy_con.Text = sprog[8];
                }
                else
                {
                    Set_StatusBar_Text(4, "", Color.Red);
                    statusBar_Message_Option = 4;

                    handy_con.Text = " ";
                    usb_link_mgm.Version = "";

                    // Stays disabled until `WndProc` sees the device answer after a USB arrival.
                    bt_Receive_log.Enabled = false;                          
                }
            }
            else
            {
                Set_StatusBar_Text(7, "", Color.Red);
                statusBar_Message_Option = 7;

                handy_con.Text = " ";
                bt_Receive_log.Enabled = false;                 
            }

        }

        /// <summary>
        /// Matches the start-date label to the X-axis tick font as ZedGraph scales it for the
        /// current pane size. Without this the label keeps its old size after the window is
        /// resized.
        /// </summary>
        void Main_window_Resize(object sender, EventArgs e)
        {
               float scaleFactor = Graph.GraphPane.CalcScaleFactor();
               float newDivSize = scaleFactor * Graph.GraphPane.XAxis.Scale.FontSpec.Size;

               label_startDate.Font = new Font("Arial", newDivSize, FontStyle.Regular, GraphicsUnit.World);          
        }

        #region zedgraph_mouse_event_handler
        /// <summary>
        /// Acts only when no mouse button is held and the graph reports that a zoom or pan has
        /// happened. The pan flag is cleared here; the zoom flag is left as it is. The format is
        /// then chosen from the visible span: a change of year gives d/MMM/yyyy, a change of month
        /// or day gives d/MMM HH:mm:ss, and one calendar day gives HH:mm:ss. For example, 23:50 to
        /// 00:10 the next day uses d/MMM HH:mm:ss.
        /// </summary>
        void mouse_event_handler(object sender, MouseEventArgs e)
        {
            GraphPane Pane = Graph.GraphPane;

            if (
                ((e.Button == MouseButtons.None) && Graph.get_zoom_event_flag) ||
                ((e.Button == MouseButtons.None) && Graph.get_pan_event_flag)
               )
            {
                if (Graph.get_zoom_event_flag)
                {
                }
                if (Graph.get_pan_event_flag)
                {
                    Graph.set_pan_event_flag = false;
                }

                // No format is chosen while the axis maximum is exactly 1.2 or the minimum is
                // exactly 0.
                if (!((Pane.XAxis.Scale.Max == 1.2)
                   || (Pane.XAxis.Scale.Min == 0)))
                {
                    try
                    {
                        // The axis bounds are OLE automation dates. Values outside that range make
                        // `FromOADate` throw, which the catch below only logs.
                        DateTime date_start = DateTime.FromOADate(Pane.XAxis.Scale.Min);
                        DateTime date_stop  = DateTime.FromOADate(Pane.XAxis.Scale.Max);

                        if(date_start.Year != date_stop.Year)
                        {
                            Pane.XAxis.Scale.Format = "d/MMM/yyyy";
                        }
                        else
                            if( (date_start.Month != date_stop.Month) || (date_start.Day != date_stop.Day))
                            {
                                Pane.XAxis.Scale.Format = "d/MMM HH:mm:ss";
                            }
                            else
                            {
                                Pane.XAxis.Scale.Format = "HH:mm:ss";
                            }
                        startDate_label_update();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("mouse_event_handler: " + ex.Message.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Shows the left edge of the visible X range, converted from its OLE date, in the current
        /// culture's default date-time format.
        /// </summary>
        public void startDate_label_update()
        {
            DateTime date_start = DateTime.FromOADate(Graph.GraphPane.XAxis.Scale.Min);

            label_startDate.Text = date_start.ToString();

        }


        #endregion
        /// <summary>
        /// Builds no controls and no link; only the field initialisers run.
        /// </summary>
        public main_window()
        {
        }


        /// <summary>
        /// Builds the key from the decimal ID, for example 7 gives "ID7", and returns the alias, or
        /// the key itself when no alias is stored. The keys that `AliasReadFile` stores are
        /// upper-cased, which matches this form.
        /// </summary>
        protected string GetAlias(int id)
        {
            string tempid = "ID" + id.ToString();
            if (IDAlias.ContainsKey(tempid))
            {
                return (string)IDAlias[tempid];
            }

            return tempid;

        }

        /// <summary>
        /// Exact, case-sensitive lookup with no upper-casing, so "id7" finds nothing and is
        /// returned unchanged.
        /// </summary>
        protected string GetAliasFromString(string IDStr)
        {
            if (IDAlias.ContainsKey(IDStr))
            {
                return (string)IDAlias[IDStr];
            }
            return IDStr;
        }

        /// <summary>
        /// Reads IDAlias.txt under `%LOCALAPPDATA%` line by line. The key is the text before the
        /// first '=', trimmed and upper-cased, and the alias is the trimmed text between the first
        /// and second '='. Example: "id12 = Tank A" gives "ID12" -&gt; "Tank A", and "ID3=a=b"
        /// gives "ID3" -&gt; "a". The first line for a key wins. A key that only contains "ID"
        /// somewhere, such as "MYID", is still accepted.
        /// </summary>
        protected void AliasReadFile()
        {
            try
            {
                // Read before `Clear`, so a missing or unreadable file leaves the previous aliases
                // untouched and only reports the exception.
                string[] id = System.IO.File.ReadAllLines(Environment.ExpandEnvironmentVariables(@"%LOCALAPPDATA%\Pelrarex") + @"\IDAlias.txt");
                IDAlias.Clear();

                for (int i = 0; i < id.Length; i++)
                {
                    string[] tid = id[i].Split(new char[] { '=' });
                    string str = tid[0].Trim().ToUpperInvariant();
                    // Lines without '=' or whose key lacks "ID" are ignored.
                    if (tid.Length > 1 && !IDAlias.ContainsKey(str) && (str.Contains("ID")))
                    {
                        IDAlias.Add(str, tid[1].Trim());
                    }

                }

            }
            catch (Exception e)
            {
                Program.StandardExceptionMessageLog(e);
                
            }
        }

        private void MyZoomEvent(ZedGraphControl control, ZoomState oldState, ZoomState newState)
        {
        }

        /// <summary>
        /// Appends to the curve labelled "Beta", using count n: x = 5n and y = sin(nπ/15) · 16 ·
        /// 13.5. For n = 5 that gives x = 25 and y ≈ 187.06. The axes are then rescaled and the
        /// control repainted.
        /// </summary>
        private void AddBetaPoint(object sender, EventArgs args)
        {
            IPointListEdit curve = Graph.GraphPane.CurveList["Beta"].Points as IPointListEdit;

            // Just add some bogus data
            if (curve != null)
            {
                double x = curve.Count * 5.0;
                double y = Math.Sin(curve.Count * Math.PI / 15.0) * 16.0 * 13.5;
                curve.Add(x, y);

                Graph.AxisChange();

                Graph.Refresh();
            }
        }

        /// <summary>
        /// Fills the client area, leaving a 10-pixel margin on every side.
        /// </summary>
        private void SetSize()
        {
            Graph.Location = new Point(10, 10);
            Graph.Size = new Size(this.ClientRectangle.Width - 20, this.ClientRectangle.Height - 20);
        }
        /// <summary>
        /// Runs each time ZedGraph builds its right-click menu, adding one item that calls
        /// `AddBetaPoint`.
        /// </summary>
        private void MyContextMenuBuilder(ZedGraphControl control, ContextMenuStrip menuStrip, Point mousePt,
                    ZedGraphControl.ContextMenuObjectState objState)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Name = "add-beta";
            menuItem.Tag = "add-beta";
            menuItem.Text = "Add a new Beta Point";
            menuItem.Click += new EventHandler(this.AddBetaPoint);

            menuStrip.Items.Add(menuItem);
        }

        /// <summary>
        /// Draws 36 sample points with x = 5i and y1 = sin(iπ/15) · 16; for example, i = 5 gives x
        /// = 25 and y1 ≈ 13.86. The scaled list y2 is built but not plotted. The Y axis is fixed at
        /// -30..30. It then registers the tooltip, context-menu and zoom handlers, sizes the
        /// control and rescales.
        /// </summary>
        private void test_graph()
        {
            GraphPane myPane = Graph.GraphPane;

            // Set the titles and axis labels
            myPane.Title.Text = "Demonstration of Dual Y Graph";

            myPane.XAxis.Title.Text = "Time, Days";
            myPane.YAxis.Title.Text = "Parameter A";
            myPane.Y2Axis.Title.Text = "Parameter B";

            // Make up some data points based on the Sine function
            PointPairList list1 = new PointPairList();
            PointPairList list2 = new PointPairList();
            for (int i = 0; i < 36; i++)
            {
                double x = (double)i * 5.0;
                double y1 = Math.Sin((double)i * Math.PI / 15.0) * 16.0;
                double y2 = y1 * 13.5;

                list1.Add(x, y1);
                list2.Add(x, y2);
            }

            // Generate a red curve with diamond symbols
            LineItem myCurve = myPane.AddCurve("ID1",
                  list1, Color.Red, SymbolType.Diamond);
            myCurve.Symbol.Fill = new Fill(Color.White);

            // Show the x axis grid
            myPane.XAxis.MajorGrid.IsVisible = true;

            // Make the Y axis scale red
            myPane.YAxis.Scale.FontSpec.FontColor = Color.Red;
            myPane.YAxis.Title.FontSpec.FontColor = Color.Red;
            // turn off the opposite tics so the Y tics don't show up on the Y2 axis
            myPane.YAxis.MajorTic.IsOpposite = false;
            myPane.YAxis.MinorTic.IsOpposite = false;
            // Don't display the Y zero line
            myPane.YAxis.MajorGrid.IsZeroLine = false;
            // Align the Y axis labels so they are flush to the axis
            myPane.YAxis.Scale.Align = AlignP.Inside;
            myPane.YAxis.Scale.Min = -30;
            myPane.YAxis.Scale.Max = 30;

            myPane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45f);

            TextObj text;

            text = new TextObj(
                "Zoom: left mouse & drag\nPan: middle mouse & drag\nContext Menu: right mouse",
                .05f, .95f, CoordType.ChartFraction, AlignH.Left, AlignV.Bottom);
            text.FontSpec.StringAlignment = StringAlignment.Near;
            myPane.GraphObjList.Add(text);

            Graph.IsShowHScrollBar = true;
            Graph.IsShowVScrollBar = true;
            Graph.IsAutoScrollRange = true;
            Graph.IsShowPointValues = true;

            Graph.PointValueEvent += new ZedGraphControl.PointValueHandler(this.ToolTipPointValueHandler);
            Graph.ContextMenuBuilder += new ZedGraphControl.ContextMenuBuilderEventHandler(this.MyContextMenuBuilder);
            Graph.ZoomEvent += new ZedGraphControl.ZoomEventHandler(this.MyZoomEvent);

            SetSize();
            Graph.AxisChange();
            Graph.Invalidate();
        }



        /// <summary>
        /// Adds up the reading counts of every ID; an empty `Log` gives 0. Any non-byte key would
        /// make the foreach cast throw.
        /// </summary>
        private int GetTotalLogSize()
        {
            int total_size = 0;
            foreach (byte key in Log.Keys)
            {
                total_size += ((List<log_c>)Log[key]).Count;
            }
            return total_size;
        }


        /// <summary>
        /// Rebuilds the grid from scratch. It needs more than two value types in `ValuesInLog`,
        /// which `EnableGraphSelctor` fills. Otherwise it throws `ArgumentException` with message
        /// 12, and the callers catch it.
        /// </summary>
        private void fill_data_table()
        {
            bool ascending_tmb = true;
            TheDataTable.DataSource = null;
            TheDataTable.Rows.Clear();
            TheDataTable.Columns.Clear();

            if (radioButtonAscending.Checked == true)
                ascending_tmb = true;
            else
                ascending_tmb = false;


            string[] sprog = get_language_table();
            if(ValuesInLog.Items.Count >2)
            {
                // The names are copied in combo order, so `table_control` gets the value types in
                // the same order the graph's combo uses.
                string[] str = new string[ValuesInLog.Items.Count];
                ValuesInLog.Items.CopyTo(str, 0);

                tempTable = new table_control(TheDataTable, str, Log,ascending_tmb);
                                
                // Must come after `table_control` has created the columns, because the column list
                // is read from the grid.
                CreateTableCheckedListBox();
                // Clipboard copies from the grid then always include the column headers.
                TheDataTable.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                TheDataTable.AllowUserToAddRows = false;
                TheDataTable.AllowUserToDeleteRows = false;
                TheDataTable.AllowUserToOrderColumns = false;
            }
            else
            {
                throw new ArgumentException(sprog[12]);
            }
        }

        #region BackgroundWorker
        /// <summary>
        /// Does not talk to the device. It waits up to ten 50 ms steps, about half a second, and
        /// passes the link back as the result. The completion handler then checks whether a version
        /// has arrived. Leaving early on cancellation does not set `e.Cancel`, so the handler
        /// decides from `com_open` and `Version`.
        /// </summary>
        static void tjek_version_update(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker bw = sender as BackgroundWorker;

            // Assign the result of the computation
            // to the Result property of the DoWorkEventArgs
            // object. This is will be available to the 
            // RunWorkerCompleted eventhandler.
            e.Result = e.Argument;


            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(50);
                if (bw.CancellationPending)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Has three cases. If the port is closed, both handlers are removed, and the handler shows
        /// either the version or a "check connection" message. If the port is open but no version
        /// has arrived, the poll is started again, which repeats about every half second. Once a
        /// version arrives, the handlers are removed, the version is shown and the value types are
        /// loaded. Any exception is only written to the debug output.
        /// </summary>
        private void tjek_version_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                ul_ir_protokol usb_link_mgr = e.Result as ul_ir_protokol;
                string[] sprog = get_language_table();

                if ( e.Cancelled || !(usb_link_mgr.com_open))
                {
                    tjek_for_update.DoWork -= new DoWorkEventHandler(tjek_version_update);
                    tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(tjek_version_RunWorkerCompleted);
                    
                    if (usb_link_mgr.Version.Equals(""))
                    {
                        // Set by `TransfereLog_Click` before its dialog opens. It skips this
                        // message once and is then reset.
                        if (logTranferWrongSms==false)
                        {
                            handy_con.Text = sprog[13];
                            Set_StatusBar_Text(4, "", Color.Red);
                        }
                        logTranferWrongSms = false;
                    }
                    else
                    {
                        handy_con.Text = sprog[11] + ": " + usb_link_mgr.Version;
                        EnableGraphSelctor(usb_link_mgr.Version);
                        EnableEntireButton(usb_link_mgr.Version);                      
                    }
                }
                else
                if (usb_link_mgr.Version.Equals(""))
                {
                    // Restarting from inside the completion handler works because the worker is no
                    // longer busy by now. The same handlers stay subscribed.
                    tjek_for_update.RunWorkerAsync(e.Result);
                }
                else
                {
                    tjek_for_update.DoWork -= new DoWorkEventHandler(tjek_version_update);
                    tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(tjek_version_RunWorkerCompleted);

                    handy_con.Text    = sprog[11] + ": " + usb_link_mgr.Version;
                    
                    EnableGraphSelctor(usb_link_mgr.Version);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Debug.WriteLine("tjek_version_RunWorkerCompleted()1. " + ex.ToString());
                }
                catch { }
            }
        }
        #endregion

 
        /// <summary>
        /// To check with the current comport number and program comport number
        /// </summary>
        private void UsbPortNumberErrorProblem()
        {
            // The port named in the message comes from `UsbPortHandling`. After the first showing,
            // later calls do nothing until the settings are accepted.
            if (connOrDisconnError==false)
            {
                connOrDisconnError = true;
                MessageBox.Show("Error ::- Your selected port number doesn't match with " +
                    " connected usb portnumber ..It creates problem to read data " +
                    " from Handy Polaris device \n Please go to setting and change port nummer " +
                    " with  " + UsbPortHandling.GetUsbConnectedPortNummerFraComputer() + " or Auto and update " +
                   "\n Restart program ");
            }
        }

        #region BackgroundWorker_loadbar
        /// <summary>
        /// Same half-second wait as the version poll, but it also stops when the port closes and
        /// sets `e.Cancel`, so the completion handler sees `Cancelled` as true.
        /// </summary>
        static void loadbar_update(object sender, DoWorkEventArgs e)
        {
            ul_ir_protokol usb_link_mgr = e.Argument as ul_ir_protokol;

            // Get the BackgroundWorker that raised this event.
            BackgroundWorker bw = sender as BackgroundWorker;

            e.Result = e.Argument;

            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep( 50 );

                if (bw.CancellationPending || !(usb_link_mgr.com_open))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs once per half-second tick. While the transfer is still going it moves the progress
        /// bar and starts the next tick. Otherwise it restores the button and the bar, parses the
        /// collected frames into `Log`, redraws the graph and the table, and removes its own
        /// handlers.
        /// </summary>
        private void loadbar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ul_ir_protokol usb_link_mgr = null;

            try
            {
                 // Reading `Result` of a cancelled run throws, and the catch leaves `usb_link_mgr`
                 // null. The test below still works because `e.Cancelled` is checked first and
                 // short-circuits before any member of the null reference is used.
                 usb_link_mgr = e.Result as ul_ir_protokol;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("loadbar_RunWorkerCompleted: " + ex.Message.ToString() + "\n");
            }

            // Continues only while frames are still missing. For example, with `max_frames` 200
            // and `current_frame_nr` 50 the bar shows 50 of 200, which is 25%, and another tick
            // starts.
            if (!(e.Cancelled || !(usb_link_mgr.com_open)) && (usb_link_mgr.current_frame_nr < usb_link_mgr.max_frames))
            {
                log_rx_bar.Maximum = usb_link_mgr.max_frames;
                log_rx_bar.Value = usb_link_mgr.current_frame_nr;
                try
                {
                    // The loadbar handlers are still subscribed, so this runs the next tick on the
                    // same worker.
                    tjek_for_update.RunWorkerAsync(e.Result);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("loadbar_RunWorkerCompleted6: " + ex.Message.ToString() );
                }
            }
            else
            {
                try
                {
                    string[] sprog = get_language_table();
                    bt_Receive_log.Text = sprog[6];
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("loadbar_RunWorkerCompleted2: " + ex.Message.ToString() + "\n");
                }

                log_rx_bar.Visible = false;
                log_rx_bar.Value = 0;
                log_rx_bar.Enabled = false;

                buttonClearLog.Enabled = true;

                // Parses only when frames were collected and the user did not abort. After an
                // abort the flag is just reset for the next transfer.
                if (usb_link_mgm.all_frames != null && usb_link_mgm.log_transfer_aborted_flag==false)
                {
                    tgp_log_reader tgpLogObj = null;
                    try
                    {
                        // The reader receives the link, holding the frames, and the current `Log`.
                        // If it throws, `tgpLogObj` stays null, which leads to the empty-log
                        // message below.
                        tgpLogObj = new tgp_log_reader(usb_link_mgm, Log);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("loadbar_RunWorkerCompleted3: " + ex.Message.ToString() + "\n");
                    }
                    // The frames are dropped once the reader has run, whether or not parsing
                    // succeeded.
                    usb_link_mgm.all_frames = null;

                    try
                    {
                        if (tgpLogObj == null || tgpLogObj.Log.Count == 0)
                        {
                            Set_StatusBar_Text(9, "", Color.Green);
                        }
                        else
                        {
                            Log = tgpLogObj.Log;

                            if (Debugging)
                            {
                                // A separate array is allocated and filled, so the dump menu
                                // writes this copy.
                                polaris_flash_memmory = new byte[tgpLogObj.flash_memmory.Length];
                                tgpLogObj.flash_memmory.CopyTo(polaris_flash_memmory, 0);
                            }

                            // Order: `StartGraph` draws the curves and fills the ID lists, then
                            // the grid is filled. `sort_id_list` fills it again, refreshes the
                            // per-ID list and shows the sort choice.
                            StartGraph();
                            TheDataTable.Rows.Clear();
                            fill_data_table();
                            sort_id_list();
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("loadbar_RunWorkerCompleted4: " + ex.Message.ToString() + "\n");
                        try
                        {
                            string[] sprog = get_language_table();
                            bt_Receive_log.Text = sprog[6];
                        }
                        catch(Exception exe)
                        {
                            Debug.WriteLine("loadbar_RunWorkerCompleted5: " + exe.Message.ToString());
                        }
                    }
                }
                else
                {
                    usb_link_mgm.log_transfer_aborted_flag = false;
                }

                // Detached so that the next version poll does not also run the progress handlers.
                tjek_for_update.DoWork -= new DoWorkEventHandler(loadbar_update);
                tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(loadbar_RunWorkerCompleted);
            }
        }
        #endregion


        /// <summary>
        /// Reacts to USB arrival and removal broadcasts. The device type is the second 32-bit field
        /// of the broadcast header, read at byte offset 4, and only type 3 is handled. Whether the
        /// event was an arrival or a removal, `test_device` decides between the connected and the
        /// disconnected state.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg==WM_DEVICECHANGE)
            {
                switch ((int)m.WParam)
                {               
                    case DBT_DEVICEARRIVAL:
                    case DBT_DEVICEREMOVECOMPLETE:
                        int devType = Marshal.ReadInt32(m.LParam, 4);
                        // With no link object (its construction failed at the start) there is
                        // nothing to test.
                        if (devType == 3 && usb_link_mgm != null)
                        {
                            if (usb_link_mgm.test_device())
                            {
                                // Remove-then-add keeps one subscription. While a version check or
                                // a transfer still uses the worker, no question is sent and no
                                // handler is added; the RunWorkerAsync below then fails and is
                                // caught.
                                if (!tjek_for_update.IsBusy)
                                {
                                    usb_link_mgm.get_handy_version();
                                    tjek_for_update.DoWork -= new DoWorkEventHandler(tjek_version_update);
                                    tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(tjek_version_RunWorkerCompleted);
                                    tjek_for_update.DoWork += new DoWorkEventHandler(tjek_version_update);
                                    tjek_for_update.RunWorkerCompleted += new RunWorkerCompletedEventHandler(tjek_version_RunWorkerCompleted);
                                }

                                string[] sprog;
                                try
                                {
                                    tjek_for_update.RunWorkerAsync(usb_link_mgm);
                                }
                                catch (Exception ex)
                               {
                                    Debug.WriteLine("WndProc1: " + ex.Message.ToString() + "\n");
                               }
                                sprog = get_language_table();

                                handy_con.Text = sprog[8];
                                Set_StatusBar_Text(3, "", Color.Green);
                                bt_Receive_log.Enabled = true;
                            }
                            else
                            {
                                // Disconnected: the version is cleared, the poll is cancelled,
                                // pending device questions are stopped and receiving is disabled.
                                Set_StatusBar_Text(4, "", Color.Red);
                                handy_con.Text = " ";
                                usb_link_mgm.Version = "";
                                tjek_for_update.CancelAsync();
                                usb_link_mgm.stop_running_questions();

                                bt_Receive_log.Enabled = false;
                            }
                        }
                        break;
                    case DBT_DEVNODES_CHANGED:
                        // Passed on with no action of its own.
                        break;

                }


            }

            // Every message, handled or not, still goes to the base form for normal processing.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Saves the window geometry and state for the next start, then stops the device questions
        /// and the worker. A null link or other failure there is only logged, so closing goes on.
        /// </summary>
        private void main_window_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.WindowSize = this.Size;
            Properties.Settings.Default.WindowLocation = this.Location;
            Properties.Settings.Default.WindowStat = this.WindowState ;
            Properties.Settings.Default.Save();
            try
            {
                usb_link_mgm.stop_running_questions();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("main_window_FormClosing: " + ex.Message.ToString() + "\n");
            }
            try
            {
              tjek_for_update.CancelAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("main_window_FormClosing2: " + ex.Message.ToString() + "\n");
            }
        }

        /// <summary>
        /// Shows the message at `index` with `moreText` appended. An index past the end of the
        /// current table throws, and the catch keeps the old text, but the colour still changes.
        /// For example, index 17 exists only in the 19-entry en-GB table; the other languages hold
        /// 17 entries.
        /// </summary>
        private void Set_StatusBar_Text(int index, string moreText, Color Farve)
        {
            string[] sprog = get_language_table(); 
            try
            {
                StatusBar.Text = sprog[index] + moreText;
            }
            catch (Exception ex)
            {
               Debug.WriteLine("Set_StatusBar_Text1: " + ex.Message.ToString() + "\n");
            }
            StatusBar.ForeColor = Farve;
        }

        #region international messages
        /// <summary>
        /// Both refreshes read the language from the saved settings rather than from `lang`.
        /// </summary>
        internal void ChangeLanguage(System.Globalization.CultureInfo lang)
        {
            ChangeInterfaceSporg();
            ChangeMessageSporg();
        }

        /// <summary>
        /// Walks the child controls depth-first and sets each child's text from its
        /// "&lt;Name&gt;.Text" resource for `lang` when one exists. The control passed in keeps its
        /// own text.
        /// </summary>
        static void ApplyResourceToControl(ComponentResourceManager resources, Control control,
                   System.Globalization.CultureInfo lang)
        {
            // Apply string to text property
            foreach (Control ctl in control.Controls)
            {
                ApplyResourceToControl(resources, ctl, lang);
                string txt = resources.GetString(ctl.Name + ".Text", lang);
                if (txt != null) ctl.Text = txt;
            }
        }
        /// <summary>
        /// Covers the top-level items and one level of their drop-downs. Every top-level item must
        /// be a `ToolStripMenuItem`, or the cast throws.
        /// </summary>
        static void ApplyResourceToControl(ComponentResourceManager resources, MenuStrip control,
                   System.Globalization.CultureInfo lang)
        {
            foreach (ToolStripItem menu in control.Items)
            {
                string txt = resources.GetString(menu.Name + ".Text", lang);
                if (txt != null) menu.Text = txt;
                foreach (ToolStripItem sub_menu in ((ToolStripMenuItem)menu).DropDownItems)
                {
                    string sub_txt = resources.GetString(sub_menu.Name + ".Text", lang);
                    if (sub_txt != null) sub_menu.Text = sub_txt;
                }
            }
        }
        #endregion

       
        /// <summary>
        /// Clear is disabled while a transfer may run. With no version known, polling stops and the
        /// older dialog-based transfer runs instead. With a version known, the button toggles: when
        /// its caption equals message 5 the running transfer is aborted; otherwise a transfer is
        /// requested and the progress ticks start.
        /// </summary>
        private void transfer_log(object sender, EventArgs e)
        {
            buttonClearLog.Enabled = false;
            if (usb_link_mgm.Version.Equals(""))
            {
            tjek_for_update.CancelAsync();
            usb_link_mgm.stop_running_questions();
            TransfereLog_Click();                        
            }
            else
            {
                string[] sprog = get_language_table();
                // The button caption is the state: message 5 is shown only while a transfer runs.
                if (bt_Receive_log.Text.Equals(sprog[5]))
                {
                    try
                    {
                        bt_Receive_log.Text = sprog[6];
                    }
                    catch { }

                    log_rx_bar.Visible = false;
                    log_rx_bar.Value = 0;
                    log_rx_bar.Enabled = false;

                    buttonClearLog.Enabled = true;
                    // The flag that `loadbar_RunWorkerCompleted` checks is set through this call,
                    // so it skips parsing.
                    usb_link_mgm.abort_log();
                    
                }
                else
                {
                    usb_link_mgm.log_transfer_aborted_flag = false;

                    log_rx_bar.Enabled = true;
                    log_rx_bar.Visible = true;

                    // Checked asks the device for its entire log, unchecked for the shorter log.
                    if (cb_entire_log.Checked)
                    {
                        usb_link_mgm.get_log(true);
                    }
                    else
                    {
                        usb_link_mgm.get_log(false);
                    }


                    try
                    {
                    // Each handler is removed and re-added so it is subscribed once. A version
                    // poll still running makes `RunWorkerAsync` throw, and that is only logged.
                    tjek_for_update.DoWork -= new DoWorkEventHandler(loadbar_update);
                    tjek_for_update.DoWork += new DoWorkEventHandler(loadbar_update);
                    tjek_for_update.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(loadbar_RunWorkerCompleted);
                    tjek_for_update.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loadbar_RunWorkerCompleted);

                    tjek_for_update.RunWorkerAsync(usb_link_mgm);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("transfer_log.1 " + ex.Message.ToString() + "\n");
                    }

                    try 
                    { 
                        bt_Receive_log.Text = sprog[5]; 
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Shows the entire-log box for TGP versions from 4.13 and Maxi versions from 4.01. The
        /// number is the four characters starting two past the first capital 'V'. For example, if
        /// 'V' is followed by one character and then "4.15", that parses to 4.15 and passes the TGP
        /// threshold.
        /// </summary>
        private void EnableEntireButton(string version)
        {
            //detect tgp hadny polaris 2 ,version
            if (version.Contains("TGP"))
            {
                string version_only = version.Substring(version.IndexOf('V') + 2, 4);
                float float_version = float.Parse(version_only);
                if (float_version >= 4.13)
                {
                    cb_entire_log.Visible = true;
                    cb_entire_log.Enabled = true;
                }

            }
            //detect Maxi .version
            if (version.Contains("Maxi"))
            {
                string version_only = version.Substring(version.IndexOf('V') + 2, 4);
                float float_version = float.Parse(version_only);
                if (float_version >= 4.01)
                {
                    cb_entire_log.Visible = true;
                    cb_entire_log.Enabled = true;
                }

            }
        }

        /// <summary>
        /// Runs the modal transfer dialog, decodes the returned flash image with the older reader,
        /// and merges each ID's readings into `Log`. Duplicates are skipped. It then loads the
        /// value types, rebuilds the table and graph, and reports the result on the status line.
        /// </summary>
        private void TransfereLog_Click()
        {
            old_USB_link.Polaris_Flash_Reader Flash_Reader = null;

            Set_StatusBar_Text(0, " ", Color.Green);

            old_USB_link.TransfereDialog trans_dia = new old_USB_link.TransfereDialog(Debugging);

            if (trans_dia != null && trans_dia.ErrorMsg == "")
            {
                // Set before the dialog opens. This makes the next version-check completion skip
                // its "check connection" message once, and that completion resets it.
                logTranferWrongSms = true;

                trans_dia.ShowDialog();

                // Proceeds when an image came back and the dialog reported either no error or its
                // own message 5. That message is later shown in black, not red.
                if (trans_dia.FlashMemmory != null &&
                    (trans_dia.ErrorMsg == "" || trans_dia.ErrorMsg == trans_dia.msg[5]))
                {
                    // Decoding starts at the header offset the dialog reports.
                    Flash_Reader = new old_USB_link.Polaris_Flash_Reader(trans_dia.FlashMemmory, trans_dia.HeaderOffSet);

                    Flash_Reader.MakeLogUnderstanderble();


                    // The ID table's second dimension counts the IDs, and row 0 holds each ID.
                    for (int i = 0; i < Flash_Reader.ID.GetLength(1); i++)
                    {
                        List<log_c> log = new List<log_c>();

                        bool already_in_log = false;
                        try
                        {
                            // When the ID is already logged, its list is taken out so new readings
                            // merge into it. It is added back under the same key below.
                            if (Log.ContainsKey((byte)Flash_Reader.ID[0, i]))
                            {
                                already_in_log = true;
                                log = (List<log_c>)Log[(byte)Flash_Reader.ID[0, i]];
                                Log.Remove((byte)Flash_Reader.ID[0, i]);
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("TransfereLog_Click3: " + ex.Message.ToString());
                        }

                        for (int j = 0; j < Flash_Reader.PolarisData[i].Length; j++)
                        {

                            log_c reading = new log_c();

                            reading.LogTime = Flash_Reader.PolarisData[i][j].Time;

                            reading.logged_val[0] = Flash_Reader.PolarisData[i][j].PrcSat;
                            reading.logged_val[1] = Flash_Reader.PolarisData[i][j].Temp;
                            reading.logged_val[2] = Flash_Reader.PolarisData[i][j].MgL;

                            // Each flag is true when its bit is clear. For example, status 0x11
                            // gives `breaked` false, `errors` false, `warnings` true and
                            // `is_interval_log` true.
                            reading.status.breaked = (((Flash_Reader.PolarisData[i][j].Status & 0x10) != 0x10) ? true : false);
                            reading.status.errors = (((Flash_Reader.PolarisData[i][j].Status & 0x01) != 0x01) ? true : false);
                            reading.status.warnings = (((Flash_Reader.PolarisData[i][j].Status & 0x02) != 0x02) ? true : false);
                            reading.status.is_interval_log = (((Flash_Reader.PolarisData[i][j].Status & 0x08) != 0x08) ? true : false);

                            bool addToLog = true;
                            if (already_in_log)
                            {
                                for (int k = 0; k < log.Count; k++)
                                {

                                    // A reading is a duplicate when its time of day, to the
                                    // second, and its whole value array equal those of an existing
                                    // reading. The date is not compared. Each new reading is
                                    // scanned against the entire list.
                                    if ((reading.LogTime.TimeOfDay.TotalSeconds == log[k].LogTime.TimeOfDay.TotalSeconds) &&
                                        (Enumerable.SequenceEqual(log[k].logged_val, reading.logged_val)))
                                    {
                                        addToLog = false;
                                        // Setting k to the count ends the scan at the first match.
                                        k = log.Count;
                                    }
                                }
                            }

                            if (addToLog)
                            {
                                log.Add(reading);
                            }

                        }

                        try
                        {
                            // If this add throws, the method returns at once and every step below
                            // is skipped.
                            Log.Add((byte)Flash_Reader.ID[0, i], log);
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("TransfereLog_Click4: " + ex.Message.ToString());
                            return;
                        }

                    }

                    // A single space selects the older reader's value types, which
                    // `fill_data_table` needs.
                    EnableGraphSelctor(" ");

                    TheDataTable.Rows.Clear();

                    try
                    {
                        fill_data_table();
                        sort_id_list();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("TransfereLog_Click()1. " + ex.ToString());
                    }
                    try
                    {
                        StartGraph();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("TransfereLog_Click()2. " + ex.ToString());
                    }

                    Set_StatusBar_Text(1, "", Color.Green);
                }
                else
                {
                    // Message 5 from the dialog is shown in black; any other error is shown in
                    // red.
                    if (trans_dia.ErrorMsg == trans_dia.msg[5])
                        Set_StatusBar_Text(2, trans_dia.ErrorMsg, Color.Black);
                    else
                        Set_StatusBar_Text(2, trans_dia.ErrorMsg, Color.Red);
                }
            }
            else
            {
                // The dialog reported an error while it was being set up, so it was never shown.
                Set_StatusBar_Text(2, trans_dia.ErrorMsg, Color.Red);
            }

            trans_dia.Dispose();
            trans_dia = null;
            buttonClearLog.Enabled = true;
        }
        /// <summary>
        /// Passes a two-string array to the extended message box, shows it modally and then
        /// disposes it.
        /// </summary>
        private void MessagesBoxExp()
        {
            string[] MessageBoxTexts = new string[]{"Errors -" ,"Check Connection in between Usb and & Handy Device \n Press start  "};
            MessagesBoxUSB TestMessageBoxUSB = new MessagesBoxUSB(MessageBoxTexts);
            TestMessageBoxUSB.ShowDialog();
            TestMessageBoxUSB.Dispose();
        }      

        /// <summary>
        /// Only opens the dialog; the text file is written in `export_data_txt_FileOk` when the
        /// user confirms.
        /// </summary>
        private void exportTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            export_txt_data.ShowDialog();
        }

        /// <summary>
        /// Parsing happens in `Load_data_FileOk` once a file is confirmed.
        /// </summary>
        private void loadDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Load_data.ShowDialog();
        }

        private void legendColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GraphTestLegenColor();
        }

        //showing settings dialog if ok, then try to update graph to current setting parameters
        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is disposed before the result is tested; the result value was already
            // captured.
            Setup set = new Setup();

            DialogResult res = set.ShowDialog();

            set.Dispose();
            if (res == DialogResult.OK)
            {
                // Accepting the settings rearms the port-mismatch message and applies the saved
                // language to the thread and to all captions.
                this.connOrDisconnError = false;
                // Layout is suspended while lists, curves and the grid are rebuilt, so each step
                // does not trigger a relayout.
                this.SuspendLayout();

                Thread.CurrentThread.CurrentUICulture = Properties.Settings.Default.Languag;
                ChangeLanguage(Properties.Settings.Default.Languag);
                // Aliases are reloaded before the lists and curves are rebuilt, so a changed alias
                // file shows up in the new labels.
                AliasReadFile();
                if (Log != null)
                {
                    IDViewList.Items.Clear();
                    update_ids();
                    update_idsForTree();
                    Graph.GraphPane.CurveList.Clear();
                    StartGraph();

                    try
                    {
                        // Adds the older reader's value types where missing, since
                        // `fill_data_table` throws when there are too few.
                        EnableGraphSelctor(" ");
                        TheDataTable.Columns.Clear();
                        TheDataTable.Refresh();
                        fill_data_table();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("settingToolStripMenuItem_Click: " + ex.Message.ToString() + "\n");
                    }
                }
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }


        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About about = new About();

            about.ShowDialog();
            about.Dispose();
        }

        /// <summary>
        /// Empties `Log` in place, removes curves and every graph text object, including the help
        /// box added at start-up, and empties the grid, value-type combo and all three check lists.
        /// Afterwards `fill_data_table` throws until `EnableGraphSelctor` refills the combo.
        /// </summary>
        private void Clear_Log(ZedGraphControl Gr)
        {             
            Log.Clear();
            Graph.GraphPane.CurveList.Clear();
            Graph.GraphPane.GraphObjList.Clear();
            IDViewList.Items.Clear();
            TheDataTable.Columns.Clear();
            ClearDatatable(); 
            Graph.Refresh();
            TableCheckedListBox.Items.Clear();
            CheckedListBoxMainIDs.Items.Clear();
            
        }

        /// <summary>
        /// Also empties `ValuesInLog`, so the value types must be loaded again before the next
        /// table fill.
        /// </summary>
        private void ClearDatatable()
        {
            ValuesInLog.Items.Clear();
            TheDataTable.DataSource = null;
            TheDataTable.Rows.Clear();
            TheDataTable.Rows.Clear();
            TheDataTable.Columns.Clear();
            TheDataTable.Refresh();
        }

        /// <summary>
        /// Builds separated text from the visible grid columns. The separator comes from the
        /// settings, with "[TAB]" meaning a tab. Header line breaks become spaces, for example
        /// "ID7\nTemp" becomes "ID7 Temp". An empty cell contributes nothing between separators.
        /// </summary>
        private string GetLogDataAsCSV()
        {
            string s = "";

            string h;

            string ch = USB_link.Properties.Settings.Default.CSVExportChar;

            if (ch == "[TAB]") ch = "\t";


            for (int i = 0; i < TheDataTable.ColumnCount; i++)
            {
                if (TheDataTable.Columns[i].Visible)
                {
                    h = TheDataTable.Columns[i].HeaderText;
                    h = h.Replace("\n", " ");
                    s = s + h;
                    // A separator is added after each visible column except the grid's final
                    // column, whether or not the columns after it are visible.
                    if (i < TheDataTable.Columns.Count - 1)
                    {
                        s = s + ch;
                    }
                }
            }
            s = s + Environment.NewLine;
            for (int i = 0; i < TheDataTable.RowCount; i++)
            {
                for (int j = 0; j < TheDataTable.ColumnCount; j++)
                {
                    if (TheDataTable.Columns[j].Visible)
                    {
                        if (TheDataTable.Rows[i].Cells[j].Value == null) s = s + ""; else s = s + TheDataTable.Rows[i].Cells[j].Value.ToString();
                        if (j < TheDataTable.Columns.Count - 1) s = s + ch;
                    }
                }
                s = s + Environment.NewLine;
            }

            return s;
        }


        /// <summary>
        /// Returns the header text before the first line break. For example, "ID7\nTemp" gives
        /// "ID7", "\nX" gives "", and a header with no break gives "NOT FOUND".
        /// </summary>
        private string extract_id_string(string header)
        {
            string s;
            int i = header.IndexOf('\n');

            if (i >= 0)
                s = header.Substring(0, i);
            else
                s = "NOT FOUND";

            return s;
        }

        /// <summary>
        /// Writes one ID's block. The first line is "ID:", followed by one line per grid row that
        /// has any value. Each value is followed by its column's unit suffix. Example: visible
        /// columns "ID7\nLog Date" and "ID7\nTemp" with row values "12:00" and "21.5" give "12:00,
        /// 21.5 Temp". A blank line ends the block.
        /// </summary>
        private string GetLogDataAsTextToExportColGroup(int from_col, int to_col)
        {
            string s = "";

            string h;
            string ID = "";

            List<string> suffix = new List<string>();

            for (int j = from_col; j <= to_col; j++)
            {
                if (TheDataTable.Columns[j].Visible)
                {
                    if (ID == "")
                    {
                       ID = extract_id_string(TheDataTable.Columns[j].HeaderText);
                    }

                    h = TheDataTable.Columns[j].HeaderText;

                    // The suffix is the header minus its ID line. "Log Date" gets no suffix; every
                    // other header gets a leading space.
                    h = h.Replace(ID + "\n", "");
                    h = h.Trim();
                    if (h == "Log Date")
                        h = "";
                    else
                        h = " " + h;
                    suffix.Add(h);
                }
            }

            s = ID + ":" + Environment.NewLine;          
            int l;
  

            //fill the rows
            for (int i = 0; i < TheDataTable.Rows.Count; i++)
            {
                bool row_not_empty = false;

                l = 0;
                for (int j = from_col; j <= to_col; j++)
                {
                    if (TheDataTable.Columns[j].Visible)
                    {
                        if (TheDataTable.Rows[i].Cells[j].Value != null)
                        {
                            if (l > 0) s = s + ", " + TheDataTable.Rows[i].Cells[j].Value.ToString().Trim() + suffix[l]; else s = s + TheDataTable.Rows[i].Cells[j].Value.ToString().Trim() + suffix[l];
                            row_not_empty = true;
                        }
                        // `l` counts visible columns, including empty cells, so `suffix[l]` stays
                        // aligned with the column.
                        l++;
                    }
                }

                // Rows where every visible cell in the group is empty are left out.
                if (row_not_empty)
                    s = s + Environment.NewLine;
                
            }
            s = s + Environment.NewLine;

            return s;
        }

        /// <summary>
        /// Splits the visible columns into runs of adjacent columns that share an ID line and
        /// exports each run as a block. Example: visible columns ID1, ID1, ID2 give the blocks
        /// [0..1] and [2..2]. Two runs of the same ID that are not adjacent give two blocks. No
        /// visible columns gives an empty string.
        /// </summary>
        private string GetLogDataAsTextToExport()
        {
            string s = "";
            

            string column_ID;
            string ID = "";
            int transfer_start = 0;
            int transfer_stop = 0;

            //colomon headers
            for (int i = 0; i < TheDataTable.ColumnCount; i++)
            {
                if (TheDataTable.Columns[i].Visible)
                {
                    if (ID == "")
                    {
                        ID = extract_id_string(TheDataTable.Columns[i].HeaderText);
                        transfer_start = i;
                        transfer_stop = i;
                    }
                    else
                    {
                        column_ID = extract_id_string(TheDataTable.Columns[i].HeaderText);

                        if (column_ID == ID)
                        {             
                            transfer_stop = i; 
                        }
                        else
                        {
                            //transfer Table data to string porporties
                            s += GetLogDataAsTextToExportColGroup(transfer_start, transfer_stop);
                            //change to next 
                            ID = column_ID;
                            transfer_start = i;
                            transfer_stop = i;                            
                        }
                    }
                }

            }


            // The last run has no following ID change to trigger it, so it is written here.
            if (ID != "")
            {
                s += GetLogDataAsTextToExportColGroup(transfer_start, transfer_stop);
            }

            return s;
        }

        private void copyDataToClipboard()
        {
            TheDataTable.Refresh();
            // Passing true asks Windows to keep the text on the clipboard after the program exits.
            Clipboard.SetDataObject(GetLogDataAsCSV(), true);
        }

        private void copyDataToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copyDataToClipboard();
        }

        /// <summary>
        /// Forces a .csv extension by replacing the text from the last '.', for example "log.txt"
        /// becomes "log.csv". The text is encoded as ASCII, so characters outside ASCII become '?'.
        /// Opening the file first creates it if missing and reports an IOException with message 15.
        /// `WriteAllBytes` then overwrites any old content.
        /// </summary>
        private void export_data_CSV_FileOk(object sender, CancelEventArgs e)
        {
            string[] sprog = get_language_table();
            FileStream filestream_ref;

            //filename validator
            int file_split_point = export_csv_data.FileName.LastIndexOf('.');
            string File_Extension = export_csv_data.FileName.Substring(file_split_point);
            export_csv_data.FileName = export_csv_data.FileName.Replace(File_Extension, ".csv");

            string Data_To_Export = GetLogDataAsCSV();
            byte[] data = System.Text.Encoding.ASCII.GetBytes(Data_To_Export);

            try
            {
                filestream_ref = File.Open(export_csv_data.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                filestream_ref.Close();
            }
            catch (IOException ex)
            {
                Set_StatusBar_Text(4, ex.Message + sprog[15], Color.Red);
                return;
            }

            try
            {
                File.WriteAllBytes(export_csv_data.FileName, data);
                filestream_ref.Close();
            }
            catch (IOException ex)
            {
                Set_StatusBar_Text(4, ex.Message + sprog[16], Color.Red);
            }
        }
        
        /// <summary>
        /// Writes every ID as a block: "Log: &lt;alias&gt;", a tab-separated header of "Time" and
        /// each value-type name, then one line per reading. A reading line has its time and as many
        /// values as the combo has names, plus the status in debug mode. `AppendText` adds to
        /// whatever the file already holds.
        /// </summary>
        private void export_data_FileOk_old(object sender, CancelEventArgs e)
        {
            //filename validator
            int file_split_point = export_csv_data.FileName.LastIndexOf('.');
            string File_Extension = export_csv_data.FileName.Substring(file_split_point);
            export_csv_data.FileName = export_csv_data.FileName.Replace(File_Extension,".txt");

            FileStream export_csv_file = File.Open(export_csv_data.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            export_csv_file.Close();


            foreach (byte key in Log.Keys)
            {
                List<log_c> log = (List<log_c>)Log[key];
                try
                {
                    System.IO.StreamWriter export_csv = File.AppendText(export_csv_data.FileName);

                    string Alias = GetAlias(key);
                    export_csv.Write("Log: " + Alias + "\r\n");

                    string header_txt = "Time\t";
                    int l = 0;
                    foreach (string h in ValuesInLog.Items)
                    {
                        header_txt = header_txt + h + "\t";
                        l++;
                    }
                    header_txt += "\r\n";
                    export_csv.Write(header_txt);
                    foreach (log_c lg in log)
                    {
                        export_csv.Write(lg.LogTime.ToString() + "\t");
                        for (int i = 0; i < l; i++)
                        {
                            export_csv.Write(lg.logged_val[i].ToString() + "\t");
                        }
                        if(Debugging)  export_csv.Write("\t" + lg.status.ToString()+ "\t");
                        export_csv.Write("\r\n");
                    }
                    export_csv.Close();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("export_data_FileOk_old: " + ex.Message.ToString() + "\n");
                }
            }
        }

        /// <summary>
        /// Parses the layout the older text export writes. A line containing "Log ID: " starts a
        /// block; the line after it is skipped as a header. Tab-separated readings follow until the
        /// next "Log ID: " line, an empty line, or the end of the file. Readings for an ID already
        /// in `Log` are appended with no duplicate check.
        /// </summary>
        private void Load_data_FileOk(object sender, CancelEventArgs e)
        {
            EnableGraphSelctor("Handy TGP");

            MessageBox.Show("Load_data_FileOk() er ikke implementeret med den nye struktur");

            string load_string = null;

            try
            {
                using (StreamReader load_csv_str = new System.IO.StreamReader(Load_data.FileName))
                    load_string = load_csv_str.ReadToEnd();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Load_data_FileOk: " + ex.Message.ToString() + "\n");
                return;
            }
            string[] Lines = load_string.Split(new char[] { '\n' });

            int current_line = 0;

            if (Log == null)
            {
                Log = new Hashtable();
            }

            while (current_line < Lines.Length)
            {
                List<log_c> log = new List<log_c>();

                if (Lines[current_line].Contains("Log ID: "))
                {
                    // Takes the text after the seventh character, for example "Log ID: 12" gives "
                    // 12". `decimal.Parse` accepts the leading space, and the result is cast to a
                    // byte key.
                    string str = Lines[current_line].Substring(7);

                    byte ID = (byte)decimal.Parse(str);

                    // Skips the ID line and the header line beneath it.
                    current_line += 2;

                    do
                    {
                        string Line;
                        string[] allstrings;
                        
                        Line = Lines[current_line];

                        allstrings = Line.Split('\t');
                        log_c reading = new log_c();
                        reading.LogTime = new DateTime();
                        // When the date does not parse, `TryParse` leaves the default `DateTime`.
                        if (DateTime.TryParse(allstrings[0], out reading.LogTime))
                        {
                            //do nothing
                        }

                        // The last field is skipped because each line ends with a tab. For
                        // example, "t\t1.5\t20\t\t3\t" gives values 1.5 and 20, and the empty
                        // field marks the next field, 3, as the status.
                        for (int i = 1; i < allstrings.Length-1; i++)
                        {
                            if (allstrings[i].Equals(""))
                            {
                                i++;
                                reading.status.set_status(Int32.Parse(allstrings[i]));
                            }
                            else
                            {
                                reading.logged_val[i - 1] = (float)decimal.Parse(allstrings[i]);
                            }
                        }
                        log.Add(reading);
                        current_line++;
                    } while ( (current_line < Lines.Length) && !( Lines[current_line].Contains("Log ID: ") ||  Lines[current_line].Equals("")) );

                    if (Log.ContainsKey(ID))
                    {
                        ((List<log_c>)Log[ID]).AddRange(log);
                    }
                    else
                    {
                        Log.Add(ID, log);
                    }

                    // The last reading may also be the file's last line.
                    if (current_line == Lines.Length || Lines[current_line].Equals(""))
                    {
                        break;
                    }
                }
                else
                    current_line++;
            }
            try
            {
                StartGraph();
                fill_data_table();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Load_data_FileOk2: " + ex.Message.ToString() + "\n");
            }
        }

        /// <summary>
        /// Resets the shared pane for a fresh drawing: it removes all curves, titles both axes,
        /// sets 10-point fonts and a date-typed X axis, and enables pan and zoom, which the form
        /// designer left off.
        /// </summary>
        private GraphPane InitGraph()
        {
            GraphPane myPane = Graph.GraphPane;

            #region orignal stuff
            myPane.CurveList.Clear();

            myPane.Title.Text = (string)ValuesInLog.SelectedItem;
            myPane.Title.FontSpec.Size = 10f;
            myPane.YAxis.Title.Text = (string)ValuesInLog.SelectedItem;
            myPane.YAxis.Title.FontSpec.Size = 10f;
            myPane.YAxis.Scale.FontSpec.Size = 10f;

            myPane.XAxis.Title.Text = "Date and Time";
            myPane.XAxis.Title.FontSpec.Size = 10f;
            myPane.XAxis.Scale.FontSpec.Size = 10f;
            myPane.XAxis.Type = AxisType.Date;

            myPane.Chart.Fill = new Fill(Color.White, Color.LightBlue, 45.0f);

            myPane.Chart.Fill = new Fill(Color.White, Color.LightBlue, 45.0f);

            Graph.IsShowPointValues = true;
            // Removed first, so each redraw leaves one tooltip handler.
            Graph.PointValueEvent -= new ZedGraphControl.PointValueHandler(this.ToolTipPointValueHandler);
            Graph.PointValueEvent += new ZedGraphControl.PointValueHandler(this.ToolTipPointValueHandler);

            Graph.IsEnableHPan = true;
            Graph.IsEnableHZoom = true;
            Graph.IsEnableVPan = true;
            Graph.IsEnableVZoom = true;
            #endregion

            return myPane;
        }

        // The point tooltip: the curve's name, the reading's date and time, and the plotted value.
        private string ToolTipPointValueHandler(ZedGraphControl control, GraphPane pane, CurveItem curve, int iPt)
        {
            // X holds an OLE automation date and is turned back into a `DateTime` for display.
            PointPair pt = curve[iPt];
            return curve.Label.Text + "\n" + XDate.XLDateToDateTime(pt.X).ToString() + "\n" + pt.Y.ToString();
        }

        /// <summary>
        /// Returns every curve whose label equals `label`; one ID can have several segments. If
        /// none exist and the label is "ID" plus a key in `Log`, it builds that ID's curves now and
        /// returns only the first one with that label. It returns null when nothing matches or the
        /// lookup fails.
        /// </summary>
        List<LineItem> FindLine(string label)
        {
            List<LineItem> lines = new List<LineItem>();

            bool alias_diff_from_id = false;

            foreach (CurveItem item in Graph.GraphPane.CurveList)
            {
                if (item.Label.Text.Equals(label))
                {
                    lines.Add((LineItem)item);
                    alias_diff_from_id = true;
                }
            }

            // Any curve found by label is returned as is, without building new curves.
            if (alias_diff_from_id)
            {
              return lines;
            }

            foreach (byte key in Log.Keys)
            {
                if (("ID" + key.ToString()).Equals(label))
                {
                    graph_add_curve_id_from_log(key);
                    try
                    {
                        if (Graph.GraphPane.CurveList.Count > 0)
                        {
                            int index = Graph.GraphPane.CurveList.IndexOf("ID" + key.ToString());
                            if (index < 255 && index >= 0)
                            {
                                lines.Add((LineItem)Graph.GraphPane.CurveList[index]);
                                return lines;
                            }
                            else
                                return null;
                        }
                        else
                            return null;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("FindLine(): " + ex.Message.ToString());
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Splits an ID's readings into separate curves at each reading whose status marks a last
        /// value; that reading closes its segment. Example: with readings r0..r4 and r1 marked, the
        /// segments are [r0, r1] and [r2..r4]. Only the first segment shows a legend entry.
        /// </summary>
        private void graph_add_curve_id_from_log(byte IDkey)
        {
            List<log_c> YList = (List<log_c>)Log[IDkey];
            
            string leg = GetAlias(IDkey);

            SampleMultiPointList myList = new SampleMultiPointList();
            myList.YData = PerfDataType.AllYValues;

            Color LineColor = legend_color[(IDkey) % (legend_color.Length)];

            //fill the myList
            bool showlegend_flag = false;
            for (int k = 0; k < YList.Count; k++)
            {
                myList.Add(new PerformanceData((double)new XDate(YList[k].LogTime), YList[k].logged_val));
                if (YList[k].status.last_value)
                {
                    this.AddSampleListToPane(myList, leg, LineColor, !showlegend_flag);
                    myList.Clear();
                    showlegend_flag = true;
                }
            }

            //add the curve ad rest of myList (if the log is from the new receiver all will be drowen no break on last point form handy)
            this.AddSampleListToPane(myList, leg, LineColor, !showlegend_flag);


            Graph.AxisChange();
        }

        /// <summary>
        /// Rescales, then scans every curve's X values, hidden curves included, to choose the date
        /// format. If the first and last day-of-month differ it uses "d-MMM HH:mm:ss"; otherwise it
        /// uses "HH:mm:ss". Labels are then angled 25 degrees and the first label is skipped.
        /// </summary>
        private void RefreshGraph()
        {
            // Make sure the Y axis is rescaled to accommodate actual data
            Graph.AxisChange();
            double minVal = double.MaxValue;
            double maxVal = double.MinValue;

            foreach (CurveItem curve in Graph.GraphPane.CurveList)
            {
                int NumGraphPoints = curve.Points.Count;
                for (int iPt = 0; iPt < NumGraphPoints; iPt++)
                {
                    if (minVal > curve.Points[iPt].X)
                    {
                        minVal = curve.Points[iPt].X;
                    }
                    if (maxVal < curve.Points[iPt].X)
                    {
                        maxVal = curve.Points[iPt].X;
                    }
                }
            }

            try
            {
                // With no points, `minVal` is still `double.MaxValue` and `FromOADate` throws. The
                // catch keeps the previous format.
                if (DateTime.FromOADate(minVal).Day != DateTime.FromOADate(maxVal).Day)
                {
                    Graph.GraphPane.XAxis.Scale.Format = "d-MMM HH:mm:ss";
                }
                else
                {
                    Graph.GraphPane.XAxis.Scale.Format = "HH:mm:ss";
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("RefreshGraph(): " + ex.Message.ToString() + "\n");
            }

            Graph.GraphPane.XAxis.Scale.IsSkipFirstLabel = true;
            // Turning off automatic formatting keeps the format chosen above.
            Graph.GraphPane.XAxis.Scale.FormatAuto = false;
            Graph.GraphPane.XAxis.Scale.FontSpec.Angle = 25;

            Graph.Invalidate();
        }

        /// <summary>
        /// Sets the X range to the earliest and latest reading over all IDs. It needs at least one
        /// reading; with none, indexing the empty list throws.
        /// </summary>
        private void FindAndSetGraphExstreams()
        {
            List<double> time_stemps = new List<double>();

            foreach (byte key in Log.Keys)
            {
                List<log_c> YList = (List<log_c>)Log[key];

                for (int k = 0; k < YList.Count; k++)
                {
                    time_stemps.Add( ((double)new XDate(YList[k].LogTime)));
                }
            }

            time_stemps.Sort();

            Graph.GraphPane.XAxis.Scale.Min = time_stemps[0];
            Graph.GraphPane.XAxis.Scale.Max = time_stemps[time_stemps.Count-1];
        }

        /// <summary>
        /// Lines are 2 wide and drawn straight. The tension value only takes effect if smoothing is
        /// turned on.
        /// </summary>
        private void SetDefaultCurve(LineItem Curve)
        {
            Curve.IsOverrideOrdinal = true;
            Curve.Line.Width = 2.0F;
            Curve.Line.IsSmooth = false;
            Curve.Line.SmoothTension = 0.3f;
        }

        //adds the SampleMultiPointList list as a ne curve to GraphPane
        private void AddSampleListToPane(SampleMultiPointList myList, string Legend, Color LineColor, bool ShowLegend)
        {
            // Empty lists add nothing, so a segment boundary on the last reading does not leave an
            // empty curve.
            if (myList.Count > 0)
            {
                myList.Sort();

                // The curve gets the clone, not `myList` itself, because callers `Clear` `myList`
                // right after this returns to start the next segment.
                SampleMultiPointList mySecondList = myList.Clone();

                LineItem myCurve = Graph.GraphPane.AddCurve(Legend, mySecondList, LineColor, Symbols[SymbolMarking]);
                // The markers cycle through positions 0..8.
                SymbolMarking = (SymbolMarking + 1) % (Symbols.Length);
                myCurve.Symbol.Size = 5;

                SetDefaultCurve(myCurve);
                myCurve.Label.IsVisible = ShowLegend;
            }
        }

        /// <summary>
        /// Redraws every ID that `IDViewList` shows as checked. It first resets the pane and
        /// refills the ID lists, all checked. `IsValuesInLogBoxOk` may select the first value type
        /// or throw. Afterwards it turns on the grids, updates the start-date label, formats the
        /// axis and resizes the label font.
        /// </summary>
        private void StartGraph()
        {
            GraphPane myPane = this.InitGraph();
           update_ids();
        
            if (Log.Keys.Count > 0 && IsValuesInLogBoxOk())
            {
                DateTime Time_start = DateTime.MaxValue;

                foreach (byte key in Log.Keys)
                {
                    // The ID is found by its alias text, then by its position among the checked
                    // items.
                    int index = IDViewList.Items.IndexOf(GetAlias(key));
                    if (index < 0) break;
                    index = IDViewList.CheckedIndices.IndexOf(index);
                    if (index < 0) break;

                    List<log_c> YList = (List<log_c>)Log[key];
                    string leg = GetAlias(key);

                    SampleMultiPointList myList = new SampleMultiPointList();
                    myList.YData = PerfDataType.AllYValues;

                    Color LineColor = legend_color[(key) % (legend_color.Length)];

                    bool showlegend_flag = false;

                    //fill the myList
                    for (int k = 0; k < YList.Count; k++)
                    {
                        myList.Add(new PerformanceData((double)new XDate(YList[k].LogTime), YList[k].logged_val));

                        if (YList[k].LogTime < Time_start)
                        {
                            Time_start = YList[k].LogTime;
                        }

                        if (YList[k].status.last_value)
                        {
                            this.AddSampleListToPane(myList, leg, LineColor, !showlegend_flag);
                            myList.Clear();
                            showlegend_flag = true;
                        }
                    }

                    //add the curve ad rest of myList (if the log is from the new receiver all will be drowen no break on last point form handy)
                    this.AddSampleListToPane(myList, leg, LineColor, !showlegend_flag);


                    Graph.AxisChange();
                }
                myPane.XAxis.MajorGrid.IsVisible = true;
                // Show the y axis grid
                myPane.YAxis.MajorGrid.IsVisible = true;
                // Runs after `AxisChange`, so the axis minimum is set from the data.
                startDate_label_update();

                // Make sure the Y axis is rescaled to accommodate actual data
               RefreshGraph();
                Main_window_Resize(new object(), new EventArgs());
            }         

        }

        /// <summary>
        /// Switches every existing curve to the newly selected value type without rebuilding it.
        /// `YData` is set to the enum value one above the combo index, so combo index 0 gives 1.
        /// The view then returns to the full scale. Nothing happens while no curves exist.
        /// </summary>
        private void UpdateGraph()
        {
           GraphPane myPane = Graph.GraphPane;

            if (Graph.GraphPane.CurveList.Count != 0)
            {
                myPane.Title.Text = (string)ValuesInLog.SelectedItem;
                myPane.YAxis.Title.Text = (string)ValuesInLog.SelectedItem;

                if (Log.Keys.Count > 0)
                {
                    foreach (byte key in Log.Keys)
                    {
                        string leg = GetAlias(key);

                        List<LineItem> lines = FindLine(leg);

                        if (lines != null)
                        {
                            foreach (LineItem line in lines)
                            {
                                SampleMultiPointList list = (SampleMultiPointList)line.Points;
                                list.YData = (PerfDataType)(1 + ValuesInLog.SelectedIndex);
                            }
                        }
                    }
                    Graph.AxisChange();
                    Graph.RestoreScale(myPane);
                    RefreshGraph();
                }
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Log != null)
            {
                UpdateGraph();
            }
        }

        /// <summary>
        /// Fills `ValuesInLog` with the value-type names of one reader. If the second
        /// space-separated word is "TGP", as in the text `Load_data_FileOk` passes, the TGP
        /// reader's names are used; any other text uses the older reader's names. A lone space
        /// splits into two empty words and takes the inner else branch. Names already present are
        /// kept and not added twice.
        /// </summary>
        public void EnableGraphSelctor(string version)
        {
            string[] split_ = version.Split(new char[] { ' ' });

            if (split_ != null && split_.Length > 1)
            {
                if (split_[1].Equals("TGP"))
                {
                    tgp_log_reader reader = new tgp_log_reader();
                    for (int i = 0; i < reader.units_in_log.Length; i++)
                    {
                        if (ValuesInLog.Items.IndexOf(reader.units_in_log[i]) < 0)
                            ValuesInLog.Items.Add(reader.units_in_log[i]);
                    }
                }
                else
                {
                    old_USB_link.Polaris_Flash_Reader reader = new old_USB_link.Polaris_Flash_Reader();
                    for (int i = 0; i < reader.units_in_log.Length; i++)
                    {
                        if (ValuesInLog.Items.IndexOf(reader.units_in_log[i]) < 0)
                            ValuesInLog.Items.Add(reader.units_in_log[i]);
                    }
                }
            }
            else
            {
                old_USB_link.Polaris_Flash_Reader reader = new old_USB_link.Polaris_Flash_Reader();
                for (int i = 0; i < reader.units_in_log.Length; i++)
                {
                    if (ValuesInLog.Items.IndexOf(reader.units_in_log[i]) < 0)
                        ValuesInLog.Items.Add(reader.units_in_log[i]);
                }
            }



            // The combo becomes visible whichever reader supplied the names.
            ValuesInLog.Visible = true;


        }

        /// <summary>
        /// Never returns false. With nothing selected it selects the first type when more than two
        /// exist, otherwise it throws with message 14. That selection raises the combo's change
        /// event, whose `UpdateGraph` finds no curves when called from `StartGraph`, because
        /// `InitGraph` has just cleared them.
        /// </summary>
        private bool IsValuesInLogBoxOk()
        {
            string[] sprog = get_language_table();
            if (ValuesInLog.SelectedIndex == -1)
            {
                if (ValuesInLog.Items.Count > 2)
                    ValuesInLog.SelectedIndex = 0;
                else
                    throw new ArgumentException(sprog[14]);
            }

            return true;
        }

        /// <summary>
        /// Hides every segment of "IDn" and its legend entries. `FindLine` may first build the
        /// curves from `Log` just to hide them.
        /// </summary>
        private void disable_line(byte id)
        {
            List<LineItem> lines = FindLine("ID" + id.ToString());
            if (lines != null)
            {
                foreach (LineItem line in lines)
                {
                    line.Label.IsVisible = false;
                    line.IsVisible = false;
                }
            }
            Graph.RestoreScale(Graph.GraphPane);
            RefreshGraph();
        }

        /// <summary>
        /// Same as the ID version, but matches the curve label text directly, such as an alias.
        /// </summary>
        private void disable_line(string alias)
        {
            List<LineItem> lines = FindLine(alias);
            if (lines != null)
            {
                foreach (LineItem line in lines)
                {
                    line.Label.IsVisible = false;
                    line.IsVisible = false;
                }
            }
            Graph.RestoreScale(Graph.GraphPane);
            RefreshGraph();
        }

        /// <summary>
        /// Only the first segment's legend entry is shown, so each ID appears once in the legend. A
        /// non-null result from `FindLine` always holds at least one curve, so `lines[0]` exists.
        /// </summary>
        private void enable_line(byte id)
        {
            List<LineItem> lines = FindLine("ID" + id.ToString());
            if (lines != null)
            {
                lines[0].Label.IsVisible = true;
                foreach (LineItem line in lines)
                {
                    line.IsVisible = true;
                }
            }
            Graph.RestoreScale(Graph.GraphPane);
            RefreshGraph();
        }

        private void enable_line(string alias)
        {
            List<LineItem> lines = FindLine(alias);
            if (lines != null)
            {
                lines[0].Label.IsVisible = true;
                foreach (LineItem line in lines)
                {
                    line.IsVisible = true;
                }
            }
            Graph.RestoreScale(Graph.GraphPane);
            RefreshGraph();
        }

        /// <summary>
        /// Draws 100 two-point curves labelled 0..99 in colours cycling every 35. Each starts at x
        /// = 0 with zero values. The second point has x = -25 + n for n &lt; 50 and 75 - n
        /// otherwise; for example, n = 10 gives -15 and n = 60 gives 15. Its first value is
        /// sin(100n/2π) · 16. Legends are hidden.
        /// </summary>
        private void GraphTestLegenColor()
        {
            GraphPane myPane = InitGraph();
            for (int me = 0; me < 100; me++)
            {
                string str = me.ToString();

                SampleMultiPointList myList = new SampleMultiPointList();
                myList.YData = PerfDataType.AllYValues;

                Color LineColor = legend_color[me % legend_color.Length];

                double[] values = new double[8];
                myList.Add(new PerformanceData(0, values));

                values[0] = Math.Sin(((double)me * 100.0) / (2.0 * Math.PI)) * 16f;

                if (me < 50)
                    myList.Add(new PerformanceData(-25 + me, values));
                else
                    myList.Add(new PerformanceData(75 - me, values));
                this.AddSampleListToPane(myList, str, LineColor, false);

                Graph.AxisChange();


            }

            myPane.XAxis.MajorGrid.IsVisible = true;
            // Show the y axis grid
            myPane.YAxis.MajorGrid.IsVisible = true;

            RefreshGraph();
        }

        private void IDViewList_SelectedIndexChanged(object sender, EventArgs e)
        {            
        }

        /// <summary>
        /// Refills the graph's ID list with each ID's alias, checked. Two IDs with the same alias
        /// share one item. The per-ID list is rebuilt too, and its handler is re-enabled.
        /// </summary>
        private void update_ids()
        {
            IDViewList.Items.Clear();

            foreach (byte value in Log.Keys)
            {
                if (IDViewList.Items.IndexOf(GetAlias(value)) < 0)
                    IDViewList.Items.Add(GetAlias(value), true);
            }
            update_idsForTree();
            dataCheckBox = true;
        }

        /// <summary>
        /// Leaves `dataCheckBox` false; `update_ids` and `sort_id_list` set it back to true after
        /// calling this.
        /// </summary>
        private void update_idsForTree()
        {
            dataCheckBox = false;
            this.CheckedListBoxMainIDs.Items.Clear();

            foreach (byte value in Log.Keys)
            {
                if (CheckedListBoxMainIDs.Items.IndexOf(GetAlias(value)) < 0)
                    CheckedListBoxMainIDs.Items.Add(GetAlias(value), true);
            }
        }

        private void dumpMemmoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The image exists only after a debug-mode TGP transfer.
            if (polaris_flash_memmory != null)
                dump_memmory.ShowDialog();
        }

        /// <summary>
        /// Writes the image as two-digit hex values, each followed by ", ". A line break comes
        /// before every 16th byte, starting at byte 0. For example, 20 bytes give a break, 16
        /// values, another break, then 4 values. `AppendText` keeps any earlier content of the
        /// file.
        /// </summary>
        private void dump_memmory_FileOk(object sender, CancelEventArgs e)
        {
            FileStream export = File.Open(dump_memmory.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            export.Close();
            try
            {
                System.IO.StreamWriter export_1 = File.AppendText(dump_memmory.FileName);
                for (long j = 0; j < polaris_flash_memmory.Length; j++)
                {
                    if ((j % 16) == 0)
                    {
                        export_1.Write("\n");
                    }
                    export_1.Write(polaris_flash_memmory[j].ToString("X2") + ", ");
                }
                export_1.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("dump_memmory_FileOk: " + ex.Message.ToString() + "\n");
                return;
            }
        }

        /// <summary>
        /// Needs a selected item and does nothing without one, which is why callers set
        /// `SelectedIndex` first. It hides the graph, hides every curve, then re-enables the curves
        /// of each checked alias. Each `enable_line` call also rescales and refreshes.
        /// </summary>
        private void IDViewList_Update_view()
        {
            CheckedListBox lb = this.IDViewList;
            int idx = lb.SelectedIndex;
            if (idx < 0)
                return;

            Graph.Visible = false;

            foreach (CurveItem item in Graph.GraphPane.CurveList)
            {
                item.IsVisible = false;
            }

            if (lb.CheckedIndices.Count > 0)
            {
                for (int i = 0; i < lb.CheckedIndices.Count; i++)
                {
                    string temp = lb.Items[lb.CheckedIndices[i]].ToString();
                    enable_line(temp);
                }
            }
            Graph.Visible = true;
        }


        /// <summary>
        /// Uses the list's current selection as the item that was changed.
        /// </summary>
        private void TableCheckedList_Update_view()
        {
            TableCheckedList_Update_viewWithChangeIndex(this.TableCheckedListBox.SelectedIndex);
        }

        private void TableCheckedList_Update_viewWithChangeIndex(int selectedIndex)
        {
            CheckedListBox TableCheckedListBox = this.TableCheckedListBox;
            // Only the given item is re-drawn on the graph. Every column is then shown or hidden
            // to match its check box, by position.
            int index = selectedIndex;

            if (index < 0)
                return;

            // The item text is a column name and is used as a curve label. When no curve has that
            // label, the call changes only the scale and refresh.
            if (TableCheckedListBox.GetItemChecked(index))
                enable_line((string)TableCheckedListBox.Items[index]);
            else
                disable_line((string)TableCheckedListBox.Items[index]);

            for (int i = 0; i < TableCheckedListBox.Items.Count; i++)
            {
                //update data table
                if (TableCheckedListBox.GetItemCheckState(i) == CheckState.Checked)
                {                      
                    tempTable.ShowIndex(i);
                }
                else tempTable.HideIndex(i);                  
            }
        }

        /// <summary>
        /// Adds one checked item per grid column, in column order, and mirrors the names in
        /// `RealCheckboxNames`, so the list, the mirror and the grid columns share positions.
        /// </summary>
        public void CreateTableCheckedListBox()
        {
            TableCheckedListBox.Items.Clear();

            RealCheckboxNames.Clear();
            for (int i = 0; i < TheDataTable.ColumnCount; i++)
            {
                string bulCheckBoxName = TheDataTable.Columns[i].Name.ToString();
                TableCheckedListBox.Items.Add(bulCheckBoxName,true);
                RealCheckboxNames.Add(bulCheckBoxName);
            }
        }

        /// <summary>
        /// Sets the check state of every column whose name starts with `id` and updates that
        /// column. This is a plain prefix test, so "ID1" also matches names starting with "ID12".
        /// `SetItemChecked` raises `ItemCheck` as well, which updates the selected item through
        /// `TableCheckedListBox_ItemCheck`.
        /// </summary>
        public void UpdateTableCheckedListBox(string id,bool updateCheckbox)
        {
            string realNameOfCheckBox = "";
            string idChanged = "";
            CheckedListBox TableCheckedListBox = this.TableCheckedListBox;

            for (int i = 0; i < RealCheckboxNames.Count; i++)
            {
                realNameOfCheckBox = RealCheckboxNames[i];
                if (realNameOfCheckBox.Length >= id.Length)
                {
                    idChanged = realNameOfCheckBox.Substring(0, id.Length);
                    if (id == idChanged)
                    {
                        TableCheckedListBox.SetItemChecked(i, updateCheckbox);
                        TableCheckedList_Update_viewWithChangeIndex(i);
                    }
                }
            }
         }


        // Checks or unchecks the ID's item in the graph's ID list, selected as a click would, so
        // the graph follows the per-ID box on the table tab.
        private void UpdateTableCheckedListBoxIDviewBoxFromTableCheckBox(string id, bool updateCheckbox)
        {
            // Selection is set before the check because `IDViewList_Update_view`, reached through
            // `IDViewList_ItemCheck`, does nothing without one.
            int index = IDViewList.Items.IndexOf(id);
            if (index >= 0)
            {
                IDViewList.SelectedIndex = index;
                IDViewList.SetItemChecked(index, updateCheckbox);
            }
        }

        private void IDViewList_SelectedValueChanged(object sender, EventArgs e)
        {
            // Redraws the graph when the ID list's selected value changes.
            IDViewList_Update_view();
        }

      

        /// <summary>
        /// Adds the product version to the title and shows the check lists that belong to the first
        /// tab.
        /// </summary>
        private void main_window_Load(object sender, EventArgs e)
        {
            //show the version number in the title
            Text = this.Text + " " + Application.ProductVersion.ToString();
            Sync_Checkbox_size();
            Set_Checkbox_visibility();
        }

        private void tabControl_TabIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The table's column list is placed exactly over the graph's ID list; only one of them is
        /// visible on each tab.
        /// </summary>
        private void Sync_Checkbox_size()
        {
            TableCheckedListBox.Size = IDViewList.Size;
            TableCheckedListBox.Location = IDViewList.Location;
        }

        /// <summary>
        /// Tab 0 shows the graph's ID list. Tab 1 shows the column list and the per-ID list.
        /// </summary>
        private void Set_Checkbox_visibility()
        {
            IDViewList.Visible = tabControl.SelectedIndex == 0 ? true : false;
            TableCheckedListBox.Visible = tabControl.SelectedIndex == 1 ? true : false;
            CheckedListBoxMainIDs.Visible = tabControl.SelectedIndex == 1 ? true : false;
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_Checkbox_visibility();
        }

        /// <summary>
        /// `ItemCheck` fires before the list applies the change. The handler detaches itself,
        /// applies the new state, then re-attaches, so `CheckedIndices` already includes the change
        /// when the graph is redrawn and the handler does not run again inside itself.
        /// </summary>
        private void IDViewList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
           CheckedListBox myClb = (CheckedListBox)sender;
           myClb.ItemCheck -= new ItemCheckEventHandler(IDViewList_ItemCheck);
           myClb.SetItemCheckState(e.Index, e.NewValue);
           myClb.ItemCheck += new ItemCheckEventHandler(IDViewList_ItemCheck);
           IDViewList_Update_view();
           startDate_label_update();

        }

        private void IDViewList_Click(object sender, EventArgs e)
        {
        }

  
        private void IDViewList_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same order as in `IDViewList_ItemCheck`, so the column update sees the new state.
        /// </summary>
        private void TableCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox myClb = (CheckedListBox)sender;

            myClb.ItemCheck -= new ItemCheckEventHandler(TableCheckedListBox_ItemCheck);
            myClb.SetItemCheckState(e.Index, e.NewValue);
            myClb.ItemCheck += new ItemCheckEventHandler(TableCheckedListBox_ItemCheck);

            TableCheckedList_Update_view();          
        }

        /// <summary>
        /// Checks or unchecks all of one ID's columns and its graph item together, and only while
        /// `dataCheckBox` is true. The state is read before the change is applied: a checked item
        /// means the user is unchecking it. The name comes from `e.Index`, but the state comes from
        /// the selected item.
        /// </summary>
        private void CheckedListBoxMainIDs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox myClb = CheckedListBoxMainIDs;
            int index = myClb.SelectedIndex;
            string idNames = myClb.Items[e.Index].ToString();
            if(dataCheckBox)
            {
            if (CheckedListBoxMainIDs.GetItemCheckState(index) == CheckState.Checked)
            {
                UpdateTableCheckedListBox(idNames, false);
                UpdateTableCheckedListBoxIDviewBoxFromTableCheckBox(idNames, false);

                 
            }
            else
            {
                UpdateTableCheckedListBox(idNames, true);
                UpdateTableCheckedListBoxIDviewBoxFromTableCheckBox(idNames, true);
            }
            }
        }

        /// <summary>
        /// Opens the text export; `export_data_txt_FileOk` writes the file.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            export_txt_data.ShowDialog();
        }

        /// <summary>
        /// Same steps as `export_data_CSV_FileOk`, but it forces a .txt extension and writes the
        /// per-ID text blocks from `GetLogDataAsTextToExport`.
        /// </summary>
        private void export_data_txt_FileOk(object sender, CancelEventArgs e)
        {
            string[] sprog = get_language_table();
            FileStream filestream_ref;

            //filename validator
            int file_split_point = export_txt_data.FileName.LastIndexOf('.');
            string File_Extension = export_txt_data.FileName.Substring(file_split_point);
            export_txt_data.FileName = export_txt_data.FileName.Replace(File_Extension, ".txt");

            string Data_To_Export = GetLogDataAsTextToExport();
            byte[] data = System.Text.Encoding.ASCII.GetBytes(Data_To_Export);

            try
            {
                filestream_ref = File.Open(export_txt_data.FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                filestream_ref.Close();
            }
            catch (IOException ex)
            {
                Set_StatusBar_Text(4, ex.Message + sprog[15], Color.Red);
                return;
            }

            try
            {
                File.WriteAllBytes(export_txt_data.FileName, data);
                filestream_ref.Close();
            }
            catch (IOException ex)
            {
                Set_StatusBar_Text(4, ex.Message + sprog[16], Color.Red);
            }
        }

        /// <summary>
        /// Opens the CSV export; `export_data_CSV_FileOk` writes the file.
        /// </summary>
        private void toolStripMenuItem1_Click_1(object sender, EventArgs e)
        {
            export_csv_data.ShowDialog();
        }

        /// <summary>
        /// Shows the port comparison result, then the computer's port and the settings' port, in
        /// two boxes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {    
            MessageBox.Show(UsbPortHandling.CompareCompAndSettingPortNummer().ToString());
            MessageBox.Show(UsbPortHandling.GetUsbConnectedPortNummerFraComputer() + "--    --" + UsbPortHandling.GetUsbConnectedPortNummerFraSetting());
        }

        /// <summary>
        /// Shows message 8 again and re-shows the last saved status. The saved indices 3, 4 and 7
        /// exist in every language table.
        /// </summary>
        public void ChangeMessageSporg()
        {            
            string[] sprog = get_language_table();
            handy_con.Text = sprog[8];
            StatusBar.Text = sprog[statusBar_Message_Option];
            

        }

        /// <summary>
        /// Sets the X-axis title from interface entry 16 on the pane captured at start-up.
        /// </summary>
        private void ChangeGraphTextSporg(string[] sprog)
        {
            forChangeLoanguageText.XAxis.Title.Text = sprog[16];
        }

        /// <summary>
        /// Entries 0–15 map to the menus, receive button, entire-log box, hint label and tab
        /// captions. Entries 16 and 17 are used for the graph axis title and help box.
        /// </summary>
        public void ChangeInterfaceSporg()
        {
            string[] sprog = get_language_table_for_interface();      
            this.fileToolStripMenuItem.Text = sprog[0]; exportToolStripMenuItem.Text = sprog[1];
            this.toolStripMenuItem1.Text = sprog[2];
            this.optionToolStripMenuItem.Text = sprog[3];
            this.settingToolStripMenuItem.Text = sprog[4];
            this.helpToolStripMenuItem.Text = sprog[5];
            this.aboutToolStripMenuItem.Text = sprog[6];
            this.debugToolStripMenuItem.Text = sprog[7];
            this.loadDataToolStripMenuItem.Text = sprog[8];
            this.legendColorToolStripMenuItem.Text = sprog[9];
            this.dumpMemmoryToolStripMenuItem.Text = sprog[10];
            this.bt_Receive_log.Text = sprog[11];            
            this.cb_entire_log.Text = sprog[12];
            this.label1.Text = sprog[13];
            this.tabPage1.Text = sprog[14];
            this.tabPage2.Text = sprog[15];
        }

        /// <summary>
        /// The key is the saved culture's name, such as "da-DK". An unknown culture falls back to
        /// en-GB. The stored array itself is returned, not a copy.
        /// </summary>
        private string[] get_language_table()
        {
            string currentLoanguage = Properties.Settings.Default.Languag.ToString();
            string[] sprog;
            if (SprogMsgTabel.ContainsKey(currentLoanguage))
            {
                sprog = (string[])SprogMsgTabel[currentLoanguage] ;
            }
            else
            {
                sprog = (string[])SprogMsgTabel["en-GB"];
            }
            
            return sprog;
        }

        /// <summary>
        /// Same lookup and fallback as `get_language_table`, on the caption table.
        /// </summary>
        private string[] get_language_table_for_interface()
        {
            string currentLoanguage = Properties.Settings.Default.Languag.ToString();
            string[] sprog;
            if (SprogIntefaceTabel.ContainsKey(currentLoanguage))
            {
                sprog = (string[])SprogIntefaceTabel[currentLoanguage] ;
            }
            else
            {
                sprog = (string[])SprogIntefaceTabel["en-GB"];
            }

            return sprog;
        }

        /// <summary>
        /// Every language keeps the same meaning for each index. The en-GB table has 19 entries;
        /// the others have 17. Running this a second time would throw, because `Hashtable.Add`
        /// rejects a duplicate key.
        /// </summary>
        private void create_international_messages()
        {
            string[] sprog = new string[19];
            sprog[0] = "Ready.";
            sprog[1] = "Log received.";
            sprog[2] = "Log transfere failed: ";
            sprog[3] = "USB link: Connected";
            sprog[4] = "USB link: NOT** connected";
            sprog[5] = "Abort";
            sprog[6] = "Receive log";
            sprog[7] = "Drivers not installed";
            sprog[8] = "Be aware that if you have connected a Handy Polaris 2 before v. 4.10"
                       + " then you will not se a handy connected here. Just press receive log";
            sprog[9] = "Log is empty."; 
            sprog[10]= "Export to CSV";
            sprog[11] = " Connected ";
            sprog[12] = "The Value_types.items can not be less than 3, this is the smallest log supported";
            sprog[13] = "    Check connection  in between  usb  and  Handy polaris ";
            sprog[14] = "The items in values_in_log must be bigger than or equal to ";
            sprog[15] = " Can  not create file..";
            sprog[16] = "Can not write to file.";
            sprog[17] = "Error ::- Your selected port number does not match with " +
                                   " connected usb portnumber ..It creates problem to read data " +
                                   " from Handy Polaris device \n Please go to setting and change port nummer " +
                                   " with  ";
            sprog[18] = " or Auto and update " +
                                   "\n Restart program ";

            SprogMsgTabel.Add("en-GB", sprog);
            sprog = new string[17];
            sprog[0] = "Klar.";
            sprog[1] = "Log modtaget.";
            sprog[2] = "Log overførelsfejl: ";
            sprog[3] = "USB link: Forbundet";
            sprog[4] = "USB link: Ikke forbundet";
            sprog[5] = "Afbryd";
            sprog[6] = "Hent log";
            sprog[7] = "Driveren er ikke installeret";
            sprog[8] = "Være opmærksom på at, hvis det er en Handy Polaris 2 ældere end v.4.10"
                       + " så vil version ikke vises her. Tryk Overfør Log for at fortsætte";
            sprog[9] = "Loggen er tom."; 
            sprog[10] = "Eksporter til CSV";
            sprog[11] = "Forbundet";
            sprog[12] = "Value_types.items kan ikke være mindre end 3, dette er den mindste log understøttet";
            sprog[13] = "Kontroller forbindelsen mellem usb og Handy polaris";
            sprog[14] = "De elementer i values_in_log skal være større end eller lig med";
            sprog[15] = "Kan Ikke oprette fil .. ";
            sprog[16] = " Kan ikke skrive til fil... ";


            SprogMsgTabel.Add("da-DK", sprog);

            sprog = new string[17];
            sprog[0] = "Prêt";
            sprog[1] = "Inscrivez-vous";
            sprog[2] = "Sign overførelsfejl";
            sprog[3] = "Lien USB: Connecté";
            sprog[4] = "Lien USB: Débranché";
            sprog[5] = "Annuler";
            sprog[6] = "journal de téléchargement";
            sprog[7] = "Pilote non installé";
            sprog[8] = " il faut savoir que si elle est un outil pratique Polaris 2 ældere que v.4.10" +
                       " alors la version non représentée ici Press log Transfer pour continuer ";
            sprog[9] = "journal est vide ";
            sprog[10] = " Exporter au format CSV ";
            sprog[11] = " Connecté ";
            sprog[12] = "The Value_types.items ne peut pas être inférieur à 3, c'est le plus petit journal supporté";
            sprog[13] = "Vérifier la connexion entre usb et Handy polaris";
            sprog[14] = "Les éléments dans values_in_log doivent être supérieurs ou égaux à";
            sprog[15] = " Impossible de créer le fichier..";
            sprog[16] = " Impossible d'écrire dans le fichier ";


            SprogMsgTabel.Add("fr-FR", sprog);

            sprog = new string[17];
            sprog[0] = "Listo";
            sprog[1] = "Registrarse";
            sprog[2] = "Muestra de overførelsfejl";
            sprog[3] = "enlace USB: Conectado";
            sprog[4] = "Conexión USB: desconectado";
            sprog[5] = "Cancelar";
            sprog[6] = "Registro de descargas";
            sprog[7] = "Driver no instalado";
            sprog[8] = " tenga en cuenta que no se si es un 2 ældere práctico Polaris que v.4.10"+
                       " continuación, versión que se muestra aquí la prensa de transferencia de registro para continuar ";
            sprog[9] = " Registro está vacía ";
            sprog[10] = " Exportar a CSV ";
            sprog[11] = "Conectado";
            sprog[12] = "El Value_types.items no puede ser menor que 3, este es el registro más pequeño soportado";
            sprog[13] = "Comprobar conexión entre usb y Handy polaris";
            sprog[14] = "Los elementos de valores_in_log deben ser mayores o iguales a";
            sprog[15] = " No se puede crear el archivo .. ";
            sprog[16] = " No se puede escribir en el archivo. ";


            SprogMsgTabel.Add("es-ES", sprog);

            sprog = new string[17];
            sprog[0] = "Bereit";
            sprog[1] = "Registrieren";
            sprog[2] = "Protokollübertragung fehlgeschlagen:";
            sprog[3] = "USB-Verbindung: Verbunden";
            sprog[4] = "USB Link: Getrennt";
            sprog[5] = "Abbrechen";
            sprog[6] = "Empfangen Sie Protokoll";
            sprog[7] = "Driver nicht installiert";
            sprog[8] = " beachten sie, dass, wenn es ein Handy-Polaris 2 ældere als v.4.10 dann Version hier"+
                       " nicht dargestellten Presse Übertragungsprotokoll fortzusetzen ist ";
            sprog[9] = " log leer ";
            sprog[10] = " Export nach CSV";
            sprog[11] = "Verbunden ";
            sprog[12] = "Die Value_types.items kann nicht kleiner als 3 sein, das ist das kleinste Log unterstützt";
            sprog[13] = "Verbindung zwischen usb und Handy polaris überprüfen";
            sprog[14] = "Die Items in values_in_log müssen größer oder gleich";
            sprog[15] = " Kann keine Datei erstellen. ";
            sprog[16] = " Kann nicht in Datei schreiben. ";

            SprogMsgTabel.Add("de-DE", sprog);

            sprog = new string[17];
            sprog[0] = "Redo";
            sprog[1] = "Logg mottagen";
            sprog[2] = "Logga overførelsfejl";
            sprog[3] = "USB link: Ansluten";
            sprog[4] = "USB link: Frånkopplad ";
            sprog[5] = "Avbryt";
            sprog[6] = "Ladda log";
            sprog[7] = "Driver inte installerad";
            sprog[8] = " vara medvetna om att om det är en Handy Polaris 2 ældere än v.4.10 sedan version inte visas här"+
                       " Tryck Transfer Log för att fortsätta ";
            sprog[9] = " log är tom ";
            sprog[10] = " export till CSV ";
            sprog[11] = "Ansluten";
            sprog[12] = "Value_types.items kan inte vara mindre än 3, det här är den minsta loggen som stöds";
            sprog[13] = "Kontrollera anslutningen mellan usb och Handy polaris";
            sprog[14] = "Objekten i values_in_log måste vara större än eller lika med";
            sprog[15] = " Kan inte skapa fil .. ";
            sprog[16] = " Kan inte skriva till fil. ";

            SprogMsgTabel.Add("sv-SE", sprog);

            sprog = new string[17];
            sprog[0] = "Gotowy";
            sprog[1] = "Otrzymano dziennik";
            sprog[2] = "Znak transfere nie powiodło się:"; 
            sprog[3] = "Link USB: Podłączone";
            sprog[4] = "link USB: Nie podłączony";
            sprog[5] = "Aborcja";
            sprog[6] = "Receive Log";
            sprog[7] = "Kierowcy nie zainstalowany";
            sprog[8] = "Bądź..świadomość att jeśli po podłączeniu poręczny Polaris 2 przed v 4.10"+
                       " wtedy nie będzie widać poręczne połączony tutaj Wystarczy nacisnąć modtage log ";
            sprog[9] = " Log jest pusta ";
            sprog[10] = " Eksport do pliku CSV";
            sprog[11] = "Połączony";
            sprog[12] = "Value_types.items nie może być mniejszy niż 3, jest to najmniejszy dziennik obsługiwany";
            sprog[13] = "Sprawdź połączenia między usb i Handy polaris";
            sprog[14] = "Elementy w wartościach_in_log muszą być większe lub równe";
            sprog[15] = " Nie można utworzyć pliku .. ";
            sprog[16] = " Nie można zapisać do pliku ";

            SprogMsgTabel.Add("pl-PL", sprog);
        }

        /// <summary>
        /// Every language table has 19 entries with the same index meanings, which
        /// `ChangeInterfaceSporg` and `setup_main_window` rely on.
        /// </summary>
        private void Create_International_Interface()
        {
            string[] interfaceSprog = new string[19];

            interfaceSprog[0] = "File";
            interfaceSprog[1] = "Export to text";
            interfaceSprog[2] = "Export to CSV";
            interfaceSprog[3] = "Option";
            interfaceSprog[4] = "Setting";
            interfaceSprog[5] = "Help";
            interfaceSprog[6] = "About";
            interfaceSprog[7] = "Debug";
            interfaceSprog[8] = "Load data";
            interfaceSprog[9] = "Legend Color";
            interfaceSprog[10] = "Dump memmory";
            interfaceSprog[11] = "Receive log";
            interfaceSprog[12] = "Entire log";
            interfaceSprog[13] = "Rigth click to export to text file or copy to clipboard.";
            interfaceSprog[14] = "Graph";
            interfaceSprog[15] = "Data Table";
            interfaceSprog[16] = "Date and Time " ;
            interfaceSprog[17] =" Use left mouse button to pan.\nUse Shift + left mouse button to focus on data.\nUse mouse wheel to zoom on graph center ";
            interfaceSprog[18] = "Clear Log";

            this.SprogIntefaceTabel.Add("en-GB", interfaceSprog); 
            
            interfaceSprog = new string[19];
            interfaceSprog[0] = "Fil";
            interfaceSprog[1] = "Eksporter til tekst";
            interfaceSprog[2] = "Eksporter til CSV";
            interfaceSprog[3] = "Mulighed ";
            interfaceSprog[4] = "Indstilling";
            interfaceSprog[5] = "Hjælp";
            interfaceSprog[6] = "Om";
            interfaceSprog[7] = "Fejlfinding";
            interfaceSprog[8] = "Indlæse data";
            interfaceSprog[9] = "Legend farve";
            interfaceSprog[10] = "Dump memmory ";
            interfaceSprog[11] = " Modtag log ";
            interfaceSprog[12] = " Hele log ";
            interfaceSprog[13] = " Rigth klik for at eksportere til tekstfil eller kopiere til udklipsholder. ";
            interfaceSprog[14] = " Graf ";
            interfaceSprog[15] = " Datatabel ";
            interfaceSprog[16] = "Dato og tid ";
            interfaceSprog[17] ="Brug venstre museknap til at panorere.\n NUrse Shift + venstre museknap for at fokusere på data. \n Brug musens hjul til at zoome på grafcenter";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("da-DK", interfaceSprog);



            interfaceSprog = new string[19];
            interfaceSprog[0] = " Fichier ";
            interfaceSprog[1] = " Exporter au format texte ";
            interfaceSprog[2] = " Exporter au format CSV ";
            interfaceSprog[3] = " possibilité ";
            interfaceSprog[4] = " Paramètres ";
            interfaceSprog[5] = " Aide ";
            interfaceSprog[6] = " A propos ";
            interfaceSprog[7] = " Dépannage ";
            interfaceSprog[8] = " Entrer les données ";
            interfaceSprog[9] = " La légende des couleurs ";
            interfaceSprog[10] = " Dump memmory ";
            interfaceSprog[11] = " Recevoir log ";
            interfaceSprog[12] = " journal entier ";
            interfaceSprog[13] = " Rigth cliquez pour exporter vers un fichier texte ou copier dans le presse papier. ";
            interfaceSprog[14] = " Graph ";
            interfaceSprog[15] = "Tableau de données";
            interfaceSprog[16] = "Date et l'heure " ;
            interfaceSprog[17] ="Utilisez le bouton gauche de la souris pour faire pivoter. \n NUrse Shift + bouton gauche de la souris pour se concentrer sur les données. \n Utilisez la molette de la souris pour zoomer sur le centre du graphique";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("fr-FR", interfaceSprog);


            interfaceSprog = new string[19];
            interfaceSprog[0] = "Archivo";
            interfaceSprog[1] = "Exportar a texto";
            interfaceSprog[2] = "Exportar a CSV";
            interfaceSprog[3] = "posibilidad";
            interfaceSprog[4] = "Configuración";
            interfaceSprog[5] = "Ayuda";
            interfaceSprog[6] = "Aobre";
            interfaceSprog[7] = "Solución de problemas";
            interfaceSprog[8] = "Introducir datos";
            interfaceSprog[9] = "La leyenda de color";
            interfaceSprog[10] = "Dump memmory ";
            interfaceSprog[11] = " Recibir log ";
            interfaceSprog[12] = " todo el registro ";
            interfaceSprog[13] = " Rigth clic para exportar a archivo de texto o copiar al portapapeles. ";
            interfaceSprog[14] = " Gráfico ";
            interfaceSprog[15] = " Tabla de datos ";
            interfaceSprog[16] = "Fecha y hora ";
            interfaceSprog[17] = "Utilice el botón izquierdo del ratón para hacer pan. \n NSeleccione Mayús + el botón izquierdo del ratón para enfocar los datos. \n Use la rueda del ratón para hacer zoom en el centro del gráfico";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("es-ES", interfaceSprog);

            interfaceSprog = new string[19];
            interfaceSprog[0] = "Datei";
            interfaceSprog[1] = "Export in Text";
            interfaceSprog[2] = "Export to CSV";
            interfaceSprog[3] = "Möglichkeit";
            interfaceSprog[4] = "Einstellungen";
            interfaceSprog[5] = "Hilfe";
            interfaceSprog[6] = "Über";
            interfaceSprog[7] = "Fehlersuche ";
            interfaceSprog[8] = "Daten eingeben";
            interfaceSprog[9] = "Legend Color";
            interfaceSprog[10] = "Dump memmory ";
            interfaceSprog[11] = " Receive log ";
            interfaceSprog[12] = " gesamte Protokoll ";
            interfaceSprog[13] = "Rechtsklicken Sie auf Textdatei oder kopieren in die Zwischenablage exportieren. ";
            interfaceSprog[14] = " Graph ";
            interfaceSprog[15] = "Datentabelle";
            interfaceSprog[16] = "Datum und Uhrzeit ";
            interfaceSprog[17] = "Verwenden Sie die linke Maustaste um zu verschieben. \n Verwenden Sie die Umschalttaste  linke Maustaste, um sich auf Daten zu konzentrieren. \n Verwenden Sie das Mausrad, um die Grafikmitte zu vergrößern";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("de-DE", interfaceSprog);

            interfaceSprog = new string[19];
            interfaceSprog[0] = "Fil";
            interfaceSprog[1] = "Exportera till text";
            interfaceSprog[2] = "Exportera till CSV";
            interfaceSprog[3] = "Alternativ";
            interfaceSprog[4] = "Inställning";
            interfaceSprog[5] = "Hjälp";
            interfaceSprog[6] = "Om";
            interfaceSprog[7] = "Felsökning";
            interfaceSprog[8] = "Läs in data";
            interfaceSprog[9] = "Förklaringsfärg";
            interfaceSprog[10] = "Dump memmory ";
            interfaceSprog[11] = " Ta emot logg ";
            interfaceSprog[12] = " Hela loggen ";
            interfaceSprog[13] = " Högerklicka för att exportera till textfil eller kopiera till urklipp. ";
            interfaceSprog[14] = " Graf ";
            interfaceSprog[15] = " Datatabell ";
            interfaceSprog[16] = "Datum och tid ";
            interfaceSprog[17] = "Använd vänster musknapp för att panorera. \n Använd Shift + vänster musknapp för att fokusera på data. \n Använd mushjulet för att zooma på grafcenter";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("sv-SE", interfaceSprog);

            interfaceSprog = new string[19];
            interfaceSprog[0] = "Plik";
            interfaceSprog[1] = "Eksport do tekstu";
            interfaceSprog[2] = "Eksport do pliku CSV";
            interfaceSprog[3] = "możliwość";
            interfaceSprog[4] = "Ustawienia";
            interfaceSprog[5] = "pomoc";
            interfaceSprog[6] = "o";
            interfaceSprog[7] = "Rozwiązywanie problemów";
            interfaceSprog[8] = "Wprowadź dane";
            interfaceSprog[9] = "Legenda Kolor";
            interfaceSprog[10] = "Dump memmory ";
            interfaceSprog[11] = " Chcę log ";
            interfaceSprog[12] = " cały log ";
            interfaceSprog[13] = " Rigth kliknij, aby wyeksportować do pliku tekstowego lub skopiować do schowka. ";
            interfaceSprog[14] = " Wykres ";
            interfaceSprog[15] = " Tabela danych ";
            interfaceSprog[16] = "Data i godzina ";
            interfaceSprog[17] = "Użyj lewego przycisku myszy, aby obrócić. \n Użyj klawisza Shift + lewy przycisk, aby skupić się na danych. \n Użyj kółka myszy, aby powiększyć centrum wykresu";
            interfaceSprog[18] = "Clear Log";

            SprogIntefaceTabel.Add("pl-PL", interfaceSprog);
            
        }
 

        /// <summary>
        /// Fires both when Ascending is checked and when it is unchecked by choosing Descending, so
        /// either choice rebuilds the table.
        /// </summary>
        private void radioButtonAscending_CheckedChanged(object sender, EventArgs e)
        {
            sort_id_list();
        }

        /// <summary>
        /// Rebuilds the grid in the chosen direction, refreshes the per-ID list, re-enables its
        /// handler and shows the sort choice.
        /// </summary>
        private void sort_id_list()
        {
            TheDataTable.DataSource = null;
            TheDataTable.Rows.Clear();
            TheDataTable.Rows.Clear();
            TheDataTable.Columns.Clear();
            TheDataTable.Refresh();
            fill_data_table();
            update_idsForTree();
            dataCheckBox = true;
            groupBox1.Visible = true;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {

        }

        private void TableCheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears everything, then checks the device connection again. If that check starts the
        /// poll while the worker is still busy, the exception lands here and the user is asked to
        /// retry.
        /// </summary>
        private void buttonClearLog_Click(object sender, EventArgs e)
        {
            try
            {
            groupBox1.Visible = false;
            Clear_Log(Graph);
            setup_tjekforupdate();
            }
            catch(Exception)
            {
                MessageBox.Show("System waiting for other process, Please try again after some time ");
            }
        }

        /// <summary>
        /// Clears the data only; the sort choice stays visible and the connection is not checked
        /// again.
        /// </summary>
        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clear_Log(Graph);
        }

        private delegate bool StateChecker();
    }
}
