/*
 * Holds one device's sales totals for one day. Amounts are decimals, counts are ints, and receipt
 * and transaction ranges, the Z-read marker and the terminal are strings. GenerateTextFile builds
 * an instance from a response's "data" token with ToObject. Json.NET calls the parameterless
 * constructor first, so init sets the starting values, and then the JSON values overwrite them.
 * Json.NET matches lowercase property names to keys without regard to case, and any key the
 * response lacks keeps its starting value.
 */
using System.Windows.Forms;

namespace AccredGenerator.model
{
    public class salesdata
    {
        /// <summary>
        /// These two amounts are read as decimals, so a JSON value with fractional cents keeps its
        /// exact digits.
        /// </summary>
        public decimal oldgrandtotal { get; set; }

        public decimal newgrandtotal { get; set; }
        public decimal deptsum { get; set; }
        public decimal regulardiscount { get; set; }
        public decimal seniordiscount { get; set; }
        public decimal pwddiscount { get; set; }
        public decimal onlinediscount { get; set; }
        public decimal employeediscount { get; set; }
        public decimal vipdiscount { get; set; }
        public decimal gpcdiscount { get; set; }
        public decimal vat { get; set; }
        public decimal vatablesales { get; set; }
        public decimal nonvatsales { get; set; }
        public decimal servicecharge { get; set; }
        public decimal othertax { get; set; }
        public decimal refund { get; set; }
        /// <summary>
        /// nooftrans is an int, so a fractional JSON value fails deserialization instead of being
        /// stored.
        /// </summary>
        public int nooftrans { get; set; }
        public decimal cashsales { get; set; }
        public decimal chargesales { get; set; }
        public decimal giftchequqsales { get; set; }
        public decimal debitcardsales { get; set; }
        public decimal othertendersales { get; set; }
        public decimal mastercardsales { get; set; }
        public decimal visasales { get; set; }
        public decimal amexsales { get; set; }
        public decimal dinerssales { get; set; }
        public decimal jcbsales { get; set; }
        public decimal othercardsales { get; set; }
        public int cashcount { get; set; }
        public int gifchequecount { get; set; }
        public int debitcount { get; set; }
        public int othertendercount { get; set; }
        public int mastercardcount { get; set; }
        public int visacount { get; set; }
        public int jcbcount { get; set; }
        public int amexcount { get; set; }
        public int dinerscount { get; set; }
        public int othercardcount { get; set; }
        public int readcount { get; set; }
        public decimal dailysales { get; set; }
        public decimal voidamount { get; set; }
        public int tempendtrans { get; set; }
        public decimal totaldiscount { get; set; }
        public decimal rawgross { get; set; }
        public int others { get; set; }
        public int cancelcount { get; set; }
        public decimal discountamount { get; set; }
        public int discountedcount { get; set; }
        public decimal seniordiscountamount { get; set; }
        public int seniortranscount { get; set; }
        public decimal pwddiscountamount { get; set; }
        public decimal promotiondiscount { get; set; }
        /// <summary>
        /// The range, Z-read and terminal strings default to "0" both here and in init.
        /// </summary>
        public string orbegin { get; set; } = "0";
        public string orend { get; set; } = "0";
        public int pwdtranscount { get; set; }
        public int currentreadcount { get; set; }
        public string transbegin { get; set; } = "0";
        public string transend { get; set; } = "0";
        public decimal chargesalesamount { get; set; }
        public decimal chargesalesvat { get; set; }
        public string is_zread { get; set; } = "0";
        public string terminalno { get; set; } = "0";
        public string tenantname { get; set; } = "";
        public int reprintcount { get; set; }
        public decimal reprintedamount { get; set; }
        public decimal voidpwdamt { get; set; }
        public decimal voidsenioramt { get; set; }

        /// <summary>
        /// Json.NET uses this constructor, so every instance starts from init's values before the
        /// JSON is applied.
        /// </summary>
        public salesdata ()
        {
            init();
        }
        /// <summary>
        /// init sets most properties back to zero, "0" or "". The online, employee, VIP, GPC and
        /// promotion discounts, tempendtrans, voidpwdamt and voidsenioramt are not listed. They
        /// keep their current values if init is called again on an existing instance; on a new
        /// instance they are already zero.
        /// </summary>
        public void init()
        {
            oldgrandtotal = 0.00m;
            newgrandtotal = 0.00m;
            deptsum = 0.00m;
            regulardiscount = 0.00m;
            seniordiscount = 0.00m;
            pwddiscount = 0.00m;
            vat = 0.00m;
            vatablesales = 0.00m;
            nonvatsales = 0.00m;
            servicecharge = 0.00m;
            othertax = 0.00m;
            refund = 0.00m;
            orbegin = "0";
            orend = "0";
            nooftrans = 0;
            transbegin = "0";
            transend = "0";
            cashsales = 0.00m;
            chargesales = 0.00m;
            giftchequqsales = 0.00m;
            debitcardsales = 0.00m;
            othertendersales = 0.00m;
            mastercardsales = 0.00m;
            visasales = 0.00m;
            amexsales = 0.00m;
            dinerssales = 0.00m;
            jcbsales = 0.00m;
            othercardsales = 0.00m;
            cashcount = 0;
            gifchequecount = 0;
            debitcount = 0;
            othertendercount = 0;
            mastercardcount = 0;
            visacount = 0;
            jcbcount = 0;
            amexcount = 0;
            dinerscount = 0;
            othercardcount = 0;
            readcount = 0;
            dailysales = 0.00m;
            voidamount = 0.00m;
            is_zread = "0";
            terminalno = "0";
            totaldiscount = 0.00m;
            // tenantname goes back to an empty string, while terminalno above goes back to "0".
            tenantname = "";
            rawgross = 0.00m;
            others = 0;
            cancelcount = 0;
            discountamount = 0.00m;
            discountedcount = 0;
            seniordiscountamount = 0.00m;
            seniortranscount = 0;
            pwddiscountamount = 0.00m;
            pwdtranscount = 0;
            currentreadcount = 0;
            chargesalesamount = 0.00m;
            chargesalesvat = 0.00m;
            reprintcount = 0;
            reprintedamount = 0.00m;
        }
    }


}
