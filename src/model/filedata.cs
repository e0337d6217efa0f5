/*
 * Holds a date with a file's FileInfo and name, and has no behavior.
 */
using System;
using System.IO;

namespace AccredGenerator.model
{
    public class filedata
    {
        public DateTime Date { get; set; }

        public FileInfo FileInfo { get; set; }

        public string FileName { get; set; }


    }
}
