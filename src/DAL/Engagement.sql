-- The engagement database's event log and approvals, made when first needed.
IF OBJECT_ID(N'dbo.tblEngagement_EventLog') IS NULL
CREATE TABLE dbo.tblEngagement_EventLog (
    EventLogID int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    EventID int NOT NULL,
    EventTime datetime NOT NULL DEFAULT GETDATE(),
    UserName nvarchar(128) NOT NULL DEFAULT SUSER_SNAME()
);
IF OBJECT_ID(N'dbo.tblExplorer_Approval') IS NULL
CREATE TABLE dbo.tblExplorer_Approval (
    ApprovalID int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    TeamMemberID int NOT NULL,
    ApprovalTime datetime NOT NULL DEFAULT GETDATE(),
    IsFinalSignoff bit NOT NULL DEFAULT 0
);
