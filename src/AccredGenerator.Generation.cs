/*
 * Turns each configured device's sales and hourly figures for one date into the current mall's
 * text files, then writes them to a dated folder and forwards them. GenerateTextFile first fetches
 * data for every device and stops at the first device without any. It then picks a formatter by
 * globalvariables.MallKey and collects file name and content pairs. A single loop writes each file
 * and sends it by FTP or to the network share. F1 on the form opens the update dialog.
 */
using ApplicationUpdater;
using AccredGenerator.enums;
using AccredGenerator.helpers;
using AccredGenerator.Properties;
using AccredGenerator.model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace AccredGenerator
{
    public partial class AccredGenerator : BaseForm
    {
        /// <summary>
        /// Writes the day's files of the mall from every device's sales and hourly data, in the
        /// folder IsCompleteFilesOfTheDay looks in, and hands each text file on by FTP or to the
        /// network share where those are set. Returns false when a device has no data for the
        /// day or a step throws. Type 1 also prints AYALALAND's consolidated Z-read.
        /// </summary>
        private bool GenerateTextFile(DateTime date, int type)
        {
            try
            {
                // Both lists are filled in deviceslist order, so index i in saleslist, hourlylist
                // and deviceslist always refers to the same device; the RLC, FILINVEST and
                // MEGAWORLD branches rely on this pairing.
                List<salesdata> saleslist = new List<salesdata>();
                List<hourly> hourlylist = new List<hourly>();
                foreach (devices device in globalvariables.deviceslist)
                {
                    // A "data" token that is JSON null returns false below. A response with no
                    // "data" key at all leaves sales null, and reading its Type throws, which the
                    // catch also turns into false.
                    JToken sales = ((JObject)getData(date, device, true))["data"];
                    // The hourly response is parsed a second time from the raw string; its Data is
                    // null when the "data" key is absent or null.
                    hourly hourlydata = JsonConvert.DeserializeObject<hourly>(getDataString(date, device, true));
                    // One device without data aborts the whole day, so no file is written for any
                    // device.
                    if (sales.Type == JTokenType.Null || hourlydata.Data == null)
                        return false;
                    saleslist.Add(sales.ToObject<salesdata>());
                    hourlylist.Add(hourlydata);
                }

                // The trailing slash is needed because file names are appended directly to path
                // below.
                string path = GetAccessPath(date) + "/";
                // CreateDirectory does nothing if the folder already exists, so a second run for
                // the same date writes into the same folder.
                Directory.CreateDirectory(path);
                // The name and the content of each text file of the day.
                Dictionary<string, string> files = new Dictionary<string, string>();
                // A MallKey with no case here, such as the default NONE, leaves files empty;
                // nothing is written or sent, and the method still returns true.
                switch (globalvariables.MallKey)
                {
                    case MallKeyword.SM:
                        // SM gets one file for all devices under terminal "0", with each device's
                        // formatted block joined by "\n"; two devices give two blocks separated by
                        // one newline.
                        files.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), string.Join("\n", saleslist.Select(x => SalesFormat(Accreditation.Format_SM(x, date)))));
                        break;
                    case MallKeyword.RLC:
                        // RLC gets one file per device, named with that device's TerminalNo. Two
                        // devices with the same TerminalNo make files.Add throw, and the method
                        // returns false.
                        for (int i = 0; i < saleslist.Count; i++)
                            files.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, globalvariables.deviceslist[i].TerminalNo, false), SalesFormat(Accreditation.Format_RLC(saleslist[i], date)));
                        break;
                    case MallKeyword.FILINVEST:
                        // FILINVEST gets a daily and an hourly file per device, so three devices
                        // produce six entries. Each formatter call receives only that device's
                        // hourly data.
                        for (int i = 0; i < saleslist.Count; i++)
                            foreach (enums.Type filetype in new[] { enums.Type.Daily, enums.Type.Hourly })
                                files.Add(Accreditation.GetTextFileName(date, filetype, globalvariables.deviceslist[i].TerminalNo, false), SalesFormat(Accreditation.Format_FILINVEST(saleslist[i], new List<hourly> { hourlylist[i] }, date, filetype)));
                        break;
                    case MallKeyword.MEGAWORLD:
                        // MEGAWORLD gets three combined files. SelectMany's index i pairs each
                        // device's sales with its own hourly data, and only the Discount file
                        // passes true as GetTextFileName's last argument.
                        foreach (enums.Type filetype in new[] { enums.Type.Daily, enums.Type.Hourly, enums.Type.Discount })
                            files.Add(Accreditation.GetTextFileName(date, filetype, "0", filetype == enums.Type.Discount), SalesFormat(saleslist.SelectMany((x, i) => Accreditation.Format_MEGAWORLD(x, new List<hourly> { hourlylist[i] }, date, filetype)).ToList()));
                        break;
                    case MallKeyword.SHANGRILA:
                        // SHANGRILA's formatter receives the full lists and returns the content of
                        // one combined daily file.
                        files.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), SalesFormat(Accreditation.Format_SHANGRILA(saleslist, hourlylist, date, enums.Type.Daily, false)));
                        break;
                    case MallKeyword.AYALALAND:
                        foreach (enums.Type filetype in new[] { enums.Type.Daily, enums.Type.Hourly })
                        {
                            // AYALALAND's formatter is called twice per file type, with false for
                            // the text file and true for the DBF content.
                            files.Add(Accreditation.GetTextFileName(date, filetype, "0", false), SalesFormat(Accreditation.Format_AYALALAND(saleslist, hourlylist, date, filetype, false)));
                            // The DBF is written here straight into path and never enters files,
                            // so it is neither sent by FTP nor copied to the network share.
                            CreateDBFFile(path, Accreditation.GetTextFileName(date, filetype, "0", true), filetype == enums.Type.Daily, Accreditation.Format_AYALALAND(saleslist, hourlylist, date, filetype, true));
                        }
                        break;
                }

                // Each file is written locally before it is sent. If a send throws, the remaining
                // entries are never written and the method returns false.
                foreach (KeyValuePair<string, string> file in files)
                {
                    MessageHelper.WriteAllLinesBetter(path + file.Key, file.Value);
                    if (globalvariables.FTPAddress != "")
                        SendViaFTP(file.Value, file.Key, date);
                    if (globalvariables.NetworkAddress != "")
                        SendViaNetwork(file.Value, file.Key, date);
                }

                // The SM flag file is named Z followed by the two-digit year, month and day, and
                // is written only after every sales file.
                if (globalvariables.MallKey == MallKeyword.SM)
                    MessageHelper.WriteAllLinesBetter(path + "Z" + date.ToString("yyMMdd") + ".flg");
                // Type 1 is cbGenType's second item, which only AYALALAND offers.
                if (type == 1)
                    Accreditation.PrintConsolidated(date, saleslist);
                return true;
            }
            catch
            {
                // Every exception ends up here as false, without its detail, and any files already
                // written stay on disk.
                return false;
            }
        }

        /// <summary>
        /// F1 opens the update dialog.
        /// </summary>
        private void AccredGenerator_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // The using block disposes the dialog once it closes; ShowDialog(this) makes it
                // modal over this form.
                using (UpdateForm updateForm = new UpdateForm())
                {
                    updateForm.ShowDialog(this);
                }
            }
        }
    }
}
