/*
 * Checks the files AccredGenerator writes for a day, one mall at a time. Each test loads settings
 * for a mall with TestEnvironment.LoadSettings, then builds the main window on the UI thread with
 * TestEnvironment.OnUiThread. It then reads the status that IsCompleteFilesOfTheDay returns, or
 * inspects the files and log left in the settings folder. The FTP tests start a local pyftpdlib
 * server as a child process and kill it afterwards.
 */
using AccredGenerator.enums;
using AccredGenerator.model;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace AccredGenerator.Tests
{
    /// <summary>
    /// The day's files, written when the main window generates its unsent days at start.
    /// </summary>
    public class GenerationTests
    {
        /// <summary>
        /// Taken once when the class loads, so every test in a run checks the same day even if the
        /// run crosses midnight.
        /// </summary>
        private static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

        /// <summary>
        /// The one-character month and two-digit day of MEGAWORLD's and FILINVEST's extensions.
        /// </summary>
        private static string Extension(DateTime date)
        {
            // Months 1 to 9 map to their digit and 10 to 12 map to A, B and C. March 4 gives 304
            // and December 25 gives C25.
            return "123456789ABC"[date.Month - 1] + date.ToString("dd");
        }

        /// <summary>
        /// In the name pattern, {0} is the day, {1} its year and {2} its Extension. For RLC on
        /// 2026-03-04 the path is 2026/12340304.021 under the settings folder.
        /// </summary>
        [Theory]
        [InlineData(MallKeyword.SM, "{0:MMddyyyy}.txt", "11,ABCD1234,22,SAP,01,11000.25,")]
        [InlineData(MallKeyword.RLC, "{1}/1234{0:MMdd}.021", "03000000002,175.50")]
        [InlineData(MallKeyword.FILINVEST, "HTENA011.{2}", "0415\n0560000\n066")]
        [InlineData(MallKeyword.MEGAWORLD, "{1}/SABCD001.{2}", "021\n03{0:MMddyyyy}\n041000000")]
        [InlineData(MallKeyword.SHANGRILA, "{1}/{0:MMddyyyy}.txt", "01 \"ABCD1234\" {0:MM/dd/yyyy} 10:00 800.50")]
        public void EachMallWritesTheFilesItsAccreditationLooksFor(MallKeyword mall, string name, string expected)
        {
            string folder = TestEnvironment.LoadSettings(mall, Yesterday);
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    // Building the form generates the unsent days, so by now yesterday's files
                    // should exist and its status should read Sent.
                    Assert.Equal(Status.Sent, form.IsCompleteFilesOfTheDay(Yesterday).Key);
                }
            });

            string text = File.ReadAllText(folder + string.Format(name, Yesterday, Yesterday.Year, Extension(Yesterday)));
            Assert.Contains(string.Format(expected, Yesterday), text);
            if (mall == MallKeyword.SM)
            {
                // A single line break is expected in the SM text, and a Z flag file named by
                // yyMMdd marks the day as delivered.
                Assert.Equal(2, text.Split('\n').Length);
                Assert.True(File.Exists(folder + "Z" + Yesterday.ToString("yyMMdd") + ".flg"));
            }
        }

        [Fact]
        public void WrongTokenFailsTheDayAndWritesNoFile()
        {
            string folder = TestEnvironment.LoadSettings(MallKeyword.SHANGRILA, Yesterday);
            // Spoiling the token of the second device is expected to fail the whole day, even
            // though the first device is still good.
            globalvariables.deviceslist[1].Token = "WRONG";
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    Assert.Equal(Status.Unsent, form.IsCompleteFilesOfTheDay(Yesterday).Key);
                }
            });

            // No year folder is created for the day, and the failure is logged with the date in
            // brackets.
            Assert.False(Directory.Exists(folder + Yesterday.Year));
            Assert.Contains("[" + Yesterday.ToString("yyyy-MM-dd") + "] FAILED Auto", TestEnvironment.LogText());
        }

        [Fact]
        public void DayStatusFollowsTheFilesPresent()
        {
            string folder = TestEnvironment.LoadSettings(MallKeyword.MEGAWORLD, Yesterday);
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    Assert.Equal(Status.Sent, form.IsCompleteFilesOfTheDay(Yesterday).Key);
                    // Discount lines with zero amounts are still written.
                    Assert.Contains("DISC5,DISCOUNT 5, 0.00\nDISC6,DISCOUNT 6, 0.00", File.ReadAllText(folder + Yesterday.Year + "/DABCD001." + Extension(Yesterday)));
                    File.Delete(folder + Yesterday.Year + "/HABCD001." + Extension(Yesterday));
                    // With one of the day's files deleted the day reads InComplete; with every
                    // file of the day's extension deleted it reads Unsent.
                    Assert.Equal(Status.InComplete, form.IsCompleteFilesOfTheDay(Yesterday).Key);
                    Directory.GetFiles(folder + Yesterday.Year, "*." + Extension(Yesterday)).ToList().ForEach(File.Delete);
                    Assert.Equal(Status.Unsent, form.IsCompleteFilesOfTheDay(Yesterday).Key);
                }
            });
        }

        [Fact]
        public void AyalalandDbfTablesReadBackAsWritten()
        {
            string folder = TestEnvironment.LoadSettings(MallKeyword.AYALALAND, Yesterday);
            // Building and disposing the form is enough to generate the day's files.
            TestEnvironment.OnUiThread(() => new AccredGenerator().Dispose());
            string stem = folder + Yesterday.Year + "/ABC" + Yesterday.ToString("MMdd");

            Assert.Contains(Yesterday.ToString("MM/dd/yyyy") + ",20000.00,22000.50,2000.50,", File.ReadAllText(folder + Yesterday.Year + "/ABCD1234" + Yesterday.ToString("MMdd") + ".txt"));
            byte[] daily = File.ReadAllBytes(stem + ".DBF");
            Assert.Equal(3, daily[0]);
            // The header keeps the record count at byte 4, the header length at 8 and the record
            // length at 10. 21 columns give 32 + 21 * 32 + 1 = 705 header bytes.
            Assert.Equal(2, BitConverter.ToInt32(daily, 4));
            Assert.Equal(32 + 21 * 32 + 1, BitConverter.ToInt16(daily, 8));
            Assert.Equal(247, BitConverter.ToInt16(daily, 10));
            Assert.Equal("OLDGT", Encoding.ASCII.GetString(daily, 64, 11).TrimEnd('\0'));
            // The second descriptor starts at byte 64. It is read from offset 11: type N, four
            // zero bytes, length 15 and 2 decimals.
            Assert.Equal(new byte[] { (byte)'N', 0, 0, 0, 0, 15, 2 }, daily.Skip(64 + 11).Take(7));
            // The column terminator is the last header byte, 705 - 1 = 704.
            Assert.Equal(0x0D, daily[704]);
            // The second record starts after the header and one 247-byte record. It opens with the
            // space of a live record and the date as yyyyMMdd, with numbers right-aligned.
            string second = Encoding.ASCII.GetString(daily, 705 + 247, 247);
            Assert.StartsWith(" " + Yesterday.ToString("yyyyMMdd") + "       20000.00       22000.50    2000.50", second);
            Assert.EndsWith("  2", second);
            // Two records plus the end mark: 705 + 2 * 247 + 1 bytes.
            Assert.Equal(705 + 2 * 247 + 1, daily.Length);
            Assert.Equal(0x1A, daily[daily.Length - 1]);

            byte[] hourly = File.ReadAllBytes(stem + "H.DBF");
            Assert.Equal(48, BitConverter.ToInt32(hourly, 4));
            short headerLength = BitConverter.ToInt16(hourly, 8);
            // Hourly records are 52 bytes long, so headerLength + 4 * 52 is where the fifth record
            // starts.
            Assert.Equal(" " + Yesterday.ToString("yyyyMMdd") + "10:00     400.25        4TENANT           1", Encoding.ASCII.GetString(hourly, headerLength + 4 * 52, 52));
        }

        [Fact]
        public void TimedRunCatchesUpMissedDaysThenWaitsForTomorrow()
        {
            string folder = TestEnvironment.LoadSettings(MallKeyword.RLC, DateTime.Today.AddDays(-2));
            // A drive path without its trailing separator: the year folders sit beside it, ini.txt in it.
            globalvariables.LocalDrivePath = folder.TrimEnd('/');
            string years = globalvariables.LocalDrivePath + DateTime.Today.Year;
            TestEnvironment.OnUiThread(() =>
            {
                using (AccredGenerator form = new AccredGenerator())
                {
                    // The unsent days generated at start, newest first, leave the marker at today.
                    Assert.Equal("lastdategenerated=" + DateTime.Today.ToString("yyyy-MM-dd"), File.ReadAllText(folder + "ini.txt"));
                    // Moving the marker back three days and deleting the year folder sets up a
                    // catch-up pass for today and the three days before it.
                    File.WriteAllText(folder + "ini.txt", "lastdategenerated=" + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
                    Directory.Delete(years, true);

                    // Runs one timed pass directly by method name, with null sender and null
                    // arguments, on the UI thread.
                    TestEnvironment.Call(form, "backgroundWorker1_DoWork", null, null);

                    // Range(0, 4) covers today back to three days ago, and every one of those days
                    // must be regenerated.
                    Assert.All(Enumerable.Range(0, 4), x => Assert.Equal(Status.Sent, form.IsCompleteFilesOfTheDay(DateTime.Today.AddDays(-x)).Key));
                    Assert.Equal("lastdategenerated=" + DateTime.Today.ToString("yyyy-MM-dd"), File.ReadAllText(folder + "ini.txt"));

                    Directory.Delete(years, true);
                    // With the marker already at today, a second pass generates nothing, so the
                    // deleted year folder stays gone.
                    TestEnvironment.Call(form, "backgroundWorker1_DoWork", null, null);
                    Assert.False(Directory.Exists(years));

                    // A date that doesn't parse counts as yesterday's: today alone is generated.
                    File.WriteAllText(folder + "ini.txt", "lastdategenerated=");
                    // The pass runs on another task with a 30-second limit, so a pass that waits
                    // instead of returning fails the test rather than hanging it.
                    Assert.True(Task.Run(() => TestEnvironment.Call(form, "backgroundWorker1_DoWork", null, null)).Wait(30000));
                    Assert.Equal(Status.Sent, form.IsCompleteFilesOfTheDay(DateTime.Today).Key);
                    Assert.Equal(Status.Unsent, form.IsCompleteFilesOfTheDay(DateTime.Today.AddDays(-1)).Key);
                }
            });
        }

        [Fact]
        public void FtpDeliveryUploadsTheDaysFile()
        {
            string ftpFolder = Path.Combine(TestEnvironment.WorkFolder, "ftp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ftpFolder);
            int port = TestEnvironment.FreePort();
            // pyftpdlib serves ftpFolder with anonymous write access (-w) on the chosen local
            // port. Its stderr is read and thrown away so the child never blocks on a full pipe.
            using (Process ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + ftpFolder) { UseShellExecute = false, RedirectStandardError = true }))
            {
                try
                {
                    ftp.ErrorDataReceived += (sender, e) => { };
                    ftp.BeginErrorReadLine();
                    // The server must accept connections before the form tries to upload.
                    WaitForPort(port);
                    string folder = TestEnvironment.LoadSettings(MallKeyword.SM, DateTime.Today, "FTPAddress=127.0.0.1:" + port, "FTPUserName=anonymous", "FTPPassword=accred@example");
                    TestEnvironment.OnUiThread(() => new AccredGenerator().Dispose());

                    string name = DateTime.Today.ToString("MMddyyyy") + ".txt";
                    // The uploaded copy is expected to be the local file with one more line break
                    // at the end.
                    Assert.Equal(File.ReadAllText(folder + name) + "\n", File.ReadAllText(Path.Combine(ftpFolder, name)));
                }
                finally
                {
                    // Killed in finally, so a failed assertion doesn't leave the FTP server
                    // running.
                    ftp.Kill();
                }
            }
        }

        [Fact]
        public void UndeliveredFilesFailTheDay()
        {
            // Two deliveries, each expected to leave the day InComplete: an FTP port on which
            // nothing is started, and a share path that doesn't exist.
            foreach (string delivery in new[] { "FTPAddress=127.0.0.1:" + TestEnvironment.FreePort(), "NetworkAddress=" + TestEnvironment.WorkFolder + "/noshare" })
            {
                TestEnvironment.LoadSettings(MallKeyword.SM, DateTime.Today, delivery);
                TestEnvironment.OnUiThread(() =>
                {
                    using (AccredGenerator form = new AccredGenerator())
                    {
                        // The day's text file stands, its flag file doesn't.
                        Assert.Equal(Status.InComplete, form.IsCompleteFilesOfTheDay(DateTime.Today).Key);
                    }
                });
            }
        }

        /// <summary>
        /// Tries to connect up to 100 times, 100 ms apart (about ten seconds), and returns on the
        /// first success. If no attempt connects it returns silently and the test goes on.
        /// </summary>
        private static void WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
