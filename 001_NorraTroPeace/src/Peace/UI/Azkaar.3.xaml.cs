using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using VelraVan.Code;
using SQLite;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using Syncfusion.SfRadialMenu.XForms;
using Data;
using Localization;

namespace NorraTro.Peace.UI
{
	public partial class Azkaar : BasePage
	{
	}
}
