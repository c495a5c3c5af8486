namespace NorraTro.Peace
{
    /// <summary>Keys the Recents page reads through `using static NorraTro.Peace.Main`.</summary>
    public static class Main
    {
        /// <summary>AppResources keys (GetResourceLng) and the recents icon's resource key (GetResource).</summary>
        public static class R
        {
            public const string title_recent = "title_recent";
            public const string ic_menu_recent = "ic_menu_recent";
            public const string title_notification = "title_notification";
            public const string notification_removed = "notification_removed";
            public const string notification_remove_all = "notification_remove_all";
            public const string notification_remove_all_completed = "notification_remove_all_completed";
            public const string label_yes = "label_yes";
            public const string label_no = "label_no";
            public const string label_help_recent_list = "label_help_recent_list";
        }

        /// <summary>Names of the messages the Recents page listens to.</summary>
        public static class Config
        {
            public const string OnRefreshImageButton = "OnRefreshImageButton";
        }
    }
}
