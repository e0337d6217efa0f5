using System.Collections.Specialized;
using System.Net;

namespace AccredGenerator.helpers
{
    public static class Http
    {
        /// <summary>
        /// Posts the values form-encoded and returns the response body.
        /// </summary>
        public static byte[] Post(string url, NameValueCollection values)
        {
            using (WebClient client = new WebClient())
            {
                return client.UploadValues(url, values);
            }
        }
    }
}
