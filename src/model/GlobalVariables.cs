/*
 * Holds the program's shared state. The devices class describes one point-of-sale device, and
 * globalvariables keeps static settings for the whole program. These cover the device list,
 * generation dates, resource file paths, updater credentials and the mall and POS settings with
 * their defaults. The DisplayName attributes give each setting a readable label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AccredGenerator.model
{
    /// <summary>
    /// The constructor sets all five properties. GenerateTextFile uses TerminalNo in RLC and
    /// FILINVEST file names, and the whole object is passed to the data fetch calls.
    /// </summary>
    public  class devices
    {
        public string DeviceID { get; set; }
        public string Token { get; set; }
        public string TerminalNo { get; set; }
        public string SerialNo { get; set; }
        public string BIRPermit { get; set; }

        public devices (string deviceID, string token, string terminalno, string serialno, string birpermit)
        {
            DeviceID = deviceID;
            Token = token;
            TerminalNo = terminalno;
            SerialNo = serialno;
            BIRPermit = birpermit;
        }
    }

    public static class globalvariables
    {
        #region RUNTIME VARIABLES

        /// <summary>
        /// The list has no initializer and stays null until it is assigned. GenerateTextFile
        /// iterates it, so a null list makes that method return false.
        /// </summary>
        public static List<devices> deviceslist { get; set; }

        /// <summary>
        /// Until set, this holds DateTime.MinValue, the default for the type.
        /// </summary>
        [DisplayName("Last Date Generated")] public static DateTime LastDateGenerated { get; set; }
        [DisplayName("First Sales Data")] public static DateTime FirstSalesData { get; set; }
        #endregion

        #region INITIALIZATION VARIABLES
        /// <summary>
        /// All three paths sit under the resources folder beside the executable.
        /// </summary>
        public static string settingspathtemp = Application.StartupPath + @"/resources/tempconfig.txt";
        public static string settingspath = Application.StartupPath + @"/resources/config.txt";
        public static string configpath = Application.StartupPath + @"/resources/config.json";
        #endregion


        #region WHOLE SALES CONFIGURATION
        [DisplayName("Updater Client ID")] public static string UpdaterClientID { get; set; }
        [DisplayName("Updater URL")] public static string UpdaterURL { get; set; }
        [DisplayName("Updater Client Secret")] public static string UpdaterClientSecret { get; set; }
        #endregion


        #region POS VARIABLES

        /// <summary>
        /// The default NONE matches no case in GenerateTextFile's mall switch, so no sales files
        /// are produced until configuration sets another value.
        /// </summary>
        [DisplayName("Mall Key")] public static MallKeyword MallKey { get; set; } = MallKeyword.NONE;
        [DisplayName("Contract No")] public static string ContractNo { get; set; } = "";
        [DisplayName("Mall Code")] public static string MallCode { get; set; } = "";
        [DisplayName("Class Code")] public static string ClassCode { get; set; } = "";
        [DisplayName("Outlet Number")] public static string OutletNumber { get; set; } = "";
        [DisplayName("Trade Code")] public static string TradeCode { get; set; } = "";
        [DisplayName("Sales Type")] public static string SalesType { get; set; } = "";
        [DisplayName("Machine No")] public static string MachineNo { get; set; } = "";
        [DisplayName("Serial No")] public static string SerialNo { get; set; } = "";
        [DisplayName("Tenant No")] public static string TenantNoAcctNo { get; set; } = "";
        [DisplayName("Sales Department")] public static string SalesDepartment { get; set; } = "";
        [DisplayName("Local Drive Path")] public static string LocalDrivePath { get; set; } = "";
        [DisplayName("Uri")] public static string Uri { get; set; } = "";
        [DisplayName("Uri2")] public static string Uri2 { get; set; } = "";
        /// <summary>
        /// The default is a single space, unlike the empty-string defaults around it.
        /// </summary>
        [DisplayName("Uri3")] public static string Uri3 { get; set; } = " ";
        [DisplayName("Interval")] public static int Interval { get; set; } = 30;
        [DisplayName("Business Name")] public static string BusinessName { get; set; } = "";
        [DisplayName("Tenant Name")] public static string TenantName { get; set; } = "";
        [DisplayName("Print Receipt Disable Bypass")] public static bool PrintReceiptDisableBypass { get; set; } = false;
        [DisplayName("Print Receipt Format")] public static string PrintReceiptFormat { get; set; } = "";
        [DisplayName("Print Receipt Buffer")] public static int PrintReceiptBuffer { get; set; } = 0;
        [DisplayName("Print Receipt Actual")] public static int PrintReceiptActual { get; set; } = 0;
        [DisplayName("Print Receipt Limit")] public static int PrintReceiptLimit { get; set; } = 0;
        [DisplayName("Print Receipt Line spacing")] public static int PrintReceiptLinespacing { get; set; } = 0;
        /// <summary>
        /// While this is empty, GenerateTextFile skips FTP sending.
        /// </summary>
        [DisplayName("FTP Address")] public static string FTPAddress { get; set; } = "";
        [DisplayName("FTP User Name")] public static string FTPUserName { get; set; } = "admin";
        [DisplayName("FTP Password")] public static string FTPPassword { get; set; } = "admin";
        /// <summary>
        /// While this is empty, GenerateTextFile skips copying to the network share.
        /// </summary>
        [DisplayName("Network Address")] public static string NetworkAddress { get; set; } = "";
        [DisplayName("Network User Name")] public static string NetworkUserName { get; set; } = "admin";
        [DisplayName("Network Password")] public static string NetworkPassword { get; set; } = "admin";
        /// <summary>
        /// The default is false, so Program skips the startup update unless configuration turns it
        /// on.
        /// </summary>
        [DisplayName("App Start Update")] public static bool StartupUpdate { get; set; } = false;

        #endregion
    }
}
