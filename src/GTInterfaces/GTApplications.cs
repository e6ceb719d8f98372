namespace GTInterfaces
{
    public static class GTApplications
    {
        public static string GTTranslation2_00ProductID { get { throw new System.NotImplementedException(); } }
    }
}
