using System.Windows.Forms;

namespace AccredGenerator
{
    /// <summary>
    /// The form that the program's windows derive from.
    /// </summary>
    public class BaseForm : Form
    {
    }
}
