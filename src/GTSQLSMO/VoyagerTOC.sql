-- The version database's table of contents: one row per Voyager database on the server.
CREATE TABLE dbo.tblVoyagerTOC_FileInfo (
    DBName nvarchar(128) NOT NULL PRIMARY KEY,
    FileTypeID int NOT NULL,
    CreationTime datetime NOT NULL,
    ModifiedTime datetime NOT NULL,
    CreatedFromDBName nvarchar(128) NULL,
    CreatedFromDBRevisionNumber int NOT NULL DEFAULT 0,
    PublicationTime datetime NULL,
    RevisionNumber int NOT NULL DEFAULT 0
)
