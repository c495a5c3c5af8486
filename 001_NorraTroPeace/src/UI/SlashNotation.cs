namespace NorraTro.Peace.UI
{
    /// <summary>The path separator of the device's file system (the Tester page builds file paths with it).</summary>
    internal static class SlashNotation
    {
        internal static string Platform()
        {
            return System.IO.Path.DirectorySeparatorChar.ToString();
        }
    }
}
