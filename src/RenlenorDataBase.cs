using V6DataManager;

namespace Renlenor.Packaging
{
    /// <summary>
    /// A Voyager database on the server: its full name, its type and the revision details read
    /// from the version database.
    /// </summary>
    public class RenlenorDataBase
    {
        private readonly DataBaseType _dbType;

        public RenlenorDataBase(string name, DataBaseType type)
        {
            Name = name;
            _dbType = type;
        }

        public string Name { get; set; }
        public DataBaseType DBType { get { return _dbType; } }
        public string CreationTime { get; set; }
        public string ModifiedTime { get; set; }
        public string CreatedFromDBName { get; set; }
        public string CreatedFromDBRevisionNumber { get; set; }
        public string PublicationTime { get; set; }
        public int RevisionNumber { get; set; }
        public bool Hidden { get; set; }
    }
}
