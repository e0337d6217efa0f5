// Stands in for the tenant's sales integration server, which can't be had here. It serves the
// devices and the daily and hourly sales of a JSON data file (salesdata.json beside it, or the
// file named after the port) over HTTP on 127.0.0.1, answering the POSTs of the program's getData
// and getDataString (form fields device_id, token, date) at the paths of ConfigGetter's default
// Uri, Uri2 and Uri3 settings, always with HTTP 200 and a body {"state", "msg", "data"}.
// In the data file each sales entry names its device, the days it stands for (a date yyyy-MM-dd
// or a number of days before today, 0 today), the day's salesdata fields and its hourly sales.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace SalesIntegration
{
    public static class SalesServer
    {
        /// <summary>
        /// SalesIntegration.exe PORT [DATAFILE]
        /// </summary>
        static void Main(string[] args)
        {
            string dataPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "salesdata.json");
            Start(int.Parse(args[0]), dataPath);
            Console.WriteLine("Sales integration stand-in on http://127.0.0.1:" + args[0] + "/ serving " + dataPath);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Serves the data file on a background thread until the listener is stopped.
        /// </summary>
        public static HttpListener Start(int port, string dataPath)
        {
            JObject data = JObject.Parse(File.ReadAllText(dataPath));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Respond(listener.GetContext(), data);
                    }
                    catch (Exception) when (!listener.IsListening)
                    {
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Respond(HttpListenerContext context, JObject data)
        {
            NameValueCollection form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath, form["device_id"], form["token"], form["date"], data).ToString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static JObject Answer(string path, string deviceId, string token, string date, JObject data)
        {
            JObject device = data["devices"].Children<JObject>().FirstOrDefault(x => (string)x["DeviceID"] == deviceId);
            if (device == null)
                return Refuse("Unknown device " + deviceId);
            if ((string)device["Token"] != token)
                return Refuse("Wrong token for device " + deviceId);
            JObject day = data["sales"].Children<JObject>().FirstOrDefault(x => (string)x["DeviceID"] == deviceId && x["days"].Any(d => DateOf((string)d) == date));
            if (day == null)
                return Refuse("No sales of device " + deviceId + " on " + date);

            JObject sales = (JObject)day["salesdata"].DeepClone();
            sales["terminalno"] = device["TerminalNo"];
            JObject result = new JObject();
            switch (path.TrimEnd('/'))
            {
                case "/business/tenant/oldintegration":
                    result["NEWGT"] = result["new_grand_total"] = sales["newgrandtotal"] ?? 0;
                    result["OLDGT"] = result["old_grand_total"] = sales["oldgrandtotal"] ?? 0;
                    result["ENDOR"] = result["ending_invoice_no"] = sales["orend"] ?? "0";
                    break;
                case "/business/mall/integration":
                    result = sales;
                    break;
                case "/business/mall/integrationh":
                    // All 24 buckets of the business day, 06:00 to 05:00; hours without sales at zero.
                    for (int i = 0; i < 24; i++)
                    {
                        string hour = ((i + 6) % 24).ToString("00") + ":00";
                        JToken bucket = day["hourly"]?[hour] ?? new JObject();
                        result[hour] = new JObject
                        {
                            ["TRANDATE"] = date,
                            ["HOUR"] = hour,
                            ["SALES"] = bucket["SALES"] ?? 0,
                            ["TRANCNT"] = (string)bucket["TRANCNT"] ?? "0",
                            ["TENTNAME"] = sales["tenantname"] ?? "",
                            ["TERMNUM"] = device["TerminalNo"],
                            ["VAT"] = bucket["VAT"] ?? 0,
                            ["SERVICE"] = bucket["SERVICE"] ?? 0,
                            ["DISCOUNT"] = bucket["DISCOUNT"] ?? 0
                        };
                    }
                    break;
                default:
                    return Refuse("Unknown path " + path);
            }
            return new JObject { ["state"] = 1, ["msg"] = "OK", ["data"] = result };
        }

        private static JObject Refuse(string message)
        {
            return new JObject { ["state"] = 0, ["msg"] = message, ["data"] = null };
        }

        /// <summary>
        /// A day of the data file as yyyy-MM-dd: a date as it stands, a number as that many days
        /// before today.
        /// </summary>
        private static string DateOf(string day)
        {
            return int.TryParse(day, out int daysBefore) ? DateTime.Today.AddDays(-daysBefore).ToString("yyyy-MM-dd") : day;
        }
    }
}
