/*
 * Maps the JSON of an hourly sales response. The response has a data object, a numeric state and a
 * message. Data has one property for each of the 24 "HH:00" keys, and each hour holds its details:
 * date, hour, sales, transaction count, tenant, terminal, VAT, service charge and discount.
 * Json.NET matches by key name, so JSON order does not matter, and an hour missing from the
 * response leaves its property null.
 */
using Newtonsoft.Json;
using System;

namespace AccredGenerator.model
{
    public class hourly
    {
        /// <summary>
        /// GenerateTextFile treats a null Data as a device with no data for the day.
        /// </summary>
        [JsonProperty("data")]
        public Data Data { get; set; }

        [JsonProperty("state")]
        public long State { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }
    }

    public class Data
    {
        /// <summary>
        /// The properties are declared from 06:00 through 23:00 and then 00:00 through 05:00.
        /// </summary>
        [JsonProperty("06:00")]
        public details The0600 { get; set; }

        [JsonProperty("07:00")]
        public details The0700 { get; set; }

        [JsonProperty("08:00")]
        public details The0800 { get; set; }

        [JsonProperty("09:00")]
        public details The0900 { get; set; }

        [JsonProperty("10:00")]
        public details The1000 { get; set; }

        [JsonProperty("11:00")]
        public details The1100 { get; set; }

        [JsonProperty("12:00")]
        public details The1200 { get; set; }

        [JsonProperty("13:00")]
        public details The1300 { get; set; }

        [JsonProperty("14:00")]
        public details The1400 { get; set; }

        [JsonProperty("15:00")]
        public details The1500 { get; set; }

        [JsonProperty("16:00")]
        public details The1600 { get; set; }

        [JsonProperty("17:00")]
        public details The1700 { get; set; }

        [JsonProperty("18:00")]
        public details The1800 { get; set; }

        [JsonProperty("19:00")]
        public details The1900 { get; set; }

        [JsonProperty("20:00")]
        public details The2000 { get; set; }

        [JsonProperty("21:00")]
        public details The2100 { get; set; }

        [JsonProperty("22:00")]
        public details The2200 { get; set; }

        [JsonProperty("23:00")]
        public details The2300 { get; set; }

        [JsonProperty("00:00")]
        public details The0000 { get; set; }

        [JsonProperty("01:00")]
        public details The0100 { get; set; }

        [JsonProperty("02:00")]
        public details The0200 { get; set; }

        [JsonProperty("03:00")]
        public details The0300 { get; set; }

        [JsonProperty("04:00")]
        public details The0400 { get; set; }

        [JsonProperty("05:00")]
        public details The0500 { get; set; }
    }

    public class details
    {
        /// <summary>
        /// Json.NET parses this as a DateTime; text it cannot read throws during deserialization.
        /// </summary>
        [JsonProperty("TRANDATE")]
        public DateTime Trandate { get; set; }

        /// <summary>
        /// The hour and the transaction count are strings here, not numbers.
        /// </summary>
        [JsonProperty("HOUR")]
        public string Hour { get; set; }

        /// <summary>
        /// These amounts are non-nullable decimals, so a JSON null for any of them makes Json.NET
        /// throw instead of storing zero.
        /// </summary>
        [JsonProperty("SALES")]
        public decimal Sales { get; set; }

        [JsonProperty("TRANCNT")]
        public string Trancnt { get; set; }

        [JsonProperty("TENTNAME")]
        public string Tentname { get; set; }

        [JsonProperty("TERMNUM")]
        public string Termnum { get; set; }

        [JsonProperty("VAT")]
        public decimal Vat { get; set; }

        [JsonProperty("SERVICE")]
        public decimal Service { get; set; }

        [JsonProperty("DISCOUNT")]
        public decimal Discount { get; set; }
       
    }
}
