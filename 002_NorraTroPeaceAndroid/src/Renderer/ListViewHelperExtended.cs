/*
 * Lets shared code ask which AyatFlex items a Xamarin.Forms ListView currently shows on Android;
 * the class is registered through the DependencyService as IListViewHelper. It goes from the Forms
 * list to its native ListView, maps each visible row to its adapter position, and turns the
 * adapter's Java item back into the managed object with Cast.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Views;
using NorraTro.Peace.Droid.Renderer;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using AListView = global::Android.Widget.ListView;
using StringResources = global::Data.StringResources;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Renderer.ListViewHelperExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class ListViewHelperExtended : IListViewHelper
    {
        /// <summary>
        /// Uses reflection to read a property, named by a string resource, from the runtime type of
        /// the Java wrapper, and returns its value as T. It returns null if the property is absent,
        /// its value is not a T, or anything throws.
        /// </summary>
        public static T Cast<T>(Java.Lang.Object obj) where T : class
        {
            try
            {
                var propInfo = obj.GetType().GetProperty(StringResources.GetString187());
                return propInfo == null ? null : propInfo.GetValue(obj, null) as T;
            }
            catch
            {

            }

            return null;
        }

        public List<AyatFlex> GetListViewVisibleItems(ListView lv)
        {
            List<AyatFlex> items = new List<AyatFlex>();

            try
            {
                // Only rows the native list has laid out are its children, so the loop sees rows
                // from top to bottom.
                AListView listView = ((ListViewRenderer)Xamarin.Forms.Platform.Android.Platform.GetRenderer(lv)).Control;
                for (int i = 0; i < listView.ChildCount; i++)
                {
                    var childView = listView.GetChildAt(i);
                    if (childView.Visibility == ViewStates.Visible)
                    {
                        var p = listView.GetPositionForView(childView);
                        if (p >= 0 && p != global::Android.Widget.AdapterView.InvalidPosition && p < listView.Adapter.Count)
                        {
                            var item = listView.Adapter.GetItem(p);
                            if (item != null)
                            {
                                var ayatFlex = Cast<AyatFlex>(item);
                                // Contains uses AyatFlex equality, so an item seen in two rows is
                                // returned once.
                                if (ayatFlex != null && !items.Contains(ayatFlex))
                                {
                                    items.Add(ayatFlex);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // An exception partway through returns the items gathered so far. If the renderer is
            // not a ListViewRenderer, the cast throws and the list comes back empty.
            return items;
        }
    }
}
