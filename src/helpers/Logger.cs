using AccredGenerator.model;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace AccredGenerator.helpers
{
    /// <summary>
    /// Appends lines to a text log named by a folder and a file-name prefix.
    /// </summary>
    public class Logger
    {
        private readonly string _folder;
        private readonly string _fileNamePrefix;

        public bool AppendDateToFileName { get; set; }
        public bool ShowDateTime { get; set; }
        public bool ShowProcessId { get; set; }

        public Logger(string folder, string fileNamePrefix)
        {
            _folder = folder;
            _fileNamePrefix = fileNamePrefix;
        }

        /// <summary>
        /// Appends one line to folder + prefix (+ yyyyMMdd) + ".txt", led by the date and time
        /// and the process id where those are set.
        /// </summary>
        public void Write(string message)
        {
            Directory.CreateDirectory(_folder);
            string line = message;
            if (ShowProcessId)
                line = "[" + Process.GetCurrentProcess().Id + "] " + line;
            if (ShowDateTime)
                line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line;
            File.AppendAllText(_folder + _fileNamePrefix + (AppendDateToFileName ? DateTime.Now.ToString("yyyyMMdd") : "") + ".txt", line + Environment.NewLine);
        }

        /// <summary>
        /// Whether the sales integration server, the host and port of Uri, takes a connection
        /// within one second.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                Uri uri = new Uri(globalvariables.Uri);
                using (TcpClient client = new TcpClient())
                {
                    return client.ConnectAsync(uri.Host, uri.Port).Wait(1000) && client.Connected;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
