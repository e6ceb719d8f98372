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

        public XMLContentsItem[] Items { get; set; }
        public PublishType PublishType { get; set; } = PublishType.NotSet;
        public string Creator { get; set; }
        public string ComputerName { get; set; }
        public string ApplicationVersion { get; set; }
        public string CurrentCulture { get; set; }
        public string PackageCreationTime { get; set; }
        /// <summary>The package format as text; older manifests carry only PackageVersion.</summary>
        public string ContentsFileVersion { get; set; }
        public decimal PackageVersion { get; set; } = CurrentPackageVersion;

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
        public string BackupFileName { get; set; }
        public DBType Type { get; set; }
        public string DisplayName { get; set; }
        public string FullName { get; set; }
        public Guid FileID { get; set; }
        public Guid RevisionID { get; set; }
        public int RevisionNumber { get; set; }
        public bool HiddenFromUser { get; set; }
        public string SchemaVersion { get; set; }
        public string DatabaseVersion { get; set; }
        public string PublishDate { get; set; }
        public string CreatedFromDBName { get; set; }
        public string CreatedFromDBRevisionNumber { get; set; }
        public string CreationDate { get; set; }
        public string ModifiedDate { get; set; }
        public Guid UnlockKey { get; set; }
        public string ClientName { get; set; }
        public string CreatedFromDBPublishDate { get; set; }
        public string CreatedFromDBFileID { get; set; }
        public string CreatedFromDBRevisionID { get; set; }
        public string DatabaseLanguage { get; set; }
        public bool HasCheckouts { get; set; }
        public bool IsArchived { get; set; }
        public bool IsCheckout { get; set; }
    }

    public class XMLFileItem : XMLContentsItem
    {
        public string FileName { get; set; }
        public XMLFileItem_Type Type { get; set; }
    }

    public class XMLCommentItem : XMLContentsItem
    {
        public string Text { get; set; }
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
