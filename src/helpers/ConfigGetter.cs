/*
 * Loads key=value settings from the file at globalvariables.settingspath into static properties of
 * globalvariables, giving a default to each absent key. GetConfigDetails parses the file into a
 * dictionary and fails only when the file or the mall keyword key is absent. Every defaulted key
 * is recorded through AddMissingSettings in the shared missingsettings dictionary. It also picks a
 * writable output folder and loads the device list through JsonHelper. When anything was recorded,
 * UpdateConfigTxt appends those keys to the file and restarts the application, so the next run
 * reads a complete file.
 */
using AccredGenerator.model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AccredGenerator.helpers
{
    public static class ConfigGetter
    {
        /// <summary>
        /// Maps a setting's written-back key to its default value as text. It is filled during
        /// GetConfigDetails and never cleared here, so entries last for the whole process, and Add
        /// rejects a name that is already present.
        /// </summary>
        public static Dictionary<string, string> missingsettings = new Dictionary<string, string>();

        /// <summary>
        /// Reads settings variable from txt and set those as global variables
        /// </summary>
        public static bool GetConfigDetails()
        {
            // Read all lines from settings.txt
            try
            {
                // Keys are lower-cased and trimmed, and values are trimmed. A line without '=' (a
                // blank line too) is skipped; a key that repeats in any letter case makes the
                // dictionary build throw, and the outer catch returns false.
                string[] txtconfig = System.IO.File.ReadAllLines(globalvariables.settingspath);

                // Create a dictionary for the settings for easy handling
                Dictionary<string, string> alltxtconfigdict = txtconfig.Where(l => l.Contains("=")).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(s => s[0].ToLower().Trim(), s => s[1].Trim());

                // Starting values for the TryParse calls below. A TryParse overwrites its out
                // variable even when parsing fails, so interval stays 30 only when its key is
                // absent.
                MallKeyword mallkeyword = MallKeyword.NONE;
                int interval = 30;

                #region Mandatory config
                try
                {
                    // Only an absent key reaches the catch and fails the whole load. An
                    // unrecognised value does not throw; TryParse leaves the enum's default value
                    // in mallkeyword and that is stored.
                    Enum.TryParse(alltxtconfigdict["accredmallkeyword"], out mallkeyword);
                    globalvariables.MallKey = mallkeyword;
                }
                catch
                {
                    // Returning here happens before any optional setting or default is assigned.
                    return false;
                }

                #endregion


                #region Optional Config
                // Every optional key follows the same pattern. The indexer throws
                // KeyNotFoundException for an absent key, and the catch assigns a default and
                // records the key with that default so it gets written back to the file.
                try { globalvariables.ContractNo = alltxtconfigdict["contractnumber"]; } catch { globalvariables.ContractNo = "123456789"; AddMissingSettings("ContractNumber", globalvariables.ContractNo); }
                try { globalvariables.MallCode = alltxtconfigdict["mallcode"]; } catch { globalvariables.MallCode = "11"; AddMissingSettings("MallCode", globalvariables.MallCode); }
                try { globalvariables.ClassCode = alltxtconfigdict["classcode"]; } catch { globalvariables.ClassCode = "11"; AddMissingSettings("ClassCode", globalvariables.ClassCode); }
                try { globalvariables.OutletNumber = alltxtconfigdict["outletnumber"]; } catch { globalvariables.OutletNumber = "01"; AddMissingSettings("OutletNumber", globalvariables.OutletNumber); }
                try { globalvariables.TradeCode = alltxtconfigdict["tradecode"]; } catch { globalvariables.TradeCode = "SAP"; AddMissingSettings("TradeCode", globalvariables.TradeCode); }
                try { globalvariables.SalesType = alltxtconfigdict["salestype"]; } catch { globalvariables.SalesType = "0001"; AddMissingSettings("SalesType", globalvariables.SalesType); }
                try { globalvariables.MachineNo = alltxtconfigdict["machineno"]; } catch { globalvariables.MachineNo = "123456789"; AddMissingSettings("MachineNo", globalvariables.MachineNo); }
                try { globalvariables.SerialNo = alltxtconfigdict["serialno"]; } catch { globalvariables.SerialNo = "123456789"; AddMissingSettings("SerialNo", globalvariables.SerialNo); }
                try { globalvariables.TenantNoAcctNo = alltxtconfigdict["tenantnoacctno"]; } catch { globalvariables.TenantNoAcctNo = "ABCD1234" ; AddMissingSettings("TenantNoAcctNo", globalvariables.TenantNoAcctNo); }
                try { globalvariables.SalesDepartment = alltxtconfigdict["salesdepartment"]; } catch { globalvariables.SalesDepartment = "SALESDEPT"; AddMissingSettings("SalesDepartment", globalvariables.SalesDepartment); }
                try { globalvariables.TenantName = alltxtconfigdict["tenantname"]; } catch { globalvariables.TenantName = "SAMPLENAME"; AddMissingSettings("TenantName", globalvariables.TenantName); }
                try { globalvariables.BusinessName = alltxtconfigdict["businessname"]; } catch { globalvariables.BusinessName = "SAMPLE NAME"; AddMissingSettings("BusinessName", globalvariables.BusinessName); }

                // Any failure in this block falls back to a per-user folder: an absent key, an
                // invalid path, or a failed directory creation or marker write. Writing the marker
                // file also serves as a check that the folder is writable.
                try
                {
                    string locdrivepath = "";
                    try
                    {
                        locdrivepath = alltxtconfigdict["localdrivepath"];
                    }
                    catch
                    {
                        // This message text is matched in the catch below to tell an absent key
                        // apart from other failures, because only an absent key is recorded as
                        // missing.
                        throw new ArgumentException("Key no found!");
                    }

                    if (!System.IO.Directory.Exists(locdrivepath))
                    {
                        System.IO.Directory.CreateDirectory(locdrivepath);
                    }
                    // The file name is appended directly, so the configured path needs a trailing
                    // separator. For example "D:/out/" yields "D:/out/iniuser.txt", while "D:/out"
                    // yields "D:/outiniuser.txt".
                    MessageHelper.WriteAllLinesBetter(locdrivepath + "iniuser.txt", new string[] { "All Rights Reserved 2019 @ Example Vendor Co" });

                    globalvariables.LocalDrivePath = locdrivepath;
                }
                catch(Exception ex)
                {
                    // Builds <ApplicationData>/<ProductName>/<MallKey>/ with backslashes turned
                    // into forward slashes, which keeps a separate fallback folder for each mall
                    // keyword. CreateDirectory does nothing when the folder already exists.
                    globalvariables.LocalDrivePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace(@"\", @"/") +"/"+ Application.ProductName + "/" + globalvariables.MallKey + "/";
                    System.IO.Directory.CreateDirectory(globalvariables.LocalDrivePath);
                    MessageHelper.WriteAllLinesBetter(globalvariables.LocalDrivePath + "iniuser.txt", new string[] { "All Rights Reserved 2019 @ Example Vendor Co" });
                    System.Windows.Forms.MessageBox.Show("Application generation path change to: \n " + globalvariables.LocalDrivePath);
                    // A bad or unwritable configured path still switches the folder but is not
                    // written back, so the file keeps its original value.
                    if (ex.Message == "Key no found!") { AddMissingSettings("LocalDrivePath", globalvariables.LocalDrivePath); }
                }

                // These settings default to an empty string, which is still recorded and written
                // back as a line such as "FTPAddress=".
                try { globalvariables.FTPAddress = alltxtconfigdict["ftpaddress"]; } catch { globalvariables.FTPAddress = ""; AddMissingSettings("FTPAddress", globalvariables.FTPAddress); }
                try { globalvariables.FTPUserName = alltxtconfigdict["ftpusername"]; } catch { globalvariables.FTPUserName = ""; AddMissingSettings("FTPUserName", globalvariables.FTPUserName); }
                try { globalvariables.FTPPassword = alltxtconfigdict["ftppassword"]; } catch { globalvariables.FTPPassword = ""; AddMissingSettings("FTPPassword", globalvariables.FTPPassword); }
                try { globalvariables.NetworkAddress = alltxtconfigdict["networkaddress"]; } catch { globalvariables.NetworkAddress = ""; AddMissingSettings("NetworkAddress", globalvariables.NetworkAddress); }
                try { globalvariables.NetworkUserName = alltxtconfigdict["networkusername"]; } catch { globalvariables.NetworkUserName = ""; AddMissingSettings("NetworkUserName", globalvariables.NetworkUserName); }
                try { globalvariables.NetworkPassword = alltxtconfigdict["networkpassword"]; } catch { globalvariables.NetworkPassword = ""; AddMissingSettings("NetworkPassword", globalvariables.NetworkPassword); }
                try { globalvariables.PrintReceiptFormat = alltxtconfigdict["printreceiptformat"]; } catch { globalvariables.PrintReceiptFormat = ""; AddMissingSettings("PrintReceiptFormat", globalvariables.PrintReceiptFormat); }
                // A present but non-numeric value also throws here and falls back to 0; only an
                // absent key is recorded as missing.
                try { globalvariables.PrintReceiptBuffer = Convert.ToInt32(alltxtconfigdict["printreceiptbuffer"]); } catch (KeyNotFoundException) { globalvariables.PrintReceiptBuffer = 0; AddMissingSettings("PrintReceiptBuffer", globalvariables.PrintReceiptBuffer); } catch { globalvariables.PrintReceiptBuffer = 0; }
                try { globalvariables.PrintReceiptActual = Convert.ToInt32(alltxtconfigdict["printreceiptactual"]); } catch (KeyNotFoundException) { globalvariables.PrintReceiptActual = 0; AddMissingSettings("PrintReceiptActual", globalvariables.PrintReceiptActual); } catch { globalvariables.PrintReceiptActual = 0; }
                try { globalvariables.PrintReceiptLimit = Convert.ToInt32(alltxtconfigdict["printreceiptlimit"]); } catch (KeyNotFoundException) { globalvariables.PrintReceiptLimit = 0; AddMissingSettings("PrintReceiptLimit", globalvariables.PrintReceiptLimit); } catch { globalvariables.PrintReceiptLimit = 0; }
                try { globalvariables.PrintReceiptLinespacing = Convert.ToInt32(alltxtconfigdict["printreceiptlinespacing"]); } catch (KeyNotFoundException) { globalvariables.PrintReceiptLinespacing = 0; AddMissingSettings("PrintReceiptLinespacing", globalvariables.PrintReceiptLinespacing); } catch { globalvariables.PrintReceiptLinespacing = 0; }
                // An absent key keeps interval at 30 and records it. A present but non-numeric
                // value makes TryParse set interval to 0 without throwing, so 0 is stored and
                // nothing is recorded.
                try { Int32.TryParse(alltxtconfigdict["interval"], out interval); globalvariables.Interval = interval; } catch { globalvariables.Interval = interval; AddMissingSettings("Interval", globalvariables.Interval); }

                #region Integration URIs
                
                try { globalvariables.Uri = alltxtconfigdict["uri"]; } catch { globalvariables.Uri = "https://sales-integration.example/business/tenant/oldintegration"; AddMissingSettings("Uri", globalvariables.Uri); }
                try { globalvariables.Uri2 = alltxtconfigdict["uri2"]; } catch { globalvariables.Uri2 = "https://sales-integration.example/business/mall/integrationh"; AddMissingSettings("Uri2", globalvariables.Uri2); }
                try { globalvariables.Uri3 = alltxtconfigdict["uri3"]; } catch { globalvariables.Uri3 = "https://sales-integration.example/business/mall/integration"; AddMissingSettings("Uri3", globalvariables.Uri3); }

                #endregion

                #region Market
                DateTime firstsalesdata;
                try
                {
                    // An unparseable date does not throw, because TryParse sets DateTime.MinValue.
                    // Only an absent key falls back to the current time, which is written back as
                    // yyyy-MM-dd.
                    DateTime.TryParse(alltxtconfigdict["firstsalesdata"], out firstsalesdata);
                    globalvariables.FirstSalesData = firstsalesdata;
                }
                catch { globalvariables.FirstSalesData = DateTime.Now; AddMissingSettings("FirstSalesData",globalvariables.FirstSalesData.ToString("yyyy-MM-dd")); }

                #endregion
                #region Updater
                try { globalvariables.UpdaterClientID = alltxtconfigdict["updaterclientid"]; } catch { globalvariables.UpdaterClientID = "YOUR_UPDATER_CLIENT_ID"; AddMissingSettings("UpdaterClientID", globalvariables.UpdaterClientID); }

                try { globalvariables.UpdaterURL = alltxtconfigdict["updaterurl"]; } catch { globalvariables.UpdaterURL = "apps.updater.example"; AddMissingSettings("UpdaterURL", globalvariables.UpdaterURL); }

                try { globalvariables.UpdaterClientSecret = alltxtconfigdict["updaterclientsecret"]; } catch { globalvariables.UpdaterClientSecret = "YOUR_UPDATER_CLIENT_SECRET"; AddMissingSettings("UpdaterClientSecret", globalvariables.UpdaterClientSecret); }

                // Only the exact value "1" enables the startup update, so "true" or "yes" read as
                // false. An absent key enables it and records "1".
                try { globalvariables.StartupUpdate = alltxtconfigdict["startupupdate"] == "1"; } catch { globalvariables.StartupUpdate = true; AddMissingSettings("StartupUpdate", "1"); }
                #endregion
                // This call has no inner try, so a failure to read or parse the device JSON
                // reaches the outer catch and the method returns false.
                globalvariables.deviceslist = JsonHelper.Deserialize<devices>(globalvariables.configpath);

                #endregion

                // After a successful rewrite UpdateConfigTxt ends the process. True is therefore
                // returned only when nothing was missing or the rewrite failed inside its own
                // catch.
                if (missingsettings.Count > 0)
                {
                    UpdateConfigTxt(txtconfig);
                }
                return true;
            }

            catch (Exception ex)
            {
                return false;
            }

        }

        private static void AddMissingSettings(string name, object e)
        {
            // Values are stored as text through ToString, so an int such as 30 is later written as
            // "Interval=30".
            missingsettings.Add(name,e.ToString());
        }

        /// <summary>
        /// Gets the DisplayName attribute of a global settings property
        /// </summary>
        /// <param name="name"></param> 
        /// <returns></returns>
        private static string GetDisplayName(string name) 
        {
            // GetProperty returns null for an unknown name, and Single throws unless exactly one
            // DisplayNameAttribute is found. So name must match a globalvariables property that
            // carries that attribute.
            return typeof(globalvariables).GetProperty(name).GetCustomAttributes(typeof(DisplayNameAttribute), true).Cast<DisplayNameAttribute>().Single().DisplayName;
        }
        /// <summary>
        /// Append missing settings in the settings.txt
        /// </summary>
        /// <param name="existinglines"></param> existing settings.txt lines
        private static void UpdateConfigTxt(string[] existinglines)
        {
            // Any failure in the write, swap or restart is swallowed. GetConfigDetails then
            // returns true with the defaults held in memory.
            try
            {
                // The lines read at load time are kept as they are, with their order, and the
                // missing keys are added after them.
                List<string> existinglineslist = existinglines.ToList();
                string[] lines = System.IO.File.ReadAllLines(globalvariables.settingspath);

                foreach (KeyValuePair<string, string> pair in missingsettings)
                {
                    // Keys keep the casing given to AddMissingSettings, for example
                    // "ContractNumber=123456789". The reader lowercases keys, so this line reads
                    // back as contractnumber.
                    existinglineslist.Add(pair.Key + "=" + pair.Value);
                }

                // Save changes to a text file
                System.IO.File.WriteAllLines(globalvariables.settingspathtemp, existinglineslist.ToArray());
                // The full content is written to the temp path first, so the settings file is
                // replaced only once the new content is on disk; Delete and Move then swap it in.
                System.IO.File.Delete(globalvariables.settingspath);
                System.IO.File.Move(globalvariables.settingspathtemp, globalvariables.settingspath);
                
                // Restart the application
                Application.Restart();
                // Restart launches a new instance, and exiting here stops this one, so the calling
                // code never continues with the defaulted settings.
                Environment.Exit(0);
            }
            catch
            {

            }

        }

    }
}
