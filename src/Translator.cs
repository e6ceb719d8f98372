namespace Renlenor.Packaging
{
    /// <summary>
    /// Looks up this library's user-facing texts in LocalStrings by key.
    /// </summary>
    public static class Translator
    {
        public static string TranslateString(string key)
        {
            return LocalStrings.ResourceManager.GetString(key, LocalStrings.Culture);
        }
    }
}
