/*
 * For each entry in dailydatalist, this method asks getData for every configured device's figures
 * on that date. It turns them into one "POS<terminal>: value" line per device and joins the lines
 * into the day's TotalSales and LastSeries text. The JSON field names it reads depend on
 * globalvariables.MallKey.
 */
using AccredGenerator.helpers;
using AccredGenerator.model;
using ApplicationUpdater;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccredGenerator
{
    public partial class AccredGenerator : BaseForm
    {
        private void GetAPIData()
        {
            // With no connection, every day keeps its existing TotalSales and LastSeries.
            if (!Logger.CheckForInternetConnection()) return;
            List<string> totalsaleslist = new List<string>();
            List<string> lastserieslist = new List<string>();
            foreach (dailydata day in dailydatalist)
            {
                // New lists for each day, so a day's text holds only that day's terminals.
                totalsaleslist = new List<string>();
                lastserieslist = new List<string>();
                foreach (devices device in globalvariables.deviceslist)
                {
                    var response = (JObject)getData(day.Date, device, false);
                    try
                    {
                        switch (globalvariables.MallKey)
                        {
                            case MallKeyword.RLC:
                            case MallKeyword.AYALALAND:
                            case MallKeyword.MEGAWORLD:
                            case MallKeyword.SHANGRILA:
                                // Sales are the new grand total minus the old one. For example,
                                // NEWGT 15000.50 minus OLDGT 12000.25 gives 3000.25, shown with N2
                                // formatting in the current culture.
                                totalsaleslist.Add("POS" + device.TerminalNo + ": " + (Convert.ToDecimal(response["data"]["NEWGT"])-Convert.ToDecimal(response["data"]["OLDGT"])).ToString("N2"));
                                lastserieslist.Add("POS" + device.TerminalNo + ": " + Convert.ToString(response["data"]["ENDOR"]));
                                break;

                            case MallKeyword.FILINVEST:
                            case MallKeyword.SM:
                                totalsaleslist.Add("POS" + device.TerminalNo + ": " + (Convert.ToDecimal(response["data"]["new_grand_total"])-Convert.ToDecimal(response["data"]["old_grand_total"])).ToString("N2"));
                                lastserieslist.Add("POS" + device.TerminalNo + ": " + Convert.ToString(response["data"]["ending_invoice_no"]));
                                break;

                            // For any other mall key, no figures are read and a FETCHING
                            // placeholder is written instead.
                            default:
                                totalsaleslist.Add("POS" + device.TerminalNo + ": FETCHING");
                                lastserieslist.Add("POS" + device.TerminalNo + ": FETCHING");
                                break;
                        }
                    }
                    catch
                    {
                        // Any failure while reading or converting the response gives the same
                        // placeholder, so the remaining devices are still processed.
                        totalsaleslist.Add("POS" + device.TerminalNo + ": FETCHING");
                        lastserieslist.Add("POS" + device.TerminalNo + ": FETCHING");
                    }
                }
                // The lines follow the order of deviceslist.
                day.TotalSales = string.Join(Environment.NewLine, totalsaleslist);
                day.LastSeries = string.Join(Environment.NewLine, lastserieslist);
            }
        }
    }
}
