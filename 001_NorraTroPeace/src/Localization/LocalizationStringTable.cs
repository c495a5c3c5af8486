namespace NorraTro.Peace.Localization
{
    /// <summary>
    /// Inside the NorraTro.Peace namespaces `Localization.StringTable` names this namespace (that of AppResources.Designer.cs);
    /// the string table it means is global::Localization.StringTable, whose members this class reaches.
    /// </summary>
    internal class StringTable : global::Localization.StringTable
    {
    }
}
