namespace Localization
{
    internal partial class StringTable
    {
        public static string MethodOnFavouriteClicked() => "OnFavouriteClicked";
    }
}
