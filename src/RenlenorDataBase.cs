using V6DataManager;

namespace Renlenor.Packaging
{
    /// <summary>
    /// A Voyager database on the server: its full name, its type and the revision details read
    /// from the version database.
    /// </summary>
    public class RenlenorDataBase
    {
        #region members

        public string Name;
        public string CreationTime;
        public string ModifiedTime;
        public string CreatedFromDBName;
        public string CreatedFromDBRevisionNumber;
        public string PublicationTime;
        public int RevisionNumber;
        public bool Hidden;
        private readonly DataBaseType _dbType;

        #endregion

        public RenlenorDataBase(string name, DataBaseType type)
        {
            Name = name;
            _dbType = type;
        }

        #region properties

        public DataBaseType DBType { get { return _dbType; } }

        #endregion
    }
}
