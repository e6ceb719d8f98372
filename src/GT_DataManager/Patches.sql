-- The script manager's record of the patches applied to a Voyager database.
IF OBJECT_ID(N'dbo.tblVoyager_Patches') IS NULL
CREATE TABLE dbo.tblVoyager_Patches (
    PatchVersion int NOT NULL PRIMARY KEY,
    AppliedTime datetime NOT NULL DEFAULT GETDATE()
);
