/*
 * Starts the application and sends every unhandled failure through one report path. Main reads an
 * optional first argument and creates the language package that both exception handlers take their
 * texts from. It then hooks the UI-thread and app-domain exception events and runs main_window.
 * Each handler appends the exception to a desktop log file and shows a Yes/No dialog with the
 * message and stack trace. It can then e-mail a report through EmailService, and it exits the
 * application either way. The log writers are public, so Setup logs its own caught exceptions to
 * the same file.
 */
#region using

using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using ZedGraph;
using System.Globalization;
using System.Media;


using USB_link.ErrorService;
using MessageBoxExt;

#endregion

namespace USB_link
{
    /// <summary>
    /// This class handles the error and possible error when the application is starting
    /// from the host.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Read by both exception handlers. Main assigns it before hooking them, so a handler
        /// always finds it set.
        /// </summary>
        static USB_link.SprogPakke.ISprogPakke sporgpakke;
        


        /// <summary>
        /// Built from %USERPROFILE%\DESKTOP, so UnhandledExceptionLog.log sits on the current
        /// user's desktop; both log writers append to this one file.
        /// </summary>
        static string LogFilePath = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\DESKTOP") +
                                    "\\UnhandledExceptionLog.log"; 
               
        /// <summary>
        /// The main entry point for the application.
        /// </summary>  
        [STAThread]
        static void Main(string[] args)
        {
            bool debug = false;
            // With no arguments, args[0] throws IndexOutOfRangeException; the catch only writes it
            // to debug output and debug stays false.
            try
            {
                string parameter = args[0].Trim();

                // Trimming and lower-casing make " DEBUG " and "Debug" match as well; any other
                // argument leaves debug false.
                parameter = parameter.ToLower();

                if (parameter.CompareTo("debug") == 0)
                {
                    debug = true;
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLine("Main" + ex.Message.ToString() + "\n");
            }

            // The package must exist before the handlers are registered, because indexing its
            // message table is their first step.
            sporgpakke = new USB_link.SprogPakke.ProgramSprogPakke();
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);



            main_window mw = new main_window(debug);

            Application.Run(mw);

        }


        /// <summary>
        /// Sets the language setting to the culture of the current thread.
        /// </summary>
        private static void SetLanaguageAtInstallation()
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;

            // The culture is held only in memory until Settings.Default.Save runs, as Setup's
            // Update button does.
            USB_link.Properties.Settings.Default.Languag = ci;
        }

        /// <summary>
        /// This method handles the log file and append the exceptioons whenever 
        /// something unexpected happends.
        /// </summary>
        /// <param name="ExceptionObject"></param>
        public static void StandardExceptionMessageLog(Exception ExceptionObject)
        {
            // Any failure to open or write the log ends in a message box rather than an exception,
            // so a logging failure inside an exception handler raises no second exception.
            try
            {
                // File open; the using closes it also when a write fails.
                using (StreamWriter writer = File.AppendText(LogFilePath))
                {
                    string logdate = DateTime.Now.ToString();

                    // Each entry has a dashed separator, then the local time with the product
                    // version, then the message and the stack trace, each ending in CRLF.
                    writer.Write("---------------------------------------------\r\n");
                    writer.Write(logdate + " - Version:" + Application.ProductVersion + "\r\n");
                    writer.Write(ExceptionObject.Message + "\r\n");
                    writer.Write(ExceptionObject.StackTrace + "\r\n");

                    writer.Flush();
                    writer.Close();
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Excetion Log could not be accessed");
            }
            catch
            {
                MessageBox.Show("Critical Error - Please contact distributor");
            }
        }

        /// <summary>
        /// This method writes an exception with its name to the dedicated log file.
        /// </summary>
        /// <param name="ExceptionObject">Standard Exception method</param>
        /// <param name="ExceptionName">Related to language</param>
        public static void StandardExceptionMessageLog(Exception ExceptionObject, string ExceptionName)
        {
            // Same entry layout as the one-argument overload, with the caller's name line added
            // between the header and the message. The handlers pass entry 1 of the language table
            // here.
            try
            {
                // File open; the using closes it also when a write fails.
                using (StreamWriter writer = File.AppendText(LogFilePath))
                {
                    string logdate = DateTime.Now.ToString();

                    writer.Write("---------------------------------------------\r\n");
                    writer.Write(logdate + " - Version:" + Application.ProductVersion + "\r\n");
                    writer.Write(ExceptionName + "\r\n");
                    writer.Write(ExceptionObject.Message + "\r\n");
                    writer.Write(ExceptionObject.StackTrace + "\r\n");

                    writer.Flush();
                    writer.Close();
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Excetion Log could not be accessed");
            }
            catch
            {
                MessageBox.Show("Critical Error - Please contact distributor");
            }
        }


        /// <summary>
        /// Handles exceptions that Application.ThreadException does not receive, with the same
        /// steps: log, dialog, optional report and exit.
        /// </summary>
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            String[] Language_Pkg = sporgpakke.Get_language_table_for_Messages(); // get language pkg
            DialogResult askUserAction = DialogResult.No;
            // Entries used: 0 is the fallback dialog text, 1 the name line written to the log, 2
            // the prefix placed before the exception details, and 3 the dialog title.
            String msgBoxTxt = Language_Pkg[0];
            Exception exceptEvent = (Exception)e.ExceptionObject;

            try
            {
                Program.StandardExceptionMessageLog(exceptEvent, Language_Pkg[1]);
                msgBoxTxt = Language_Pkg[2]+"\n\n" + exceptEvent.Message+ "\n\n" + exceptEvent.StackTrace;
            }
            finally
            {
                // Because this runs in finally, the dialog appears even if building the detailed
                // text throws; the text then stays at the fallback entry 0.
                askUserAction = MessageBoxExtended.Show(msgBoxTxt, Language_Pkg[3], MessageBoxExtendedButtons.YesNo);

                if (askUserAction == DialogResult.Yes)
                {
                    CreateMessageAndSend(exceptEvent);
                }

                // The application exits whether or not the report was sent; the send result is not
                // checked.
                Application.Exit();
            }
        }

        /// <summary>
        /// This method manages when unhandled exception occures and 
        /// determaine whether the exception is to be trapped by running
        /// through decision tree details concerned wether it is in safemode 
        /// or in development mode. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            String[] Language_Pkg = sporgpakke.Get_language_table_for_Messages(); // get language pkg
            DialogResult askUserAction = DialogResult.No;
            String msgBoxTxt = Language_Pkg[0];            
            Exception exceptEvent = e.Exception;
            

            try
            {
                Program.StandardExceptionMessageLog(e.Exception, Language_Pkg[1]);
                msgBoxTxt = Language_Pkg[2] + ":\n\n" + exceptEvent.Message +
                                            "\n\n" + exceptEvent.StackTrace;
            }
            finally 
            {
                askUserAction = MessageBoxExtended.Show(msgBoxTxt, Language_Pkg[3], MessageBoxExtendedButtons.YesNo);

                if (askUserAction == DialogResult.Yes)
                {
                    CreateMessageAndSend(exceptEvent);
                }

                Application.Exit();
            }
        }

        /// <summary>
        /// Builds the report and returns whether it was sent. Any exception while building it
        /// yields false, so the handlers calling this get no exception from here.
        /// </summary>
        private static Boolean CreateMessageAndSend(Exception exception)
        {
            try
            {
                string Subject;
                string Body;

                // The subject is a fixed label, the date as yyyy-MM-dd, the time of day and the
                // exception's type name, e.g. ending in NullReferenceException.
                Subject = "Handy Polaris 2  " + DateTime.Now.ToString("yyyy-MM-dd") + " " +
                          DateTime.Now.TimeOfDay.ToString() + "  " + exception.GetType().Name;
                Body = exception.Message + "\n \n \n" + exception.StackTrace;

                return SendErrorEmailTilJalrezo(Subject, Body);
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when SendMessage returns without throwing; any exception becomes
        /// false.
        /// </summary>
        private static Boolean SendErrorEmailTilJalrezo(string subject, string body)
        {
            try
            {
                IMessageService emailService = new EmailService();

                emailService.SendMessage(subject, body);

                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
