/*
 * Exposes one lazily created logger that writes under the user's Personal folder, in a subfolder
 * named for the product, with file names prefixed by the mall key and code.
 */
using AccredGenerator.helpers;
using AccredGenerator.model;

namespace AccredGenerator.entities
{
    public class AccredLogger : Logger
    {
        private static AccredLogger _accredLogger;
        
        public static AccredLogger Instance
        {
            get
            {
                if (_accredLogger == null)
                    _accredLogger = new AccredLogger();
                return _accredLogger;
            }
        }

        /// <summary>
        /// The prefix is built only once, here, so later changes to the mall globals do not reach
        /// it.
        /// </summary>
        private AccredLogger() : base(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\" +
            System.Windows.Forms.Application.ProductName + @"\",
            globalvariables.MallKey + "_" + globalvariables.MallCode + "_")
        {
            AppendDateToFileName = true;
            ShowDateTime = true;
            ShowProcessId = true;
        }
    }
}
