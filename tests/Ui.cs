/*
 * Gives the tests one long-lived STA thread with a WinForms synchronization context, and every
 * test body runs on it. Run queues a body onto that thread, disposes every open form afterwards
 * and rethrows any failure on the test's own thread, so no window outlives its test. Other helpers
 * pump messages, answer modal dialogs, and reach non-public fields, properties and methods by name
 * through reflection. Link starts a bash script in its own temp directory, stops it again and
 * restores the registry port name when disposed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using USB_link.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace USB_link.Tests
{
    /// <summary>
    /// Runs each test's window work on one UI thread with the WinForms synchronization context that
    /// Application.Run gives the program, and reaches the program's private members as its own
    /// handlers do.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Queue of bodies for the UI thread. Any thread can add to it; the UI thread takes the
        /// bodies one at a time in order, so two bodies never overlap.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public static readonly string Root = FindRoot();
        public const string NoPort = "/nonexistent/ttyUSB_link";

        /// <summary>
        /// Runs once, before Ui is first used, and starts the thread that all work runs on. It is a
        /// background thread so it does not keep the test process alive, and STA is the apartment
        /// WinForms needs for its UI thread. The invariant culture keeps parsing and formatting
        /// inside the bodies independent of the host's culture.
        /// </summary>
        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                foreach (Action action in work.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Blocks the calling test thread until the body has run on the UI thread. The error is
        /// captured there and rethrown here with its original stack trace, so xUnit reports the
        /// body's own failure. Calling Run from inside a body would deadlock, because the UI thread
        /// would wait on itself.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally
                {
                    // A copy of OpenForms is taken because disposing a form removes it from that
                    // collection during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                    done.Set();
                }
            });
            done.Wait();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// The settings of a started program: set up before, no port, English, ";" as separator.
        /// </summary>
        public static void FreshSettings(string port = NoPort)
        {
            // Values are set on Settings.Default in memory only, and nothing is saved here. Any
            // alias file left by an earlier test is deleted.
            Settings s = Settings.Default;
            s.HasbeenSetUp = true;
            s.comPort = port;
            s.Languag = new System.Globalization.CultureInfo("en-GB");
            s.CSVExportChar = ";";
            s.WindowSize = new System.Drawing.Size(500, 300);
            s.WindowLocation = new System.Drawing.Point(0, 0);
            s.WindowStat = FormWindowState.Normal;
            string aliases = AliasFile;
            if (File.Exists(aliases)) File.Delete(aliases);
        }

        public static string AliasFile
        {
            // LOCALAPPDATA must be set in the environment, since Path.Combine throws on a null
            // part.
            get { return Path.Combine(Environment.GetEnvironmentVariable("LOCALAPPDATA"), "Pelrarex", "IDAlias.txt"); }
        }

        public static main_window Start(bool debug = false)
        {
            // The 200 ms pump lets the shown window handle its queued messages before the test
            // inspects it.
            main_window window = new main_window(debug);
            window.Show();
            Pump(200);
            return window;
        }

        /// <summary>
        /// What a finished transfer does with the log it received (loadbar_RunWorkerCompleted).
        /// </summary>
        public static void Fill(main_window window, Hashtable log, string version = "Handy TGP V.4.20")
        {
            // Each step is a non-public member reached through Call. A rename or a change of
            // parameter types in main_window therefore shows up here as MissingMethodException.
            Call(window, "EnableGraphSelctor", version);
            window.Log = log;
            Call(window, "StartGraph");
            Call(window, "fill_data_table");
            Call(window, "sort_id_list");
            Pump(100);
        }

        public static log_c Reading(string time, params double[] values)
        {
            log_c reading = new log_c();
            // The time is parsed with the invariant culture. The values fill logged_val from index
            // 0, and Array.CopyTo throws if there are more values than the array holds.
            reading.LogTime = DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
            reading.status.set_status(0xFFFF);
            values.CopyTo(reading.logged_val, 0);
            return reading;
        }

        public static Hashtable Log(params object[] idsAndReadings)
        {
            Hashtable log = new Hashtable();
            // Arguments come in pairs of id and reading array. For example, Log(1, new[] { r1, r2
            // }, 3, new[] { r3 }) gives byte keys 1 and 3 with lists of two readings and one
            // reading. Each id must be passed as an int, because (byte)(int) first unboxes it as
            // an int. Hashtable.Add throws on a repeated id, and an odd count throws on the
            // missing array.
            for (int i = 0; i < idsAndReadings.Length; i += 2)
                log.Add((byte)(int)idsAndReadings[i], ((log_c[])idsAndReadings[i + 1]).ToList());
            return log;
        }

        public static void Pump(int milliseconds)
        {
            // Keeps the message loop turning for at least the given time, in 5 ms steps, since no
            // Application.Run loop runs on this thread.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked before each pump, so one that is already true returns at
            // once without pumping. False means it did not turn true within the limit, which is 30
            // s by default.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Hands every open dialog to answer while the returned timer runs, as a person at the
        /// screen would; answer returns true once it has dealt with that dialog. It runs after the
        /// timer's tick, so a dialog that the answer opens is answered too.
        /// </summary>
        public static IDisposable OnDialogs(Func<Form, bool> answer)
        {
            // taken keeps a dialog from being handed to answer again while an earlier answer for
            // it is pending or done.
            HashSet<Form> taken = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // BeginInvoke posts the answer instead of running it inside the tick, so the tick
                // returns at once, and an answer that enters its own modal loop does not stop
                // later ticks. A false result removes the dialog from taken, so it is offered
                // again on the next tick, 100 ms later.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Visible && form.Modal && taken.Add(form))
                        form.BeginInvoke(new Action(() => { if (!answer(form)) taken.Remove(form); }));
            };
            timer.Start();
            // Disposing the returned timer stops it, and dialogs still open after that are left
            // alone.
            return timer;
        }

        /// <summary>
        /// Clicks the button with that text; true, so that a dialog's answer can end with it.
        /// </summary>
        public static bool Click(Control parent, string text)
        {
            // Searches all descendants depth-first and takes the first button whose text matches
            // exactly. First throws InvalidOperationException when no button matches.
            Button button = All(parent).OfType<Button>().First(b => b.Text == text);
            button.PerformClick();
            return true;
        }

        public static IEnumerable<Control> All(Control parent)
        {
            // Yields each child before that child's own children, which gives depth-first
            // pre-order. The parent itself is not included.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child)) yield return grandchild;
            }
        }

        public static T Get<T>(object target, string name)
        {
            // Walks from the runtime type up through its base types, because GetField and
            // GetProperty with NonPublic do not return private members declared on a base class.
            // At each level a field wins over a property of the same name. The cast throws
            // InvalidCastException when the member holds another type.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(target);
                PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null) return (T)property.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            // A Type target calls a static method of that type; any other target is searched from
            // its runtime type upward. The first method whose name, parameter count and argument
            // types fit is taken, and a null argument fits any parameter. An inner exception is
            // rethrown with its own stack, so a failure inside the program is reported as itself.
            Type type = target as Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length
                        && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
                if (method != null)
                {
                    try { return method.Invoke(target is Type ? null : target, args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            }
            throw new MissingMethodException(target.ToString(), name);
        }

        public static string TempFile(string name)
        {
            // All temp files share one directory, created on demand and not removed here. Equal
            // names from different tests therefore resolve to the same path.
            string dir = Path.Combine(Path.GetTempPath(), "usb_link_tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        private static string FindRoot()
        {
            // Climbs one level at a time from the test binary's directory to the first directory
            // that contains a stubs directory. The trailing '/' is trimmed first so that
            // GetDirectoryName steps up a level instead of only dropping the slash.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    /// <summary>
    /// The serial link stand-in as the README starts it: a socat pty pair, the port name in the
    /// registry for "Auto", and the unit stand-in on the far end with a readings file.
    /// </summary>
    sealed class Link : IDisposable
    {
        /// <summary>
        /// Each Link gets its own directory, named with the first 8 hex digits of a new Guid, so
        /// successive links do not share files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "usb_link_test_" + Guid.NewGuid().ToString("N").Substring(0, 8));

        public string ProgramPort { get { return Path.Combine(Dir, "ttyProgram"); } }
        /// <summary>
        /// Empty until the unit end has written its log.
        /// </summary>
        public string UnitLog { get { return File.Exists(Path.Combine(Dir, "unit.log")) ? File.ReadAllText(Path.Combine(Dir, "unit.log")) : ""; } }

        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE whose PortName value is read for Auto, so writing to it
        /// needs rights to that hive.
        /// </summary>
        private const string UsbKey = @"SYSTEM\CurrentControlSet\Enum\USB\VID_10C4&PID_8506\0001\Device Parameters";
        /// <summary>
        /// A field initializer, so it is captured before the constructor body starts the script.
        /// Dispose then restores the value from before this link.
        /// </summary>
        private readonly object portNameBefore = PortName;

        /// <summary>
        /// The PortName that "Auto" reads; a link puts back the one it found when it is disposed.
        /// </summary>
        public static object PortName
        {
            get
            {
                // Null when either the key or the PortName value is missing.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(UsbKey))
                    return key == null ? null : key.GetValue("PortName");
            }
            set
            {
                // CreateSubKey makes the key if needed. A null value deletes PortName, and the
                // false argument keeps that from throwing when no value exists.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(UsbKey))
                {
                    if (value == null) key.DeleteValue("PortName", false);
                    else key.SetValue("PortName", value);
                }
            }
        }

        public Link(string mode, string readings, params string[] options)
        {
            // The readings file is written before the script starts, since its path goes on the
            // command line. The test fails if, within 10 s, the unit end's log never reports that
            // it is on.
            Directory.CreateDirectory(Dir);
            string file = Path.Combine(Dir, "readings.txt");
            File.WriteAllText(file, readings);
            Script("start " + mode + " " + file + " " + string.Join(" ", options));
            Assert.True(SpinWait.SpinUntil(() => UnitLog.Contains(" unit on "), 10000), "the unit stand-in did not start");
        }

        /// <summary>
        /// The link with nothing on the unit's end: the line takes what is sent, and no answer comes.
        /// </summary>
        public Link()
        {
            // With mode none nothing writes a unit log, so readiness is judged by the program-side
            // port appearing in Dir within 5 s.
            Directory.CreateDirectory(Dir);
            Script("start none");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(ProgramPort), 5000), "socat did not start");
        }

        private void Script(string arguments)
        {
            // USB_LINK_DIR tells the script which directory to use, and LD_PRELOAD is removed so
            // the child bash does not inherit it. Standard output is read to the end before
            // WaitForExit, because a child blocked on a full pipe would otherwise never exit.
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Ui.Root, "stubs", "serial_link.sh") + " " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["USB_LINK_DIR"] = Dir;
            start.EnvironmentVariables.Remove("LD_PRELOAD");
            using (Process process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            // Stops the script's processes first, then puts back the PortName found at
            // construction. If there was none, the value is deleted.
            Script("stop");
            PortName = portNameBefore;
        }
    }
}
