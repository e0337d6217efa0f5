/*
 * Drives the real main window on the shared UI thread. Settings are loaded for a mall, then
 * private menu items are clicked, private handlers are invoked and private fields are read through
 * TestEnvironment's reflection helpers, while modal dialogs are answered by timers. Values
 * captured inside the UI action are asserted after OnUiThread returns. Some checks read what the
 * program wrote elsewhere, such as today's log and printed PDFs.
 */
using AccredGenerator.model;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AccredGenerator.Tests
{
    /// <summary>
    /// The jobs of the main window that a user starts: start and exit, the status bar, the update
    /// dialog and the manual generation with the printed Z-read.
    /// </summary>
    public class WindowJobsTests
    {
        [Fact]
        public void StartsBehindTheUpdateCheckAndExitsFromTheTrayOnlyWithPermission()
        {
            TestEnvironment.LoadSettings(MallKeyword.SHANGRILA, DateTime.Today, "StartupUpdate=1");
            bool hiddenAfterCancel = false, trayIconDisposed = false;
            System.Collections.Generic.List<string> answered = null;
            TestEnvironment.OnUiThread(() =>
            {
                int permissions = 0;
                // The ternary applies to the whole && expression, so permissions counts only
                // PermissionForms. The first one is cancelled and later ones are allowed. frmLoad
                // is left open and unlisted, and every other form gets OK.
                answered = TestEnvironment.AnswerDialogs(form => form is frmLoad ? DialogResult.None : form is PermissionForm && ++permissions == 1 ? DialogResult.Cancel : DialogResult.OK);
                // The user's steps, one a tick: Exit, refused; the tray icon's double-click; Exit, allowed.
                int step = 0;
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
                user.Interval = 300;
                user.Tick += (sender, e) =>
                {
                    AccredGenerator main = Application.OpenForms.OfType<AccredGenerator>().FirstOrDefault();
                    // Steps wait for the main window, and step 1 also waits until the answerer has
                    // met a PermissionForm.
                    if (main == null || step == 1 && permissions == 0)
                        return;
                    ToolStripMenuItem exit = TestEnvironment.Field<ToolStripMenuItem>(main, "exitToolStripMenuItem");
                    switch (step++)
                    {
                        case 0:
                            exit.PerformClick();
                            break;
                        case 1:
                            hiddenAfterCancel = !main.Visible;
                            // The handler is called directly with null sender and arguments.
                            TestEnvironment.Call(main, "NotifyIcon1_MouseDoubleClick", null, null);
                            break;
                        case 2:
                            // Stopping first keeps the timer from running further steps after the
                            // final Exit.
                            user.Stop();
                            // Left to its finalizer, the tray icon keeps the process from ending.
                            TestEnvironment.Field<NotifyIcon>(main, "notifyIcon1").Disposed += (s, a) => trayIconDisposed = true;
                            exit.PerformClick();
                            break;
                    }
                };
                user.Start();

                // Main runs on this UI thread, so the timers above tick only while it pumps
                // messages, and OnUiThread returns once Main returns.
                typeof(AccredGenerator).Assembly.GetType("AccredGenerator.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            });

            // One entry for the refused Exit and one for the allowed Exit.
            Assert.Equal(new[] { "PermissionForm: Permission", "PermissionForm: Permission" }, answered);
            Assert.True(hiddenAfterCancel);
            Assert.True(trayIconDisposed);
            Assert.Contains("[" + Process.GetCurrentProcess().Id + "] [STATUS] Exit", TestEnvironment.LogText());
        }

        [Fact]
        public void StatusBarShowsTheConnectionAndFetchesAgainOnReconnecting()
        {
            TestEnvironment.LoadSettings(MallKeyword.RLC, DateTime.Today);
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    ToolStripStatusLabel status = TestEnvironment.Field<ToolStripStatusLabel>(form, "tssStatus");
                    dailydata today = TestEnvironment.Field<BindingList<dailydata>>(form, "dailydatalist")[0];
                    string uri = globalvariables.Uri;

                    // FreePort gives a port where nothing listens, so the fetch fails.
                    globalvariables.Uri = "http://127.0.0.1:" + TestEnvironment.FreePort() + "/business/tenant/oldintegration";
                    TestEnvironment.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    Assert.Equal("OFFLINE", status.Text);
                    // Overwriting the value shows that the next tick really fetched again.
                    today.TotalSales = "stale";

                    globalvariables.Uri = uri;
                    TestEnvironment.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    Assert.Equal("ONLINE", status.Text);
                    // These are dailysales for terminals 1 and 2: 1000.25 × 1 and 1000.25 × 2.
                    Assert.Equal("POS1: 1,000.25" + Environment.NewLine + "POS2: 2,000.50", today.TotalSales);
                    Assert.Equal(Color.LawnGreen, TestEnvironment.Field<DataGridView>(form, "dgvMainDisplay").Rows[0].DefaultCellStyle.BackColor);
                    Assert.Single(TestEnvironment.Field<System.Collections.Generic.List<filedata>>(form, "fileDataList"));
                }
            });
        }

        [Fact]
        public void F1OpensTheUpdateDialogWithProductAndVersion()
        {
            TestEnvironment.LoadSettings(MallKeyword.SM, DateTime.Today);
            string details = null;
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    // The dialog must hold exactly one Label, or Single throws. Its text is
                    // captured and the dialog is cancelled.
                    TestEnvironment.AnswerDialogs(dialog =>
                    {
                        details = dialog.Controls.OfType<Label>().Single().Text;
                        return DialogResult.Cancel;
                    });
                    TestEnvironment.Call(form, "AccredGenerator_KeyDown", form, new KeyEventArgs(Keys.F1));
                }
            });

            Assert.Equal("AccredGenerator\r\n1.0.0", details);
        }

        [Fact]
        public void ManualGenerationWithPrintingPrintsTheConsolidatedZRead()
        {
            // Two days ago both terminals have sales, because terminal 2 lacks only the day four
            // days back.
            DateTime day = DateTime.Today.AddDays(-2);
            TestEnvironment.LoadSettings(MallKeyword.AYALALAND, DateTime.Today);
            string pdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
            // The one-second margin keeps PDFs from this run included when file timestamps are
            // coarse.
            DateTime started = DateTime.Now.AddSeconds(-1);
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    var answered = TestEnvironment.AnswerDialogs(dialog => DialogResult.OK);
                    TestEnvironment.Field<DateTimePicker>(form, "dtpDate").Value = day;
                    TestEnvironment.Field<DateTimePicker>(form, "dateTimeTo").Value = day;
                    TestEnvironment.Field<ComboBox>(form, "cbGenType").SelectedIndex = 1;

                    TestEnvironment.Call(form, "btnGenerate_Click", null, EventArgs.Empty);

                    Assert.Equal(new[] { "Form: Result" }, answered);
                }
            });

            Assert.Contains("[" + day.ToString("yyyy-MM-dd") + "] SUCCESS Manual", TestEnvironment.LogText());
            string slip = "";
            // The PDF is produced outside the UI call, so this polls up to 120 × 500 ms, that is
            // 60 s, until the slip is complete.
            for (int i = 0; i < 120 && !slip.Contains("END OF REPORT"); i++)
            {
                Thread.Sleep(500);
                if (Directory.Exists(pdfFolder))
                    slip = string.Concat(Directory.GetFiles(pdfFolder, "*.pdf").Where(x => File.GetLastWriteTime(x) >= started).Select(PdfText));
            }
            Assert.Contains("CONSOLIDATED REPORT Z-READ", slip);
            // The consolidated total is 1,000.25 + 2,000.50 = 3,000.75, and the count is 10 + 20 =
            // 30.
            Assert.Matches(@"Daily Sales +3,000\.75", slip);
            Assert.Matches(@"Transaction Count +30", slip);
            Assert.Contains("DATE: " + day.ToString("MM/dd/yyyy"), slip);
        }

        private static string PdfText(string path)
        {
            // pdftotext writes the layout-preserving text to standard output ("-"). That output is
            // read fully before WaitForExit so a full pipe can't stall the process.
            using (Process process = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }
    }
}
