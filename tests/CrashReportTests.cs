using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using USB_link.Properties;
using Xunit;

namespace USB_link.Tests
{
    public class CrashReportTests
    {
        private static Exception Thrown()
        {
            try
            {
                throw new FormatException("Input string was not in a correct format.");
            }
            catch (Exception e)
            {
                return e;
            }
        }

        private static string[] Mails(string dir)
        {
            string folder = Path.Combine(dir, "mail");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).ToArray() : new string[0];
        }

        [Fact]
        public void AReportReachesTheMailServerWithTheSubjectAndBodyTheProgramBuilds()
        {
            string dir = Ui.TempFile("smtp_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", Path.Combine(Ui.Root, "stubs", "smtp_standin.py") + " --dir " + dir);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables.Remove("LD_PRELOAD");
            using (Process smtp = Process.Start(start))
            {
                try
                {
                    Assert.Contains("SMTP on localhost:587", smtp.StandardOutput.ReadLine());
                    Settings.Default["SmtpHost"] = "localhost";
                    Exception error = Thrown();

                    Ui.Call(typeof(Program), "CreateMessageAndSend", error);

                    Assert.True(SpinWait.SpinUntil(() => Mails(dir).Length == 1, 10000), "no mail arrived");
                    string mail = File.ReadAllText(Mails(dir)[0]);
                    Assert.Matches(@"Subject: Handy Polaris 2  \d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d+  FormatException\r?\n", mail);
                    Assert.Contains("To: support@examplecorp.example", mail);
                    Assert.Contains(error.Message + "\n \n \n", mail.Replace("\r\n", "\n"));
                    Assert.Contains("CrashReportTests.Thrown", mail);
                }
                finally
                {
                    Settings.Default["SmtpHost"] = "smtp.gmail.com";
                    smtp.Kill();
                }
            }
        }

        [Fact]
        public void AnUnhandledExceptionIsLoggedAndTheBoxAsksInEnglish()
        {
            string logFile = Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), "DESKTOP", "UnhandledExceptionLog.log");
            if (File.Exists(logFile)) File.Delete(logFile);
            Ui.FreshSettings();
            typeof(Program).GetField("sporgpakke", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new SprogPakke.ProgramSprogPakke());
            string caption = null;

            Ui.Run(() =>
            {
                using (Ui.OnDialogs(form => (caption = form.Text) != null && Ui.Click(form, "No")))
                    Program.Application_ThreadException(null, new ThreadExceptionEventArgs(Thrown()));
                // Application.Exit at the end of the handler posts a quit message; it is taken here,
                // so that it ends no later test's dialog.
                Ui.Pump(300);
            });

            Assert.Equal("Application Error", caption);
            string[] log = File.ReadAllLines(logFile);
            Assert.Equal(new[] { "Unhandled Thread Exception", "Input string was not in a correct format." }, log.Skip(2).Take(2));
        }
    }
}
