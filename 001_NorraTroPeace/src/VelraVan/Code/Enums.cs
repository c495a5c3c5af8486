using System.Collections.Generic;

namespace VelraVan.Code
{
    public static class Enums
    {
        public enum EnmToastLength
        {
            Short,
            Long
        }

        public enum EnmActionIntent
        {
            None,
            AppNotification,
            Location,
            Storage,
            StorageLocation
        }

        public enum EnmInputType
        {
            Text,
            Number
        }

        public enum EnmPermisions
        {
            ReadExternalStorage,
            WriteExternalStorage,
            AccessCoarseLocation,
            AccessFineLocation,
            PostNotifications
        }

        public enum Themer
        {
            NotInitialized,
            Light,
            Dark
        }

        public enum Severity
        {
            Info,
            Warning,
            Error
        }

        public static List<EnmPermisions> GetEnmListStorage()
        {
            return new List<EnmPermisions> { EnmPermisions.ReadExternalStorage, EnmPermisions.WriteExternalStorage };
        }

        public static List<EnmPermisions> GetEnmListLocation()
        {
            return new List<EnmPermisions> { EnmPermisions.AccessCoarseLocation, EnmPermisions.AccessFineLocation };
        }

        public static List<EnmPermisions> GetEnmListNotification()
        {
            return new List<EnmPermisions> { EnmPermisions.PostNotifications };
        }
    }
}
