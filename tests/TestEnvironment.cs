/*
 * Starts a local sales server for the tests on first use of the class, after making a unique
 * temporary folder the current directory and writing two terminals' sales data into it. Each test
 * then calls LoadSettings, which writes config.txt and config.json into a new subfolder, points
 * globalvariables at them and loads them. Test bodies run through OnUiThread: they are queued to
 * one background STA thread, and the caller blocks until that thread has finished the body and
 * then rethrows any exception it raised. AnswerDialogs adds timers on that thread that close modal
 * forms, and they are disposed when the body ends. Call, Field and LogText let tests reach private
 * members and read the program's log.
 */
using AccredGenerator.helpers;
using AccredGenerator.model;
using Newtonsoft.Json.Linq;
using SalesIntegration;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AccredGenerator.Tests
{
    /// <summary>
    /// The sales integration stand-in on a free port with the tests' data, settings files written
    /// for each test, a UI thread, and a timer that answers the modal dialogs the program opens.
    /// </summary>
    public static class TestEnvironment
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each test run gets a folder of its
        /// own.
        /// </summary>
        public static readonly string WorkFolder = Path.Combine(Path.GetTempPath(), "accredtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Static initializers run in text order before the static constructor, so the port is
        /// chosen before the server is started on it.
        /// </summary>
        public static readonly int Port = FreePort();
        private static readonly HttpListener Server;

        /// <summary>
        /// Runs once, on first use of the class, after every static field initializer, including
        /// the one that starts the UI thread.
        /// </summary>
        static TestEnvironment()
        {
            Directory.CreateDirectory(WorkFolder);
            // SendViaFTP and SendViaNetwork write their copies under the working folder.
            Environment.CurrentDirectory = WorkFolder;
            // Terminal 1 has sales every day; terminal 2 none four days ago.
            JObject data = new JObject
            {
                ["devices"] = new JArray(Device(1), Device(2)),
                ["sales"] = new JArray(Sales(1, Enumerable.Range(0, 31)), Sales(2, Enumerable.Range(0, 31).Where(x => x != 4)))
            };
            // The data file is written before SalesServer.Start receives its path.
            string dataPath = Path.Combine(WorkFolder, "salesdata.json");
            File.WriteAllText(dataPath, data.ToString());
            Server = SalesServer.Start(Port, dataPath);
        }

        /// <summary>
        /// Binding to port 0 makes the system assign a free loopback port, which is read and then
        /// released; tests also use it to get an address where nothing listens.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Both the server data and each config.json use this, so their IDs match; terminal 2 gives
        /// DeviceID "POS-2", Token "TOKEN-2" and TerminalNo "2".
        /// </summary>
        private static JObject Device(int terminal)
        {
            return new JObject { ["DeviceID"] = "POS-" + terminal, ["Token"] = "TOKEN-" + terminal, ["TerminalNo"] = terminal.ToString() };
        }

        /// <summary>
        /// Amounts scale with the terminal, so terminal 2 gets dailysales 2,000.50, nooftrans 20
        /// and OR numbers 002001 to 002010. The hourly SALES values add up to dailysales (400.25t +
        /// 600t = 1000.25t), and the TRANCNT values add up to nooftrans (4 + 10t − 4).
        /// </summary>
        private static JObject Sales(int terminal, IEnumerable<int> days)
        {
            return new JObject
            {
                ["DeviceID"] = "POS-" + terminal,
                ["days"] = new JArray(days.Select(x => x.ToString())),
                ["salesdata"] = new JObject
                {
                    ["oldgrandtotal"] = 10000m * terminal,
                    ["newgrandtotal"] = 10000m * terminal + 1000.25m * terminal,
                    ["dailysales"] = 1000.25m * terminal,
                    ["rawgross"] = 1100.25m * terminal,
                    ["vatablesales"] = 1000.25m * terminal,
                    ["vat"] = 107.17m * terminal,
                    ["totaldiscount"] = 50m,
                    ["voidamount"] = 25m,
                    ["nooftrans"] = 10 * terminal,
                    ["orbegin"] = "00" + terminal + "001",
                    ["orend"] = "00" + terminal + "010",
                    ["currentreadcount"] = 7
                },
                ["hourly"] = new JObject
                {
                    ["10:00"] = new JObject { ["SALES"] = 400.25m * terminal, ["TRANCNT"] = "4" },
                    ["15:00"] = new JObject { ["SALES"] = 600m * terminal, ["TRANCNT"] = (10 * terminal - 4).ToString() }
                }
            };
        }

        /// <summary>
        /// Writes a complete settings file and the two devices into a fresh folder, loads them,
        /// and returns the folder, which is also LocalDrivePath.
        /// </summary>
        public static string LoadSettings(MallKeyword mall, DateTime firstSalesData, params string[] overrides)
        {
            // The trailing slash lets file names be appended by plain concatenation below, and it
            // is kept in the LocalDrivePath value.
            string folder = Path.Combine(WorkFolder, Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            // All three endpoint settings point at the server started by the static constructor.
            string uri = "http://127.0.0.1:" + Port;
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                ["AccredMallKeyword"] = mall.ToString(), ["ContractNumber"] = "C-1", ["MallCode"] = "11", ["ClassCode"] = "22",
                ["OutletNumber"] = "01", ["TradeCode"] = "SAP", ["SalesType"] = "0001", ["MachineNo"] = "M-1", ["SerialNo"] = "S-1",
                ["TenantNoAcctNo"] = "ABCD1234", ["SalesDepartment"] = "DEPT", ["TenantName"] = "TENANT", ["BusinessName"] = "SHOP",
                ["LocalDrivePath"] = folder, ["FTPAddress"] = "", ["FTPUserName"] = "", ["FTPPassword"] = "", ["NetworkAddress"] = "",
                ["NetworkUserName"] = "", ["NetworkPassword"] = "", ["PrintReceiptFormat"] = "", ["PrintReceiptBuffer"] = "0",
                ["PrintReceiptActual"] = "0", ["PrintReceiptLimit"] = "0", ["PrintReceiptLinespacing"] = "0", ["Interval"] = "15",
                ["Uri"] = uri + "/business/tenant/oldintegration", ["Uri2"] = uri + "/business/mall/integrationh",
                ["Uri3"] = uri + "/business/mall/integration", ["FirstSalesData"] = firstSalesData.ToString("yyyy-MM-dd"),
                ["UpdaterClientID"] = "1001", ["UpdaterURL"] = "updater.example", ["UpdaterClientSecret"] = "secret", ["StartupUpdate"] = "0"
            };
            // Each override is "Key=Value". Only the first '=' splits, so a value may contain '='.
            // An unknown key is added, and an entry without '=' throws IndexOutOfRangeException.
            foreach (string setting in overrides)
                settings[setting.Split('=')[0]] = setting.Split(new[] { '=' }, 2)[1];
            // These paths are set before the files are written and loaded, so the loader called
            // below reads this test's files.
            globalvariables.settingspath = folder + "config.txt";
            globalvariables.configpath = folder + "config.json";
            // Writes one key=value line per setting, in the dictionary's order.
            File.WriteAllLines(globalvariables.settingspath, settings.Select(x => x.Key + "=" + x.Value));
            File.WriteAllText(globalvariables.configpath, new JArray(Device(1), Device(2)).ToString());
            // The test fails here if loading returns false.
            Assert.True(ConfigGetter.GetConfigDetails());
            // Generation keeps the last generated date in memory; a started program has none yet.
            globalvariables.LastDateGenerated = DateTime.MinValue;
            return folder;
        }

        /// <summary>
        /// Runs the action on the one thread that is the program's UI thread in all tests, as
        /// WinForms under Mono marshals to the first thread that used it.
        /// </summary>
        public static void OnUiThread(Action action)
        {
            // Set on the UI thread and read only after UiDone has been signalled.
            Exception error = null;
            UiActions.Add(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // A test's answers end with it.
                Answerers.ForEach(x => x.Dispose());
                Answerers.Clear();
            });
            // The null marker is dequeued only after the action above has finished, and only then
            // does the thread set UiDone. Tests don't run in parallel, so only one caller waits at
            // a time.
            UiActions.Add(null);
            UiDone.WaitOne();
            // ExceptionDispatchInfo rethrows on the test thread and keeps the original stack
            // trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// The thread reads UiDone only on a null marker, and that is queued only after type
        /// initialization has finished.
        /// </summary>
        private static readonly BlockingCollection<Action> UiActions = StartUiThread();
        private static readonly AutoResetEvent UiDone = new AutoResetEvent(false);
        private static readonly List<System.Windows.Forms.Timer> Answerers = new List<System.Windows.Forms.Timer>();

        /// <summary>
        /// The thread blocks in GetConsumingEnumerable until work arrives and loops forever. Being
        /// a background thread, it doesn't keep the process alive, and STA is the apartment
        /// WinForms expects for its UI thread.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            BlockingCollection<Action> actions = new BlockingCollection<Action>();
            Thread thread = new Thread(() =>
            {
                foreach (Action action in actions.GetConsumingEnumerable())
                {
                    if (action == null)
                        UiDone.Set();
                    else
                        action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return actions;
        }

        /// <summary>
        /// Answers every modal dialog opened on this thread with what answer gives for it
        /// (None leaves it open), and keeps the titles of those it answered.
        /// </summary>
        public static List<string> AnswerDialogs(Func<Form, DialogResult> answer)
        {
            // The list fills later, while the dialogs are shown, so callers read it after
            // OnUiThread returns.
            List<string> answered = new List<string>();
            // A WinForms timer ticks through the message loop of the thread that created it, so it
            // keeps firing during a modal ShowDialog on the UI thread.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                // Copied to a list first, because setting DialogResult closes the form and changes
                // OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToList())
                {
                    DialogResult result = answer(form);
                    if (result == DialogResult.None)
                        continue;
                    // Entries read "TypeName: Text", for example "PermissionForm: Permission".
                    answered.Add(form.GetType().Name + ": " + form.Text);
                    form.DialogResult = result;
                }
            };
            timer.Start();
            Answerers.Add(timer);
            return answered;
        }

        /// <summary>
        /// Looks up an instance method by name, public or not. A missing name makes Invoke fail on
        /// null, and overloaded names throw AmbiguousMatchException.
        /// </summary>
        public static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        /// <summary>
        /// Finds only non-public instance fields declared on the target's runtime type.
        /// </summary>
        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Today's lines of AccredLogger's log.
        /// </summary>
        public static string LogText()
        {
            // Application.ProductName, read from the program's own assembly as the logger reads it.
            string product = typeof(AccredGenerator).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // Where backslash is the separator, folder is the product folder and name is empty, so
            // every file matches. Elsewhere, folder is the nearest real directory above and name
            // is the rest of prefix, including its backslashes.
            string prefix = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + product + @"\";
            string folder = Path.GetDirectoryName(prefix + "x");
            string name = Path.GetFileName(prefix);
            // Only files ending in today's yyyyMMdd and ".txt" are read, and they are concatenated
            // in directory listing order.
            return string.Concat(Directory.GetFiles(folder).Where(x => Path.GetFileName(x).StartsWith(name) && x.EndsWith(DateTime.Now.ToString("yyyyMMdd") + ".txt")).Select(File.ReadAllText));
        }
    }
}
