/*
 * Turns per-terminal salesdata and hourly records into the text lines of mall sales reports, one
 * static Format_ method per mall layout, and also builds report file names and prints a
 * consolidated Z-read. Daily paths read salesdata fields directly. Hourly paths go through
 * GetFormattedHourly, which picks its row layout from globalvariables.MallKey rather than from its
 * caller, so the configured key must match the Format_ method in use. GetTextFileName also
 * switches on MallKey. Tenant number, tenant name, sales type and printer settings all come from
 * the shared globalvariables state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AccredGenerator.enums;
using AccredGenerator.model;
using Type = AccredGenerator.enums.Type;

namespace AccredGenerator.helpers
{
    /// <summary>
    /// Stateless helper: every member is static, and the only shared input is globalvariables, so
    /// callers must set the mall configuration before calling any method here.
    /// </summary>
    public class Accreditation
    {
        /// <summary>
        /// Returns one fixed-position list of values; a field's meaning is given only by its index,
        /// so adding or moving a line shifts every later field. Math.Round does not pad the decimal
        /// scale, so 5m prints "5" and 1.5m prints "1.5", while the constant zero fields always
        /// print "0.00".
        /// </summary>
        public static List<string> Format_SM (salesdata sales, DateTime date)
        {
            var listvalues = new List<string>();

            // Takes the 12% VAT out of a VAT-inclusive amount: vatablesales 1120 gives 1120 / 1.12
            // = 1000, and 1000 * 0.12 = 120.
            decimal expectedvat = sales.vatablesales / 1.12m * 0.12m;

            listvalues.Add(globalvariables.MallCode);
            listvalues.Add(globalvariables.TenantNoAcctNo);
            listvalues.Add(globalvariables.ClassCode);
            listvalues.Add(globalvariables.TradeCode);
            listvalues.Add(globalvariables.OutletNumber);
            listvalues.Add(Math.Round(sales.newgrandtotal, 2).ToString());
            listvalues.Add(Math.Round(sales.oldgrandtotal, 2).ToString());
            listvalues.Add(globalvariables.SalesType);
            listvalues.Add(Math.Round(sales.deptsum, 2).ToString());
            listvalues.Add(Math.Round(sales.regulardiscount, 2).ToString());
            listvalues.Add(Math.Round(sales.employeediscount, 2).ToString());
            listvalues.Add(Math.Round(sales.seniordiscount, 2).ToString());
            listvalues.Add(Math.Round(sales.vipdiscount, 2).ToString());
            listvalues.Add(Math.Round(sales.pwddiscount, 2).ToString());
            listvalues.Add(Math.Round(sales.gpcdiscount, 2).ToString());
            // Formatted with "0.00" rather than rounded like its neighbours, so this field always
            // shows two decimals.
            listvalues.Add(sales.onlinediscount.ToString("0.00"));
            // These five zero fields hold positions in the layout only; the same holds for the
            // zero runs further down.
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add(Math.Round(expectedvat, 2).ToString());
            listvalues.Add(Math.Round(sales.othertax, 2).ToString());
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add((0).ToString("0.00"));
            listvalues.Add(Math.Round(sales.dailysales, 2).ToString());
            listvalues.Add(Math.Round(sales.voidamount, 2).ToString());
            listvalues.Add(Math.Round(sales.refund, 2).ToString());
            listvalues.Add(Math.Round(sales.vatablesales, 2).ToString());
            listvalues.Add(Math.Round(sales.nonvatsales, 2).ToString());
            listvalues.Add(Math.Round(sales.chargesales, 2).ToString());
            listvalues.Add(Math.Round(sales.cashsales, 2).ToString());
            listvalues.Add(Math.Round(sales.giftchequqsales, 2).ToString());
            listvalues.Add(Math.Round(sales.debitcardsales, 2).ToString());
            listvalues.Add(Math.Round(sales.othertendersales, 2).ToString());
            listvalues.Add(Math.Round(sales.mastercardsales, 2).ToString());
            listvalues.Add(Math.Round(sales.visasales, 2).ToString());
            listvalues.Add(Math.Round(sales.amexsales, 2).ToString());
            listvalues.Add(Math.Round(sales.dinerssales, 2).ToString());
            listvalues.Add(Math.Round(sales.jcbsales, 2).ToString());
            listvalues.Add(Math.Round(sales.othercardsales, 2).ToString());
            listvalues.Add(Math.Round(sales.servicecharge, 2).ToString());
            listvalues.Add((0).ToString("0.00"));
            // Transaction and OR range values are already strings and are written exactly as
            // stored.
            listvalues.Add(sales.transbegin);
            listvalues.Add(sales.transend);
            listvalues.Add(sales.nooftrans.ToString());
            listvalues.Add(sales.orbegin);
            listvalues.Add(sales.orend);
            listvalues.Add(sales.cashcount.ToString());
            listvalues.Add(sales.gifchequecount.ToString());
            listvalues.Add(sales.debitcount.ToString());
            listvalues.Add(sales.othertendercount.ToString());
            listvalues.Add(sales.mastercardcount.ToString());
            listvalues.Add(sales.visacount.ToString());
            listvalues.Add(sales.amexcount.ToString());
            listvalues.Add(sales.dinerscount.ToString());
            listvalues.Add(sales.jcbcount.ToString());
            listvalues.Add(sales.othercardcount.ToString());
            listvalues.Add(globalvariables.MachineNo);
            listvalues.Add(globalvariables.SerialNo);
            // The read counter is reported only when is_zread equals "1"; any other value,
            // including null, writes "0".
            listvalues.Add(sales.is_zread == "1" ? sales.readcount.ToString() : "0");
            // Time is written before date, both without separators, e.g. 14:05:09 on 3 July 2024
            // gives "140509" and then "07032024".
            listvalues.Add(date.ToString("HHmmss"));
            listvalues.Add(date.ToString("MMddyyyy"));

            return listvalues;
        }

        /// <summary>
        /// Builds the numbered fixed-width layout. Values are collected first and then each entry
        /// gets its index prefix and zero padding in one final pass, so the trailing comments give
        /// the field order the loop numbers.
        /// </summary>
        public static List<string> Format_RLC (salesdata sales, DateTime date)
        {
            // Computes VAT on the gross left after voids, senior and PWD discounts and non-VAT
            // sales, e.g. rawgross 1500 - void 100 - senior 120 - nonvat 160 - pwd 0 = 1120, and
            // 1120 / 1.12 * 0.12 = 120.
            decimal expectedvat = ((sales.rawgross - sales.voidamount - sales.seniordiscountamount - sales.nonvatsales - sales.pwddiscountamount) / 1.12m) * 0.12m;
            // The same 12% extraction, applied to charge sales alone.
            decimal expcharge_vat = (sales.chargesalesamount / 1.12m) * 0.12m;

            var listvalues = new List<string>();

            listvalues.Add( globalvariables.TenantNoAcctNo ); //Tenant No. -$9(16)
            // A one-digit terminal becomes two digits, e.g. "3" becomes "03"; longer values are
            // kept whole.
            listvalues.Add( sales.terminalno.PadLeft(2, '0') ); // Cash Reg. No. -$10(16)
            // N2 output can contain group separators (e.g. "1,234.50"), and the padding loop keeps
            // them.
            listvalues.Add( (sales.rawgross - sales.voidamount).ToString("N2") ); //Gross Sales - $11(16)
            listvalues.Add( expectedvat.ToString("N2") ); // Expected Vat - $12(16)
            listvalues.Add( (sales.voidamount + sales.voidpwdamt + sales.voidsenioramt).ToString("N2") ); //Total (void- cancelled-Senior-PWD) - 13(16)
            listvalues.Add( sales.cancelcount.ToString() ); //Total No. of Void - 14(16)
            listvalues.Add( sales.discountamount.ToString("N2") ); //Total Discount - 15(16)
            listvalues.Add( sales.discountedcount.ToString() ); //Total No. of Trans. Discounted - 16(16)
            listvalues.Add( 0.ToString("N2") ); //Total PWD Discount - Old data - 17(16)
            listvalues.Add( "0" ); //Total No. of PWD Transactions - 18(16)
            listvalues.Add( sales.seniordiscountamount.ToString("N2") ); //Total Senior - 19(16)
            listvalues.Add( sales.seniortranscount.ToString() ); //Total No. of Senior Transactions - 20(16)
            listvalues.Add( sales.servicecharge.ToString("N2") ); //Total Service Chg - 21(16)
            // The previous Z-reading is the current count minus one, floored at zero: count 5
            // gives 4, and count 0 gives 0 instead of -1.
            listvalues.Add( ((sales.currentreadcount-1) < 0 ? 0 : sales.currentreadcount-1).ToString() ); //Last Z-Reading - 22(16)
            listvalues.Add( sales.oldgrandtotal.ToString("N2") ); //Old Grand Total - 23(16)
            listvalues.Add( sales.currentreadcount.ToString() ); //Current Z-Reading - 24(16)
            listvalues.Add( sales.newgrandtotal.ToString("N2") ); //New Grand Total - 25(16)
            listvalues.Add( date.ToString("MM/dd/yyyy") ); //Z-Read Date - 26(16)
            listvalues.Add( sales.vipdiscount.ToString("N2") ); //VIP - 27(16)
            listvalues.Add( "0.00" ); //GPC - 28(16)
            listvalues.Add( sales.othertax.ToString("N2") ); //Other Taxes, LT - 29(16)
            listvalues.Add( sales.chargesalesamount.ToString("N2") ); //Charge Sale - 30(16)
            listvalues.Add( expcharge_vat.ToString("N2") ); //Expected Charge Vat - 31(16)
            listvalues.Add( sales.nonvatsales.ToString("N2") ); //Tax Exempt Sale/Total Non Taxable - 32(16)
            listvalues.Add( "0.00" ); //Employee's Discout - Old Data - 33(16)
            listvalues.Add( "0.00" ); //Regular Discount - Old Data - 33(16)
            listvalues.Add( sales.pwddiscountamount.ToString("N2") ); //Total PWD Disc. - New Data - 34(16)
            listvalues.Add( "0.00" ); //Goodwill Disc. - 35(16)
            listvalues.Add( sales.reprintedamount.ToString("N2") ); //Reprinted Amount - 36(16)
            listvalues.Add( sales.reprintcount.ToString() ); //No. of Reprinted Receipt - 37(16)

            //ADDS PADDING ZERO TO THE WHOLE LIST STRING
            for (int x = 0; x < listvalues.Count; x++)
            {
                // Prefixes the 1-based position as two digits and left-pads the value with '0' to
                // 16 characters, e.g. entry 3 holding "1,234.50" becomes "03000000001,234.50".
                // PadLeft never truncates, so a value longer than 16 characters stays longer.
                listvalues [x] = (x + 1).ToString().PadLeft(2, '0') + listvalues [x].PadLeft(16, '0');
            }


            return listvalues;
        }

        /// <summary>
        /// For Type.Daily writes numbered lines "01".."20" from salesdata; for Type.Hourly hands
        /// off to GetFormattedHourly, which adds its own 01–03 header from MallKey. Any other Type
        /// value returns an empty list.
        /// </summary>
        public static List<string> Format_FILINVEST (salesdata sales, List<hourly> hourlydata, DateTime date, Type type)
        {
            var listvalues = new List<string>();

            // Vatable sales are derived here as daily sales less non-VAT sales, not read from
            // sales.vatablesales.
            var vatablesales = sales.dailysales - sales.nonvatsales;
            var scpwd = sales.seniordiscountamount + sales.pwddiscountamount;
            // Leaves only the discounts that are neither senior/PWD nor promotion, because those
            // two are reported in fields 08 and 09.
            var totaldiscount = sales.totaldiscount - scpwd - sales.promotiondiscount;
            // The reported transaction count excludes cancelled transactions; field 15 carries the
            // uncancelled-inclusive total.
            var transactionCount = sales.nooftrans - sales.cancelcount;

            switch (type)
            {
                case Type.Daily:
                    // Keeps at most the first 11 characters of the tenant number; Substring(0,
                    // Length) on a shorter value returns it whole.
                    listvalues.Add("01" + (globalvariables.TenantNoAcctNo.Length < 11 ? globalvariables.TenantNoAcctNo.Substring(0, globalvariables.TenantNoAcctNo.Length) : globalvariables.TenantNoAcctNo.Substring(0, 11)));
                    // Pads only a one-character terminal number, so "" gives "0", "4" gives "04",
                    // and "123" stays "123".
                    listvalues.Add("02" + (sales.terminalno.Length < 2 ? "0" + sales.terminalno.ToString() : sales.terminalno.ToString()));
                    listvalues.Add("03" + date.ToString("MMddyyyy"));
                    // Zero or negative amounts become "0". Otherwise the N2 text has its point and
                    // separators removed, leaving cents as an integer: 1,234.50 becomes "123450".
                    listvalues.Add("04" + (sales.oldgrandtotal <= 0 ? "0" : sales.oldgrandtotal.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("05" + (sales.newgrandtotal <= 0 ? "0" : sales.newgrandtotal.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("06" + (vatablesales <= 0 ? "0" : vatablesales.ToString("N2").Replace(".", "").Replace(",", "")));
                    // Unlike its neighbours this field has no "<= 0" check, so zero prints as
                    // "000" after the separators are removed.
                    listvalues.Add("07" + sales.nonvatsales.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("08" + (scpwd <= 0 ? "0" : scpwd.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("09" + (sales.promotiondiscount <= 0 ? "0" : sales.promotiondiscount.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("10" + (totaldiscount <= 0 ? "0" : totaldiscount.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("11" + (sales.refund <= 0 ? "0" : sales.refund.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("12" + (sales.voidamount <= 0 ? "0" : sales.voidamount.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("13" + sales.currentreadcount.ToString());
                    listvalues.Add("14" + transactionCount.ToString());
                    listvalues.Add("15" + sales.nooftrans.ToString());
                    listvalues.Add("16" + globalvariables.SalesType.ToString());
                    // Field 17 adds service charge to the derived vatable sales before the same
                    // zero check and cents conversion.
                    listvalues.Add("17" + (vatablesales + sales.servicecharge <= 0 ? "0" : (vatablesales + sales.servicecharge).ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("18" + (sales.vat <= 0 ? "0" : sales.vat.ToString("N2").Replace(".", "").Replace(",", "")));
                    listvalues.Add("19" + (sales.servicecharge <= 0 ? "0" : sales.servicecharge.ToString("N2").Replace(".", "").Replace(",", "")));
                    // Field 20 is written as the constant "20" code followed by "0".
                    listvalues.Add("200");
                break;
                case Type.Hourly:
                    // The hourly lines are appended in the order GetFormattedHourly returns them,
                    // with the sales terminal number in the 02 header.
                    GetFormattedHourly(hourlydata, date, sales.terminalno).ForEach(x => listvalues.Add(x));
                break;
            }
            
            return listvalues;
        }

        /// <summary>
        /// Builds the daily lines "01".."22", the hourly lines through GetFormattedHourly, or the
        /// discount breakdown, chosen by type. Amounts here are not clamped at zero, so a negative
        /// value keeps its minus sign after the point and separators are removed.
        /// </summary>
        public static List<string> Format_MEGAWORLD (salesdata sales, List<hourly> hourlydata, DateTime date, Type type)
        {
            var listvalues = new List<string>();

            // Debit card sales are counted with the credit card brands in this total.
            decimal creditcardsales = sales.mastercardsales + sales.visasales + sales.jcbsales + sales.dinerssales + sales.othercardsales + sales.debitcardsales;
            decimal scpwd = sales.seniordiscountamount + sales.pwddiscountamount;
            // Removes senior and PWD discounts from the total because they are reported on their
            // own in field 08.
            decimal totaldiscount = sales.totaldiscount - scpwd;
            // The value written to fields 13 and 22 is deptsum plus VAT, not a 12% extraction.
            decimal expected_vat = sales.deptsum + sales.vat;

            switch (type)
            {
                case Type.Daily:
                    // Keeps at most the first 8 characters of the tenant number.
                    listvalues.Add("01" + (globalvariables.TenantNoAcctNo.Length < 8 ? globalvariables.TenantNoAcctNo.Substring(0, globalvariables.TenantNoAcctNo.Length) : globalvariables.TenantNoAcctNo.Substring(0, 8)));
                    // Takes only the first character of the terminal number, so terminalno must be
                    // non-empty or Substring throws; "12" is reported as "1".
                    listvalues.Add("02" + sales.terminalno.Substring(0, 1));
                    listvalues.Add("03" + date.ToString("MMddyyyy"));
                    // Cents conversion as elsewhere: 1,234.50 becomes "123450" and zero becomes
                    // "000".
                    listvalues.Add("04" + sales.oldgrandtotal.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("05" + sales.newgrandtotal.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("06" + sales.vatablesales.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("07" + sales.nonvatsales.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("08" + scpwd.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("09" + totaldiscount.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("10" + sales.refund.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("11" + sales.vat.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("12" + sales.servicecharge.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("13" + expected_vat.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("14" + sales.cashsales.ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("15" + creditcardsales.ToString("N2").Replace(".", "").Replace(",", ""));
                    // Field 16 is charge sales minus the card total above; if the card total is
                    // larger, the value is negative.
                    listvalues.Add("16" + (sales.chargesales - creditcardsales).ToString("N2").Replace(".", "").Replace(",", ""));
                    listvalues.Add("17" + sales.voidamount.ToString("N2").Replace(".", "").Replace(",", ""));
                    // Fields 18 and 20 both carry nooftrans, and field 19 is the constant "1".
                    listvalues.Add("18" + sales.nooftrans.ToString());
                    listvalues.Add("19" + "1");
                    listvalues.Add("20" + sales.nooftrans.ToString());
                    listvalues.Add("21" + globalvariables.SalesType);
                    listvalues.Add("22" + expected_vat.ToString("N2").Replace(".", "").Replace(",", ""));
                break;
                case Type.Hourly:
                    GetFormattedHourly(hourlydata, date, sales.terminalno).ForEach(x => listvalues.Add(x));
                    break;
                case Type.Discount:
                    // One comma-separated line per discount: code, label, then a space and the N2
                    // amount. Lines DISC2 to DISC6 always carry zero.
                    listvalues.Add("REGDISC,REGULAR DISCOUNT, " + sales.regulardiscount.ToString("N2"));
                    listvalues.Add("SENDISC,SENIOR DISCOUNT, " + sales.seniordiscountamount.ToString("N2"));
                    listvalues.Add("EMPDISC,EMPLOYEE DISCOUNT, " + sales.employeediscount.ToString("N2"));
                    listvalues.Add("VIP,VIP Discount, " + sales.vipdiscount.ToString("N2"));
                    listvalues.Add("GPC,GPC Discount, " + sales.gpcdiscount.ToString("N2"));
                    listvalues.Add("PWDDISC,PWD DISCOUNT, " + sales.pwddiscountamount.ToString("N2"));
                    listvalues.Add("DISC1,DISCOUNT 1, " + sales.onlinediscount.ToString("N2"));
                    listvalues.Add("DISC2,DISCOUNT 2, " + 0.ToString("N2"));
                    listvalues.Add("DISC3,DISCOUNT 3, " + 0.ToString("N2"));
                    listvalues.Add("DISC4,DISCOUNT 4, " + 0.ToString("N2"));
                    listvalues.Add("DISC5,DISCOUNT 5, " + 0.ToString("N2"));
                    listvalues.Add("DISC6,DISCOUNT 6, " + 0.ToString("N2"));
                break;
            }
            
            return listvalues;
        }

        /// <summary>
        /// Builds comma-separated text when dbf is false, or quoted rows when dbf is true, for
        /// Type.Daily (one row per salesdata entry). Every other type falls to the hourly branch.
        /// The header row is written only in the comma-separated mode, and every row ends with
        /// Environment.NewLine, so callers join the list without adding separators.
        /// </summary>
        public static List<string> Format_AYALALAND (List<salesdata> salesdata, List<hourly> hourlydata, DateTime date, Type type, bool dbf)
        {
            var listvalues = new List<string>();

            switch(type)
            {
                case Type.Daily:
                    if (!dbf)
                        listvalues.Add("TRANDATE,OLDGT,NEWGT,DLYSALE,TOTDISC,TOTREF,TOTCAN,VAT,TENTNAME,BEGINV,ENDINV,BEGOR,ENDOR,TRANCNT,LOCALTX,SERVCHARGE,NOTAXSALE,RAWGROSS,DLYLOCTAX,OTHERS,TERMNUM" + Environment.NewLine);
                    
                    foreach(var sd in salesdata)
                    {
                        // Quoting the slashes makes them literal, so the culture's date separator
                        // cannot replace them, e.g. "07/03/2024".
                        var tran_date = date.ToString("MM'/'dd'/'yyyy");
                        // Group separators are removed but the decimal point is kept, so 1,234.50
                        // becomes "1234.50"; the date is the method argument, not a field of sd.
                        var oldgt = sd.oldgrandtotal.ToString("N2").Replace(",", "");
                        var newgt = sd.newgrandtotal.ToString("N2").Replace(",", "");
                        var dailysales = sd.dailysales.ToString("N2").Replace(",", "");
                        var totaldiscount = sd.totaldiscount.ToString("N2").Replace(",", "");
                        var totalref = sd.refund.ToString("N2").Replace(",", "");
                        var totalcan = sd.voidamount.ToString("N2").Replace(",", "");
                        var vat = sd.vat.ToString("N2").Replace(",", "");
                        // BEGINV/ENDINV and BEGOR/ENDOR both come from the OR range, so the two
                        // column pairs always match.
                        var beginv = sd.orbegin;
                        var endinv = sd.orend;
                        var begor = sd.orbegin;
                        var endor = sd.orend;
                        var trancnt = sd.nooftrans.ToString();
                        var localtax = sd.othertax.ToString("N2").Replace(",", "");
                        var servicecharge = sd.servicecharge.ToString("N2").Replace(",", "");
                        var notaxsales = sd.nonvatsales.ToString("N2").Replace(",", "");
                        var rawgross = sd.rawgross.ToString("N2").Replace(",", "");
                        var localtaxsum = sd.deptsum.ToString("N2").Replace(",", "");
                        // Right-pads the terminal with a space to two characters: "1" becomes "1
                        // ".
                        var termnum = sd.terminalno.PadRight(2, ' ');
                        var others = sd.others.ToString();
                        if(!dbf)
                            listvalues.Add(tran_date + "," + oldgt + "," + newgt + "," + dailysales + "," + totaldiscount + "," + totalref + "," + totalcan + "," + vat + "," + globalvariables.TenantName + "," + beginv + "," + endinv + "," + begor + "," + endor + "," + trancnt + "," + localtax + "," + servicecharge + "," + notaxsales + "," + rawgross + "," + localtaxsum + "," + others + "," + termnum + Environment.NewLine);
                        else
                            listvalues.Add("\"" + tran_date + "\",'" + oldgt + "','" + newgt + "','" + dailysales + "','" + totaldiscount + "','" + totalref + "','" + totalcan + "','" + vat + "','" + globalvariables.TenantName + "','" + beginv + "','" + endinv + "','" + begor + "','" + endor + "','" + trancnt + "','" + localtax + "','" + servicecharge + "','" + notaxsales + "','" + rawgross + "','" + localtaxsum + "','" + others + "','" + termnum + "'" + Environment.NewLine);
                    }
                break;
                // Reached by Type.Hourly and by any other non-Daily type.
                default:
                    var hourlyresult = new List<string>();

                    if (!dbf)
                    {
                        listvalues.Add("TRANDATE,HOUR,SALES,TRANCNT,TENTNAME,TERMNUM" + Environment.NewLine);
                        // The "0" terminal number is used only in the 01–03 header that
                        // GetFormattedHourly writes for other mall keys; the rows written for this
                        // key take their terminal from each hourly record's Termnum.
                        hourlyresult = GetFormattedHourly(hourlydata, date, "0");
                    }
                    else
                        hourlyresult = GetFormattedHourly(hourlydata, date, "0", true);


                    hourlyresult.ForEach(x => listvalues.Add(x));
                    break;
            }
            
            return listvalues;
        }

        /// <summary>
        /// Returns GetFormattedHourly's lines with terminal "0"; the output depends only on
        /// hourlydata, date and MallKey.
        /// </summary>
        public static List<string> Format_SHANGRILA (List<salesdata> salesdata, List<hourly> hourlydata, DateTime date, Type type, bool dbf)
        {
            var listvalues = new List<string>();

            foreach (var x in GetFormattedHourly(hourlydata, date, "0"))
                listvalues.Add(x);

            return listvalues;
        }

        /// <summary>
        /// Convenience overload that always uses the non-dbf layout.
        /// </summary>
        public static List<string> GetFormattedHourly (List<hourly> hourlydata, DateTime date, string terminalno)
        {
            return GetFormattedHourly(hourlydata, date, terminalno ,false);
        }

        /// <summary>
        /// Flattens the hourly records into details rows, then writes a per-hour line (or line
        /// group) in the layout of globalvariables.MallKey. For some keys it also writes a header
        /// before the rows and a totals trailer after them. Running totals are kept in the tran_
        /// variables and written after the loop. For a key with no branch here, the result is
        /// empty.
        /// </summary>
        public static List<string> GetFormattedHourly (List<hourly> hourlydata, DateTime date, string terminalno, bool dbf)
        {
            decimal tran_sales = 0, tran_vat = 0, tran_discount = 0, tran_seniordiscount = 0;
            int trans_count = 0;
            var listvalues = new List<string>();
            var hourlydata_new = new List<object>();
            var hour = "";

            // Only these two keys get the 01 tenant, 02 terminal and 03 date header, with the
            // tenant cut to 8 or 11 characters respectively.
            if (globalvariables.MallKey == MallKeyword.MEGAWORLD || globalvariables.MallKey == MallKeyword.FILINVEST)
            {
                int charsize = 0;

                if (globalvariables.MallKey == MallKeyword.MEGAWORLD)
                    charsize = 8;
                else if (globalvariables.MallKey == MallKeyword.FILINVEST)
                    charsize = 11;

                listvalues.Add("01" + (globalvariables.TenantNoAcctNo.Length < charsize ? globalvariables.TenantNoAcctNo.Substring(0, globalvariables.TenantNoAcctNo.Length) : globalvariables.TenantNoAcctNo.Substring(0, charsize)));
                listvalues.Add("02" + terminalno);
                listvalues.Add("03" + date.ToString("MMddyyyy"));
            }

            // Each hourly record's Data object is expanded through reflection into the values of
            // all its public properties. The row order follows GetProperties, which .NET does not
            // guarantee to be declaration order.
            foreach (var nd in hourlydata)
            {
                var data = nd.Data;

                foreach (var property in data.GetType().GetProperties())
                {
                    var value = property.GetValue(data, null);
                    hourlydata_new.Add(value);
                }
            }

            foreach (var nd in hourlydata_new)
            {
                // Every collected property value must be a details instance; any other type makes
                // this cast throw InvalidCastException.
                var hd = (details)nd;

                if (globalvariables.MallKey == MallKeyword.AYALALAND)
                {
                    // Comma-separated mode uses MM/dd/yyyy with literal slashes, while dbf mode
                    // (below) uses yyyy-MM-dd in double quotes.
                    if (!dbf)
                        listvalues.Add(hd.Trandate.ToString("MM'/'dd'/'yyyy") + "," + hd.Hour.ToString() + "," + hd.Sales.ToString("N2").Replace(",", "") + "," + hd.Trancnt + "," + globalvariables.TenantName + "," + hd.Termnum + Environment.NewLine);
                    else
                        listvalues.Add("\"" + hd.Trandate.ToString("yyyy-MM-dd")+"\",'" + hd.Hour.ToString() + "','" + hd.Sales.ToString("N2").Replace(",", "") + "','" + hd.Trancnt + "','" + globalvariables.TenantName + "','" + hd.Termnum + "'" + Environment.NewLine);
                }
                else if (globalvariables.MallKey == MallKeyword.MEGAWORLD)
                {
                    // Strips ":00" from the hour text, e.g. "13:00" becomes "13". The sales field
                    // uses the same cents conversion, so 1,234.50 becomes "123450".
                    listvalues.Add("04" + hd.Hour.ToString().Replace(":00", ""));
                    listvalues.Add("05" + hd.Sales.ToString("N2").Replace(",", "").Replace(".", ""));
                    listvalues.Add("06" + hd.Trancnt.ToString());
                    listvalues.Add("07" + hd.Trancnt.ToString());

                    tran_sales += hd.Sales;
                    // Totals collected here feed the 08–10 trailer written after the loop.
                    trans_count += Convert.ToInt32(hd.Trancnt);
                }
                else if (globalvariables.MallKey == MallKeyword.FILINVEST)
                {
                    listvalues.Add("04" + hd.Hour.ToString().Replace(":00", ""));
                    // This layout reports sales including service charge, and the running total
                    // below adds the same sum, so the 07 trailer matches the sum of the hourly 05
                    // lines.
                    listvalues.Add("05" + (hd.Sales + hd.Service).ToString("N2").Replace(",", "").Replace(".", ""));
                    listvalues.Add("06" + hd.Trancnt.ToString());

                    tran_sales += hd.Sales + hd.Service;
                    trans_count += Convert.ToInt32(hd.Trancnt);
                }
                else if (globalvariables.MallKey == MallKeyword.SHANGRILA)
                {
                    // Space-separated "01" record: quoted tenant number, date, hour, then sales,
                    // VAT, discount and service with separators removed but the point kept, then
                    // the count and the quoted department.
                    listvalues.Add("01 \"" + globalvariables.TenantNoAcctNo + "\" " + hd.Trandate.ToString("MM/dd/yyyy") + " " + hd.Hour + " " + hd.Sales.ToString("N2").Replace(",", "") + " " + hd.Vat.ToString("N2").Replace(",", "") + " " + hd.Discount.ToString("N2").Replace(",", "") + " " + hd.Service.ToString("N2").Replace(",", "") + " " + hd.Trancnt.ToString() + " \"" + globalvariables.SalesDepartment + "\"");

                    tran_sales += hd.Sales;
                    tran_vat += hd.Vat;
                    tran_discount += hd.Discount;
                    // Both running totals take hd.Discount, so the two discount figures in the
                    // "99" trailer are always equal.
                    tran_seniordiscount += hd.Discount;
                    trans_count += Convert.ToInt32(hd.Trancnt);

                    // Keeps the hour of the last row processed; the trailer prints that hour, or
                    // "" when there are no rows.
                    hour = hd.Hour;
                }
            }

            // Writes the totals trailer. For example, hourly sales of 100.00 and 50.50 with 3 and
            // 2 transactions give "0815050", "095" and "105" for the MEGAWORLD key.
            switch (globalvariables.MallKey)
            {
                case MallKeyword.MEGAWORLD:
                    listvalues.Add("08" + tran_sales.ToString("N2").Replace(",", "").Replace(".", ""));
                    listvalues.Add("09" + trans_count.ToString());
                    listvalues.Add("10" + trans_count.ToString());
                    break;
                case MallKeyword.FILINVEST:
                    listvalues.Add("07" + tran_sales.ToString("N2").Replace(",", "").Replace(".", ""));
                    listvalues.Add("08" + trans_count.ToString());
                    break;
                case MallKeyword.SHANGRILA:
                    // The trailer uses the method's date argument, not a date from the rows.
                    listvalues.Add("99 \"" + globalvariables.TenantNoAcctNo + "\" " + date.ToString("MM/dd/yyyy") + " " + hour + " " + tran_sales.ToString("N2").Replace(",", "") + " " + tran_vat.ToString("N2").Replace(",", "") + " " + tran_discount.ToString("N2").Replace(",", "") + " " + tran_seniordiscount.ToString("N2").Replace(",", "") + " " + trans_count.ToString() + " \"" + globalvariables.SalesDepartment + "\"");
                    break;
            }

            return listvalues;
        }

        /// <summary>
        /// Returns the report file name in the configured mall's naming scheme, or "none" for an
        /// unhandled MallKey. dbf only affects the AYALALAND key, and type selects daily, hourly or
        /// discount prefixes where the scheme has them.
        /// </summary>
        public static string GetTextFileName (DateTime date, Type type, string termNo, bool dbf)
        {
            string result = "";

            switch (globalvariables.MallKey)
            {
                case MallKeyword.SM: result = date.ToString("MMddyyyy") + ".txt"; break;
                case MallKeyword.AYALALAND:
                    // Tenant number plus two-digit month and day, e.g. tenant "T1", 7 March gives
                    // "T10307.txt" for daily and "T10307H.txt" otherwise.
                    if (!dbf)
                        result = type == Type.Daily ? globalvariables.TenantNoAcctNo + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0') + ".txt" : globalvariables.TenantNoAcctNo + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0') + "H.txt";
                    else
                    {
                        // The dbf name uses at most the first 3 tenant characters and has no
                        // extension.
                        var tenno = (globalvariables.TenantNoAcctNo.Length >= 3 ? globalvariables.TenantNoAcctNo.Substring(0, 3) : globalvariables.TenantNoAcctNo);
                        result = type == Type.Daily ? tenno + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0') : tenno + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0') + "H";
                    }
                    break;
                case MallKeyword.RLC:
                    // Padding to 10 before taking the last 4 characters means short numbers still
                    // yield 4 characters: tenant "12345", terminal "2", 7 March gives "2345" +
                    // "0307" + ".02" + "1" = "23450307.021".
                    string _tenantno = globalvariables.TenantNoAcctNo.PadLeft(10, '0');
                    result = _tenantno.Substring(_tenantno.Length - 4) + date.ToString("MMdd") + "." + termNo.PadLeft(2, '0') + "1";
                    break;
                case MallKeyword.MEGAWORLD:
                    if(type != Type.Discount)
                        result = (type == Type.Daily ? "S" : "H") + (globalvariables.TenantNoAcctNo.Length > 3 ? globalvariables.TenantNoAcctNo.Substring(0, 4) : globalvariables.TenantNoAcctNo) + (termNo.Length == 1 ? "0" + termNo : termNo) + "1." + GetDateExtension(date);
                    else
                        result = "D" + (globalvariables.TenantNoAcctNo.Length > 3 ? globalvariables.TenantNoAcctNo.Substring(0, 4) : globalvariables.TenantNoAcctNo) + (termNo.Length == 1 ? "0" + termNo : termNo) + "1." + GetDateExtension(date);
                    break;
                case MallKeyword.SHANGRILA: result = date.ToString("MMddyyyy") + ".txt"; break;
                case MallKeyword.FILINVEST:
                    // This scheme takes its 4-character part from TenantName, not from the tenant
                    // account number used by the other keys.
                    result = (type == Type.Daily ? "S" : "H") + (globalvariables.TenantName.Length > 4 ? globalvariables.TenantName.Substring(0, 4) : globalvariables.TenantName) + (termNo.Length == 1 ? "0" + termNo : termNo) + "1." + GetDateExtension(date);
                    break;
                default: result = "none"; break;
            }

            return result;
        }

        /// <summary>
        /// Encodes the month in one character and appends the two-digit day: months 1–9 use their
        /// digit and 10–12 use A–C, so 7 March gives "307" and 25 December gives "C25".
        /// </summary>
        private static string GetDateExtension(DateTime datetime)
        {
            var month = datetime.ToString("MM");
            var day = datetime.ToString("dd");

            switch(month)
            {
                case "10": month = "A"; break;
                case "11": month = "B"; break;
                case "12": month = "C"; break;
                // For "01".."09" the second character is the month digit.
                default: month = month.Substring(1, 1); break;
            }

            return month + day;
        }

        /// <summary>
        /// Totals the listed terminals' sales and prints them as a two-column Z-read on the receipt
        /// printer. The label/value table is built first, then the header, title, table, date and
        /// footer are written to PrinterHelper in that order before a single Print. An empty list
        /// prints all totals as zero.
        /// </summary>
        public static void PrintConsolidated (DateTime date, List<salesdata> saleslist)
        {
            DataTable consolidated = new DataTable();
            // Two unnamed columns: the label and its value.
            consolidated.Columns.Add();
            consolidated.Columns.Add();

            decimal DailySales = 0, TotalDiscount = 0, TotalRefund = 0, TotalVoidCancel = 0, TotalVAT = 0, TotalServiceCharge = 0, TotalTaxExempt = 0, RawGross = 0;
            int TransCount = 0, CustomerCount = 0;


            foreach(var x in saleslist)
            {
                DailySales += x.dailysales;
                TotalDiscount += x.totaldiscount;
                TotalRefund += x.refund;
                TotalVoidCancel += x.voidamount;
                TotalVAT += x.vat;
                TotalServiceCharge += x.servicecharge;
                TotalTaxExempt += x.nonvatsales;
                RawGross += x.rawgross;
                TransCount += x.nooftrans;
                // The value in others is summed as the customer count.
                CustomerCount += x.others;
            }

            consolidated.Rows.Add("Daily Sales", DailySales.ToString("N2"));
            consolidated.Rows.Add("Total Discount", TotalDiscount.ToString("N2"));
            consolidated.Rows.Add("Total Refund", TotalRefund.ToString("N2"));
            consolidated.Rows.Add("Total Cancelled/Void", TotalVoidCancel.ToString("N2"));
            consolidated.Rows.Add("Total VAT", TotalVAT.ToString("N2"));
            consolidated.Rows.Add("Total Service Charge", TotalServiceCharge.ToString("N2"));
            consolidated.Rows.Add("Total Non Taxable", TotalTaxExempt.ToString("N2"));
            consolidated.Rows.Add("Raw  Gross", RawGross.ToString("N2"));
            // The two counts are added as ints, not as N2 strings.
            consolidated.Rows.Add("Transaction Count", TransCount);
            consolidated.Rows.Add("Customer Count", CustomerCount);

            // Column width defaults to 64 characters; the two named receipt formats narrow it to
            // 40 or 42.
            int stringwidth = 64;

            if (globalvariables.PrintReceiptFormat == "76mm_journal")
                stringwidth = 40;
            else if (globalvariables.PrintReceiptFormat == "JNF_57mm")
                stringwidth = 42;

            PrinterHelper printer = new PrinterHelper(stringwidth);

            // Each nonzero setting overrides the matching PrinterHelper width or spacing; zero
            // keeps the value set by the constructor.
            if (globalvariables.PrintReceiptBuffer != 0)
                printer.StringBufferWidth = globalvariables.PrintReceiptBuffer;

            if (globalvariables.PrintReceiptActual != 0)
                printer.StringFullWidth = globalvariables.PrintReceiptActual;

            if (globalvariables.PrintReceiptLimit != 0)
                printer.StringWidth = globalvariables.PrintReceiptLimit;

            if (globalvariables.PrintReceiptLinespacing != 0)
                printer.LineSpacing = globalvariables.PrintReceiptLinespacing;

            // HEADER SECTION
            printer.NormalFont();
            printer.CPI12();
            // The header is one centred column spanning the full StringWidth, read after any
            // overrides above.
            printer.WriteTable(GetHeader(), new StringAlignment[] { StringAlignment.Center }, new int[] { printer.StringWidth });
            printer.WriteLines(" ");

            // REPORT NAME SECTION
            printer.LargeFont();
            printer.CPI12();
            printer.WriteLines("CONSOLIDATED REPORT Z-READ");
            printer.WriteLines(" ");

            // CONSOLIDATED DATA SECTION
            printer.NormalFont();
            printer.CPI12();
            // Label and value each get half the width, left and right aligned; integer division
            // drops one character when the width is odd.
            printer.WriteTable(consolidated, new StringAlignment[] { StringAlignment.Near, StringAlignment.Far }, new int[] { printer.StringWidth / 2, printer.StringWidth / 2 });
            printer.WriteRepeatingCharacterLine('-');
            printer.WriteLines("DATE: " + date.ToString("MM/dd/yyyy"));
            printer.WriteLines(" ");

            // FOOTER SECTION
            printer.WriteLines("*** END OF REPORT ***");

            // The cutter runs only if Print returns; any exception from either call is shown in a
            // message box with its stack trace rather than thrown to the caller.
            try
            {
                printer.Print();
                printer.ActivateCutter();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// One-column table for the report header: the configured business name, then the fixed
        /// text "AYALA MALL".
        /// </summary>
        public static DataTable GetHeader ()
        {
            DataTable header = new DataTable();
            header.Columns.Add();

            header.Rows.Add(globalvariables.BusinessName);
            header.Rows.Add("AYALA MALL");

            return header;
        }
    }
}
