using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

namespace AccredGenerator.helpers
{
    /// <summary>
    /// Collects the lines of a receipt, each in the font chosen before it was written, and prints
    /// them on the default printer.
    /// </summary>
    public class PrinterHelper
    {
        private readonly List<KeyValuePair<string, Font>> _lines = new List<KeyValuePair<string, Font>>();
        private Font _font;
        private bool _large;
        private int _charactersPerInch = 10;

        /// <summary>
        /// The characters printed on a line.
        /// </summary>
        public int StringWidth { get; set; }
        /// <summary>
        /// The most characters the paper takes on a line; a longer line is cut there.
        /// </summary>
        public int StringFullWidth { get; set; }
        /// <summary>
        /// Spaces put in front of every line.
        /// </summary>
        public int StringBufferWidth { get; set; }
        /// <summary>
        /// Added between lines.
        /// </summary>
        public int LineSpacing { get; set; }

        public PrinterHelper(int stringWidth)
        {
            StringWidth = stringWidth;
            StringFullWidth = stringWidth;
            NormalFont();
        }

        #region Fonts
        public void NormalFont()
        {
            _large = false;
            SetFont();
        }

        public void LargeFont()
        {
            _large = true;
            SetFont();
        }

        public void CPI12()
        {
            _charactersPerInch = 12;
            SetFont();
        }

        private void SetFont()
        {
            // A monospaced character is 0.6 of the font size wide, so 120 points over the pitch
            // gives that many characters an inch, e.g. 10 points for 12.
            _font = new Font(FontFamily.GenericMonospace, 120f / _charactersPerInch * (_large ? 1.5f : 1f), _large ? FontStyle.Bold : FontStyle.Regular);
        }
        #endregion

        #region Writing
        public void WriteLines(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string buffered = new string(' ', StringBufferWidth) + line.TrimEnd('\r');
                _lines.Add(new KeyValuePair<string, Font>(buffered.Length > StringFullWidth ? buffered.Substring(0, StringFullWidth) : buffered, _font));
            }
        }

        /// <summary>
        /// One line a row, each cell placed in its column's width by its column's alignment.
        /// </summary>
        public void WriteTable(DataTable table, StringAlignment[] alignments, int[] widths)
        {
            foreach (DataRow row in table.Rows)
            {
                string line = "";
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    string cell = row[i].ToString();
                    int width = widths[i];
                    if (cell.Length > width)
                        cell = cell.Substring(0, width);
                    switch (alignments[i])
                    {
                        case StringAlignment.Near:
                            cell = cell.PadRight(width);
                            break;
                        case StringAlignment.Far:
                            cell = cell.PadLeft(width);
                            break;
                        default:
                            cell = cell.PadLeft((width + cell.Length) / 2).PadRight(width);
                            break;
                    }
                    line += cell;
                }
                WriteLines(line);
            }
        }

        public void WriteRepeatingCharacterLine(char character)
        {
            WriteLines(new string(character, StringWidth));
        }
        #endregion

        #region Printing
        /// <summary>
        /// Prints the written lines as one job on the default printer; where there is none, the
        /// PrintDocument's own exception is raised.
        /// </summary>
        public void Print()
        {
            using (PrintDocument document = new PrintDocument())
            {
                // A receipt is printed from the corner of the printable area; StringBufferWidth
                // gives its left margin.
                document.PrintPage += (sender, e) =>
                {
                    float y = 0;
                    foreach (KeyValuePair<string, Font> line in _lines)
                    {
                        e.Graphics.DrawString(line.Key, line.Value, Brushes.Black, 0, y);
                        y += line.Value.GetHeight(e.Graphics) + LineSpacing;
                    }
                };
                document.Print();
            }
        }

        /// <summary>
        /// A job of its own whose blank lines feed the paper past the cutter, where the receipt
        /// printer's driver cuts it.
        /// </summary>
        public void ActivateCutter()
        {
            _lines.Clear();
            for (int i = 0; i < 5; i++)
                WriteLines(" ");
            Print();
        }
        #endregion
    }
}
