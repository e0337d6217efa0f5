/*
 * Reads and writes JSON files with Newtonsoft.Json. WriteJsonFile serializes an object as indented
 * JSON, makes sure the folder and file exist, then overwrites the file. ReadJsonFile returns the
 * raw text, or an empty string for a missing file, and Deserialize passes that text to Newtonsoft
 * as a List<T>, so the file is expected to hold a JSON array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace AccredGenerator.helpers
{
    internal static class JsonHelper
    {
        /// <summary>
        /// Write json file
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="_filePath"></param>
        public static void WriteJsonFile(Object _object, string _filePath)
        {
            var sJson = JsonConvert.SerializeObject(_object, Formatting.Indented);
            // Errors while creating the folder or pre-opening the file are ignored. The write
            // below then throws its own exception if the path is still unusable.
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(_filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
                }

                // Opening with OpenOrCreate and closing at once creates an empty file when none
                // exists and leaves an existing file untouched.
                FileStream inputFilestream = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter inputStreamWriter = new StreamWriter(inputFilestream);
                inputStreamWriter.Close();
                inputFilestream.Close();
            }
            catch (Exception ex)
            {

            }

            //Update file
            using (FileStream writeFilestream = new FileStream(_filePath, FileMode.Create, FileAccess.Write))
            using (var updateStreamWriter = new StreamWriter(writeFilestream))
            {
                // FileMode.Create truncates any existing content, so the file ends up holding only
                // this JSON followed by a line break.
                updateStreamWriter.WriteLine(sJson);
            }
        }

        /// <summary>
        /// Read json file
        /// </summary>
        /// <param name="_filePath"></param>
        /// <returns></returns>
        public static string ReadJsonFile(string _filePath)
        {
            if (File.Exists(_filePath))
            {
                return File.ReadAllText(_filePath);
            }
            else
            {
                return "";
            }
        }
        public static List<T> Deserialize<T>(string path)
        {
            // Expects a JSON array whose elements map to T; for example, a file holding two
            // objects in brackets gives a two-item list.
            return JsonConvert.DeserializeObject<List<T>>(ReadJsonFile(path));
        }

    }
}
