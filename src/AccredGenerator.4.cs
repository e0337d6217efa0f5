using ApplicationUpdater;
using AccredGenerator.enums;
using AccredGenerator.helpers;
using AccredGenerator.Properties;
using AccredGenerator.model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace AccredGenerator
{
    public partial class AccredGenerator : BaseForm
    {
    }
}
