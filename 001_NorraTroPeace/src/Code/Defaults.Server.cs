namespace NorraTro.Peace.Code
{
    // The addresses of the app's web pages and files on its own server, built from the server's address (the setting
    // VelraVan.Code.Constants.ApiBaseUrlSettingKey) as ServiceClient builds its API calls. The pages take the user agent
    // (Utilities.BuildUserAgent) after the "?"; WebViewBrowser opens them as its url. pc, py, pD, pd and pE may be replaced
    // from the settings XML (App.LoadSettings).
    public static partial class Defaults
    {
        private static string ServerPage(string path) => VelraVan.Code.Constants.GetApiBaseUrl() + path;

        public static string AssetsBaseUrl => ServerPage("assets/");

        public static string LinkPrivacyPolicyPage => ServerPage("pages/privacy.html?");
        public static string LinkArabicPrivacyPolicyPage => ServerPage("pages/privacy.html?lang=ar&");
        public static string LinkFrenchPrivacyPolicyPage => ServerPage("pages/privacy.html?lang=fr&");
        public static string HelpPage => ServerPage("pages/help.html?");
        public static string HelpPageAr => ServerPage("pages/help.html?lang=ar&");
        public static string HelpPageFr => ServerPage("pages/help.html?lang=fr&");

        // More: share, rate, feedback, privacy, about, help, the linked pages, the words download; the share page (invite)
        public static string SharingMessage => ServerPage("pages/share.html?");
        public static string SharingMessageAr => ServerPage("pages/share.html?lang=ar&");
        public static string SharingMessageFr => ServerPage("pages/share.html?lang=fr&");
        public static string RatingMessage => ServerPage("pages/rate.html?");
        public static string RatingMessageAr => ServerPage("pages/rate.html?lang=ar&");
        public static string RatingMessageFr => ServerPage("pages/rate.html?lang=fr&");
        public static string FeedbackMessage => ServerPage("pages/feedback.html?");
        public static string FeedbackMessageAr => ServerPage("pages/feedback.html?lang=ar&");
        public static string FeedbackMessageFr => ServerPage("pages/feedback.html?lang=fr&");
        public static string PrivacyMessage => LinkPrivacyPolicyPage;
        public static string PrivacyMessageAr => LinkArabicPrivacyPolicyPage;
        public static string PrivacyMessageFr => LinkFrenchPrivacyPolicyPage;
        public static string pO => ServerPage("pages/about.html?");
        public static string pp => HelpPage;
        public static string pQ => HelpPageAr;
        public static string pq => HelpPageFr;
        public static string pD { get => pDValue ?? ServerPage("pages/links.html?"); set => pDValue = value; }
        public static string pd { get => pdValue ?? ServerPage("pages/links.html?lang=ar&"); set => pdValue = value; }
        public static string pE { get => pEValue ?? ServerPage("pages/links.html?lang=fr&"); set => pEValue = value; }
        public static string PrayerTimesSubject => ServerPage("pages/words.html?");
        public static string Shared => ServerPage("pages/invite.html?");
        public static string SharedAr => ServerPage("pages/invite.html?lang=ar&");
        public static string SharedFr => ServerPage("pages/invite.html?lang=fr&");

        // the recitation's and the tasbeeh's pages
        public static string CustomMessageDef => ServerPage("pages/message.html?");
        public static string CustomMessageDefAr => ServerPage("pages/message.html?lang=ar&");
        public static string CustomMessageDefFr => ServerPage("pages/message.html?lang=fr&");
        public static string pJ => ServerPage("pages/contact.html?");
        public static string pj => ServerPage("pages/contact.html?lang=ar&");

        // contribute (Settings), the Facebook page (More "Names", as the web address beside the fb:// one)
        public static string pc { get => pcValue ?? ServerPage("pages/contribute.html?"); set => pcValue = value; }
        public static string py { get => pyValue ?? ServerPage("pages/facebook.html?"); set => pyValue = value; }

        private static string pcValue, pyValue, pDValue, pdValue, pEValue;
    }
}
