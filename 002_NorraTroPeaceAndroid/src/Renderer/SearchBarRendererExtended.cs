/*
 * Renderer for SearchBarCustom that restyles the native SearchView. It swaps the search and close
 * icons for theme-specific drawables, can hide the search icon, and makes one named inner view's
 * background transparent. RemoveIcons runs when the element is set and again whenever shared code
 * sets SearchBarCustomRendererActivation, which the renderer then clears. A second flag,
 * SearchBarClearAutoFocusOnStart, lets the first property change that finds the bar focused remove
 * that focus once.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VelraVan.Code;
using NorraTro.Peace.Controls;
using Xamarin.Forms.Platform.Android;
using static VelraVan.Code.Enums;
using DU = Data.StringResources;

[assembly: Xamarin.Forms.ExportRenderer(typeof(NorraTro.Peace.Controls.SearchBarCustom), typeof(NorraTro.Peace.Droid.Renderer.SearchBarRendererExtended))]

namespace NorraTro.Peace.Droid.Renderer
{
    public class SearchBarRendererExtended : SearchBarRenderer
    {
        public SearchBarRendererExtended(Context context)
          : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            try
            {
                base.OnElementChanged(e);

                RemoveIcons();
            }
            catch { }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                if (Control != null && Element != null)
                {
                    SearchBarCustom _SearchBarControl = Element as SearchBarCustom;

                    // One-shot request: the icons are reapplied from the current theme and
                    // ShowSearchIcon, then the flag is reset so later property changes do not
                    // repeat the work.
                    if (_SearchBarControl.SearchBarCustomRendererActivation)
                    {
                        RemoveIcons();

                        _SearchBarControl.SearchBarCustomRendererActivation = false;
                    }

                    // The flag stays set until the bar is actually focused. The first property
                    // change that finds it focused unfocuses it and clears the flag, and focus
                    // after that is left alone.
                    if (_SearchBarControl.SearchBarClearAutoFocusOnStart)
                    {
                        if (Element.IsFocused)
                        {
                            Element.Unfocus();

                            _SearchBarControl.SearchBarClearAutoFocusOnStart = false;
                        }
                    }
                }
            }
            catch { }
        }

        void RemoveIcons()
        {
            try
            {
                if (Control != null && Element != null)
                {
                    SearchBarCustom _SearchBarControl = Element as SearchBarCustom;

                    var _SearchView = this.Control;

                    // Setting Iconified and then SetIconifiedByDefault(false) keeps the search
                    // field expanded instead of collapsed to an icon.
                    _SearchView.Iconified = true;

                    _SearchView.SetIconifiedByDefault(false);

                    // View ids are resolved by name at run time through GetIdentifier, which gives
                    // 0 for an unknown name. The null checks below skip any view that is not
                    // found.
                    var _IdSearchMagIcon = Context.Resources.GetIdentifier(DU.GetString189(), null, null);

                    var _SearchMagIcon = _SearchView.FindViewById(_IdSearchMagIcon);

                    var _Close = Context.Resources.GetIdentifier(DU.GetString190(), null, null);

                    var _CloseIcon = _SearchView.FindViewById(_Close);

                    // The dark theme gets search2 and _close, and any other theme gets search1 and
                    // close. When ShowSearchIcon is false, the search icon's drawable is cleared
                    // instead.
                    if (Constants.AppThemer == Themer.Dark)
                    {
                        if (_SearchMagIcon != null)
                        {
                            if (_SearchBarControl.ShowSearchIcon)
                            {
                                ((_SearchMagIcon) as ImageView).SetImageResource(Resource.Drawable.search2);
                            }
                            else
                            {
                                ((_SearchMagIcon) as ImageView).SetImageDrawable(null);
                            }
                        }

                        if (_CloseIcon != null)
                        {
                            ((_CloseIcon) as ImageView).SetImageResource(Resource.Drawable._close);
                        }
                    }
                    else
                    {
                        if (_SearchMagIcon != null)
                        {
                            if (_SearchBarControl.ShowSearchIcon)
                            {
                                ((_SearchMagIcon) as ImageView).SetImageResource(Resource.Drawable.search1);
                            }
                            else
                            {
                                ((_SearchMagIcon) as ImageView).SetImageDrawable(null);
                            }
                        }

                        if (_CloseIcon != null)
                        {
                            ((_CloseIcon) as ImageView).SetImageResource(Resource.Drawable.close);
                        }
                    }

                    // The view found under this resource name gets a transparent background; if no
                    // such view is found, nothing changes.
                    var _Search = Resources.GetIdentifier(DU.GetString191(), null, null);

                    View _SearchPlate = Control.FindViewById(_Search);

                    if (_SearchPlate != null)
                    {
                        _SearchPlate.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    }
                }
            }
            catch { }
        }
    }
}
