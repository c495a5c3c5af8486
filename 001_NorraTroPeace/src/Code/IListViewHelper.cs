using System.Collections.Generic;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    public interface IListViewHelper
    {
        List<AyatFlex> GetListViewVisibleItems(ListView lv);
    }
}
