namespace V6DataManager
{
    /// <summary>
    /// The kind of a Voyager database. The version database stores the ids 1 to 3 (Master,
    /// National, Test). Names that play one role in different parts of the product share one value.
    /// </summary>
    public enum DataBaseType : int
    {
        NotSet = 0,
        Unknown = NotSet,
        Master = 1,
        GTI = Master,
        National = 2,
        NationalMasterProduction = National,
        Test = 3,
        Job = Test,
        Engagement = Test,
        NationalOfficeMaster = 4,
        ServiceOffice = NationalOfficeMaster,
        DBType = 5,
        Find = 6,
        Server = 7
    }
}
