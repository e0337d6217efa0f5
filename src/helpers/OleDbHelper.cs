/*
 * Creates dBase IV tables through the Jet 4.0 OLE DB provider, where the data source is a folder
 * and each table is a .dbf file inside it. WriteDbfTable prepares the folder and removes any
 * earlier file for the same table. It then creates the table from a column-name-to-type map and
 * inserts each data row with its own command.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace AccredGenerator.helpers
{
    public static class OleDbHelper
    {
        /// <summary>
        /// Writes a dBase (dbf) table with the given columns and rows
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="tableName"></param>
        /// <param name="columnDictionary"></param>
        /// <param name="data"></param>
        public static void WriteDbfTable(string folderPath, string tableName, Dictionary<string, string> columnDictionary, List<string> data)
        {
            
            // The connection string names only the folder. The connection is opened after the
            // folder check below, so a new folder already exists when the provider connects.
            using (OleDbConnection connection = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + folderPath + ";" + "Extended Properties=dBase IV"))
            {
                using (OleDbCommand command = connection.CreateCommand())
                {
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    else
                    {

                        // A newly created folder cannot hold an old table, so only an existing
                        // folder is checked. Deleting the earlier .dbf lets CREATE TABLE start a
                        // fresh file.
                        var dbfPath = folderPath + (folderPath.EndsWith("\\") ? "" : "\\") + tableName + ".dbf";
                        if (File.Exists(dbfPath))
                        {
                            File.Delete(dbfPath);
                        }
                    }
                    connection.Open();
                    string strcol = "";
                    columnDictionary.ToList().ForEach(x => {

                        // Each entry appends ", NAME TYPE". For {NAME: "C(20)", AMT: "N(10,2)"},
                        // strcol becomes ", NAME C(20), AMT N(10,2)".
                        strcol = strcol + ", " + x.Key + " " + x.Value;
                    });

                    // Substring(1) drops only the leading comma and leaves a harmless space. With
                    // an empty dictionary strcol is empty, and Substring(1) throws
                    // ArgumentOutOfRangeException before any table is created.
                    command.CommandText = "CREATE TABLE " + tableName + " (" + strcol.Substring(1) + ")";
                    command.ExecuteNonQuery();
                    // Columns are listed in the dictionary's enumeration order, so each data
                    // string must give its values in that same order.
                    strcol = "INSERT INTO " + tableName + " (" + string.Join(",", columnDictionary.Keys.ToArray()) + ") VALUES ";
                    foreach(string dat in data)
                    {
                        // Each string is inserted as written between parentheses, so it must
                        // already be a comma-separated list of SQL literals such as "'ABC',
                        // 12.50". An empty data list leaves the table created with no rows.
                        command.CommandText = strcol + "(" + dat + ")";
                        command.ExecuteNonQuery();
                    }
                }

            }
        }
    }
}
