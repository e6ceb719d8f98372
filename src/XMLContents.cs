using System;
using System.IO;
using System.Xml.Serialization;

namespace Renlenor.Packaging
{
    /// <summary>
    /// The package manifest (Contents.XML): who made the package, its publish type and one item
    /// per database, file and comment it holds.
    /// </summary>
    public class XMLContents
    {
        /// <summary>The newest package format this library writes and the viewer knows.</summary>
        public const decimal CurrentPackageVersion = 1.4M;

        #region members

        public XMLContentsItem[] Items;
        public PublishType PublishType = PublishType.NotSet;
        public string Creator;
        public string ComputerName;
        public string ApplicationVersion;
        public string CurrentCulture;
        public string PackageCreationTime;
        /// <summary>The package format as text; older manifests carry only PackageVersion.</summary>
        public string ContentsFileVersion;
        public decimal PackageVersion = CurrentPackageVersion;

        #endregion

        /// <summary>
        /// Writes the manifest. No encryption scheme is known for it, so this writes the same plain
        /// XML as SerializeWithoutEncryption.
        /// </summary>
        public void Serialize(string file)
        {
            SerializeWithoutEncryption(file);
        }

        public void SerializeWithoutEncryption(string file)
        {
            using (StreamWriter writer = new StreamWriter(file))
            {
                new XmlSerializer(typeof(XMLContents)).Serialize(writer, this);
            }
        }

        /// <summary>Reads a manifest; null when the file is missing or can't be read as one.</summary>
        public static XMLContents DeSerialize(string file)
        {
            return (XMLContents)XMLOperations.FromXmlFile(file, typeof(XMLContents));
        }
    }

    [XmlInclude(typeof(XMLDatabaseItem)), XmlInclude(typeof(XMLFileItem)), XmlInclude(typeof(XMLCommentItem))]
    public class XMLContentsItem
    {
    }

    public class XMLDatabaseItem : XMLContentsItem
    {
        #region members

        public string BackupFileName;
        public DBType Type;
        public string DisplayName;
        public string FullName;
        public Guid FileID;
        public Guid RevisionID;
        public int RevisionNumber;
        public bool HiddenFromUser;
        public string SchemaVersion;
        public string DatabaseVersion;
        public string PublishDate;
        public string CreatedFromDBName;
        public string CreatedFromDBRevisionNumber;
        public string CreationDate;
        public string ModifiedDate;
        public Guid UnlockKey;
        public string ClientName;
        public string CreatedFromDBPublishDate;
        public string CreatedFromDBFileID;
        public string CreatedFromDBRevisionID;
        public string DatabaseLanguage;
        public bool HasCheckouts;
        public bool IsArchived;
        public bool IsCheckout;

        #endregion
    }

    public class XMLFileItem : XMLContentsItem
    {
        public string FileName;
        public XMLFileItem_Type Type;
    }

    public class XMLCommentItem : XMLContentsItem
    {
        public string Text;
    }

    public static class XMLOperations
    {
        public static string ToXml(object obj, Type type)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(type).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>Reads an object of the type from an XML file; null when the file is missing or can't be read as one.</summary>
        public static object FromXmlFile(string file, Type type)
        {
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                using (StreamReader reader = new StreamReader(file))
                {
                    return new XmlSerializer(type).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
