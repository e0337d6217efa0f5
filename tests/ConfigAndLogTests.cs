/*
 * Checks two things: how settings load through ConfigGetter into the globalvariables statics, and
 * the dated file that Logger writes. The tests share those statics, so each test loads its own
 * settings first. The write-back test restores settingspathtemp and clears
 * ConfigGetter.missingsettings in a finally block, so later tests start clean.
 */
using AccredGenerator.helpers;
using AccredGenerator.model;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace AccredGenerator.Tests
{
    public class ConfigAndLogTests
    {
        [Fact]
        public void CompleteSettingsAndDevicesLoadIntoGlobalVariables()
        {
            // The extra lines are passed as settings, and the test expects Interval 45 and
            // StartupUpdate true (from 1). The date argument is expected back as FirstSalesData.
            string folder = TestEnvironment.LoadSettings(MallKeyword.RLC, new DateTime(2026, 3, 4), "Interval=45", "StartupUpdate=1");

            Assert.Equal(MallKeyword.RLC, globalvariables.MallKey);
            Assert.Equal("C-1", globalvariables.ContractNo);
            Assert.Equal("ABCD1234", globalvariables.TenantNoAcctNo);
            Assert.Equal(folder, globalvariables.LocalDrivePath);
            Assert.Equal(45, globalvariables.Interval);
            Assert.True(globalvariables.StartupUpdate);
            Assert.Equal(new DateTime(2026, 3, 4), globalvariables.FirstSalesData);
            // Both devices are expected in the order the settings give them.
            Assert.Equal(new[] { "POS-1", "POS-2" }, globalvariables.deviceslist.ConvertAll(x => x.DeviceID));
            Assert.Equal("TOKEN-2", globalvariables.deviceslist[1].Token);
            Assert.True(File.Exists(folder + "iniuser.txt"));
        }

        [Fact]
        public void BlankLinesAndBadNumbersLoadAndOnlyAbsentSettingsAreWrittenBack()
        {
            string folder = TestEnvironment.LoadSettings(MallKeyword.SM, DateTime.Today);
            // Drops ContractNumber, sets PrintReceiptBuffer to the non-number abc and appends a
            // blank line, so the settings file is damaged in three ways at once.
            File.WriteAllLines(globalvariables.settingspath, File.ReadAllLines(globalvariables.settingspath).Where(x => !x.StartsWith("ContractNumber=")).Select(x => x == "PrintReceiptBuffer=0" ? "PrintReceiptBuffer=abc" : x).Concat(new[] { "" }));
            string temp = globalvariables.settingspathtemp;
            // A folder that doesn't exist: the write-back fails before it restarts the program.
            globalvariables.settingspathtemp = folder + "none/config.txt";
            try
            {
                Assert.True(ConfigGetter.GetConfigDetails());
                // Only the dropped key counts as missing; the malformed number and the blank line
                // load without complaint.
                Assert.Equal(new[] { "ContractNumber" }, ConfigGetter.missingsettings.Keys);
            }
            finally
            {
                globalvariables.settingspathtemp = temp;
                ConfigGetter.missingsettings.Clear();
            }
        }

        [Fact]
        public void SettingsWithoutMallKeywordAreRefused()
        {
            string path = Path.Combine(TestEnvironment.WorkFolder, "nomall.txt");
            File.WriteAllLines(path, new[] { "MallCode=11", "TenantName=TENANT" });
            globalvariables.settingspath = path;

            // A settings file with no mall keyword makes the load return false.
            Assert.False(ConfigGetter.GetConfigDetails());
        }

        [Fact]
        public void LoggerAppendsStampedLinesToTheDatedFile()
        {
            // A fresh folder for each run, so the file holds only these two lines.
            string folder = Path.Combine(TestEnvironment.WorkFolder, "log" + Guid.NewGuid().ToString("N")) + "/";
            Logger logger = new Logger(folder, "TEST_");
            logger.AppendDateToFileName = true;
            logger.ShowDateTime = true;
            logger.ShowProcessId = true;

            logger.Write("first");
            logger.Write("second");

            string[] lines = File.ReadAllLines(folder + "TEST_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
            Assert.Equal(2, lines.Length);
            // With all three options on, a line reads as date, time, bracketed process id and then
            // the message.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} \[\d+\] second$", lines[1]);
        }
    }
}
