namespace GTInterfaces
{
    /// <summary>The other programs of the suite.</summary>
    public static class GTApplications
    {
        /// <summary>The translation program's product code, the key of its uninstall entry.</summary>
        public static string GTTranslation2_00ProductID
        {
            get { return "{B60A0FBF-73DA-4AD8-831A-A6C51D6F7799}"; }
        }
    }
}
