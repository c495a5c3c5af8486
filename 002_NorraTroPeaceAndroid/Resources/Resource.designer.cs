// Made by Resources/make-designer.sh from Resources/ with aapt, as the Xamarin build makes it. Do not edit.
namespace NorraTro.Peace.Droid
{
    public partial class Resource
    {
        public partial class Attribute
        {
        }
        public partial class Color
        {
            public const int permission_set_text = 2131034112;
            public const int widget_background_dark = 2131034172;
            public const int widget_background_light = 2131034176;
            public const int widget_border_dark = 2131034169;
            public const int widget_border_light = 2131034173;
            public const int widget_highlight_dark = 2131034170;
            public const int widget_highlight_light = 2131034174;
        }
        public partial class Drawable
        {
            public const int _close = 2131165184;
            public const int cancel = 2131165186;
            public const int close = 2131165187;
            public const int icon = 2131165185;
            public const int notification_template_icon_bg = 2131165188;
            public const int pause_dark = 2131165189;
            public const int play_dark = 2131165190;
            public const int search1 = 2131165191;
            public const int search2 = 2131165192;
        }
        public partial class Id
        {
            public const int sliding_tabs = 2131231122;
            public const int snackbar_text = 2131230720;
            public const int toolbar = 2131231123;
            public const int widgetBackground = 2131231106;
            public const int widgetBorder = 2131231107;
            public const int widgetCard = 2131231109;
            public const int widgetDates = 2131231108;
            public const int widgetMessage = 2131231112;
            public const int widgetMessagePanel = 2131231113;
            public const int widgetPrayer1 = 2131231115;
            public const int widgetPrayer2 = 2131231116;
            public const int widgetPrayer3 = 2131231117;
            public const int widgetPrayer4 = 2131231118;
            public const int widgetPrayer5 = 2131231119;
            public const int widgetPrayer6 = 2131231120;
            public const int widgetPrayers = 2131231121;
            public const int widgetRefresh = 2131231110;
            public const int widgetTime = 2131231114;
        }
        public partial class Layout
        {
            public const int list_selector = 2131427428;
            public const int Tabbar = 2131427328;
            public const int Toolbar = 2131427329;
            public const int Widget_Layout = 2131427483;
        }
        public partial class Style
        {
            public const int MainTheme = 2131689473;
            public const int splashscreen = 2131689472;
        }
        public partial class Xml
        {
            public const int appwidgetprovider = 2131820545;
        }
    }
}
