// Stands in for System.Data.OleDb with the Jet OLE DB "dBase IV" provider, a Windows component
// that Mono doesn't have. Compiled into the program only off Windows; it carries out the two
// statements that helpers/OleDbHelper.cs sends (CREATE TABLE and INSERT INTO) on real dBase
// table files, named by the table plus ".DBF" in the folder of the connection's Data Source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal string Folder { get; }

        public OleDbConnection(string connectionString)
        {
            // Only the Data Source value is kept, as the folder of the tables, and every other
            // keyword is ignored. The real class throws when no Provider is given; here, a string
            // without Data Source just leaves an empty folder.
            Folder = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public void Open()
        {
            if (!Directory.Exists(Folder))
                throw new DirectoryNotFoundException(Folder);
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(this);
        }

        /// <summary>
        /// Nothing is held open, so this does nothing, whereas the real connection closes itself on
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class OleDbCommand : IDisposable
    {
        private static readonly Encoding Ascii = Encoding.ASCII;
        private readonly OleDbConnection _connection;

        public string CommandText { get; set; }

        internal OleDbCommand(OleDbConnection connection)
        {
            _connection = connection;
        }

        public int ExecuteNonQuery()
        {
            Match create = Regex.Match(CommandText, @"^\s*CREATE TABLE (\w+) \((.*)\)\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (create.Success)
            {
                CreateTable(create.Groups[1].Value, create.Groups[2].Value);
                return 0;
            }
            Match insert = Regex.Match(CommandText, @"^\s*INSERT INTO (\w+) \((.*?)\) VALUES \((.*)\)\s*$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (insert.Success)
            {
                Insert(insert.Groups[1].Value, insert.Groups[2].Value, insert.Groups[3].Value);
                return 1;
            }
            // Any other statement throws NotSupportedException, whereas the real command hands
            // every statement to the provider.
            throw new NotSupportedException(CommandText);
        }

        public void Dispose()
        {
        }

        private string TablePath(string table)
        {
            return Path.Combine(_connection.Folder, table + ".DBF");
        }

        /// <summary>
        /// Writes an empty table: the header, a 32-byte descriptor a column, the terminator and
        /// the end mark.
        /// </summary>
        private void CreateTable(string table, string columns)
        {
            MatchCollection matches = Regex.Matches(columns, @"`(\w+)`\s+(\w+)(?:\((\d+)(?:,\s*(\d+))?\))?");
            using (BinaryWriter writer = new BinaryWriter(File.Create(TablePath(table)), Ascii))
            {
                int recordLength = 1;
                List<byte[]> descriptors = new List<byte[]>();
                foreach (Match column in matches)
                {
                    byte[] descriptor = new byte[32];
                    Ascii.GetBytes(column.Groups[1].Value.ToUpperInvariant(), 0, Math.Min(10, column.Groups[1].Value.Length), descriptor, 0);
                    switch (column.Groups[2].Value.ToUpperInvariant())
                    {
                        case "DATE":
                            descriptor[11] = (byte)'D';
                            descriptor[16] = 8;
                            break;
                        case "NUMERIC":
                            descriptor[11] = (byte)'N';
                            descriptor[16] = byte.Parse(column.Groups[3].Value);
                            descriptor[17] = column.Groups[4].Success ? byte.Parse(column.Groups[4].Value) : (byte)0;
                            break;
                        case "CHARACTER":
                            descriptor[11] = (byte)'C';
                            descriptor[16] = byte.Parse(column.Groups[3].Value);
                            break;
                        default:
                            throw new NotSupportedException(column.Value);
                    }
                    recordLength += descriptor[16];
                    descriptors.Add(descriptor);
                }
                DateTime today = DateTime.Today;
                writer.Write((byte)0x03);
                writer.Write(new[] { (byte)(today.Year - 1900), (byte)today.Month, (byte)today.Day });
                writer.Write(0);
                writer.Write((short)(32 + 32 * descriptors.Count + 1));
                writer.Write((short)recordLength);
                writer.Write(new byte[20]);
                descriptors.ForEach(writer.Write);
                writer.Write((byte)0x0D);
                writer.Write((byte)0x1A);
            }
        }

        /// <summary>
        /// Appends one record in place of the end mark and counts it in the header.
        /// </summary>
        private void Insert(string table, string columns, string values)
        {
            List<string> names = Regex.Matches(columns, @"\w+").Cast<Match>().Select(x => x.Value.ToUpperInvariant()).ToList();
            // Only quoted values are picked up. An unquoted number such as 5 isn't counted and
            // fails the count check below, though SQL itself accepts it.
            List<string> given = Regex.Matches(values, @"'([^']*)'|""([^""]*)""").Cast<Match>().Select(x => x.Groups[1].Success ? x.Groups[1].Value : x.Groups[2].Value).ToList();
            if (names.Count != given.Count)
                throw new ArgumentException("The number of values differs from the number of columns: " + CommandText);

            using (FileStream stream = new FileStream(TablePath(table), FileMode.Open, FileAccess.ReadWrite))
            {
                BinaryReader reader = new BinaryReader(stream, Ascii);
                stream.Position = 4;
                int count = reader.ReadInt32();
                short headerLength = reader.ReadInt16();
                short recordLength = reader.ReadInt16();
                StringBuilder record = new StringBuilder(" ");
                for (int offset = 32; offset < headerLength - 1; offset += 32)
                {
                    stream.Position = offset;
                    byte[] descriptor = reader.ReadBytes(32);
                    string name = Ascii.GetString(descriptor, 0, 11).TrimEnd('\0');
                    int index = names.IndexOf(name);
                    record.Append(FormatValue(index < 0 ? "" : given[index], (char)descriptor[11], descriptor[16], descriptor[17]));
                }
                stream.Position = headerLength + (long)count * recordLength;
                stream.Write(Ascii.GetBytes(record.ToString()), 0, recordLength);
                stream.WriteByte(0x1A);
                stream.Position = 4;
                stream.Write(BitConverter.GetBytes(count + 1), 0, 4);
            }
        }

        private static string FormatValue(string value, char type, int length, int decimals)
        {
            switch (type)
            {
                case 'D':
                    return value == "" ? new string(' ', 8) : DateTime.ParseExact(value, new[] { "MM/dd/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("yyyyMMdd");
                case 'N':
                    string number = value.Trim() == "" ? "" : decimal.Parse(value, CultureInfo.InvariantCulture).ToString("F" + decimals, CultureInfo.InvariantCulture);
                    return number.Length > length ? new string('*', length) : number.PadLeft(length);
                default:
                    return value.Length > length ? value.Substring(0, length) : value.PadRight(length);
            }
        }
    }
}
