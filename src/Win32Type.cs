/*
 * Enumerations for file metadata and NTFS streams: summary fields, file statistic names, stream
 * kinds, stream attribute flags and three Win32 error codes.
 */
using System;

namespace Renlenor.Packaging {
    /// <summary>
    /// Title is fixed at 0, so the rest follow as 1 to 4.
    /// </summary>
    public enum SummaryInfo {
        Title = 0,
        Author,
        Subject,
        Company,
        Comments
    }
    public enum XMLFileItem_Type { Mpr, Other }
    /// <summary>
    /// Its 29 members are numbered 0 to 28 in declaration order.
    /// </summary>
    public enum FileStats {
        Application
        , Version
        , Category
        , Keywords
        , Manager
        , Last_Author
        , Word_Count
        , Page_Count
        , Paragraph_Count
        , Line_Count
        , Character_Count
        , Character_Count_wspaces
        , Byte_Count
        , Presentation_Format
        , Slide_Count
        , Note_Count
        , Hidden_Slides
        , Multimedia_Clips
        , Date_Created
        , Date_Last_Printed
        , Date_Last_Saved
        , Editing_Time_mins
        , Template
        , Revision
        , IsShared
        , CLSID
        , ProgID
        , OleFormat
        , OleType
    }

    /// <summary>
    /// Unknown is 0, so a default value reads as Unknown.
    /// </summary>
    public enum FileStreamType {
        Unknown = 0,
        Data = 1,
        ExtendedAttributes = 2,
        SecurityData = 3,
        AlternateDataStream = 4,
        Link = 5,
        PropertyData = 6,
        ObjectId = 7,
        ReparseData = 8,
        SparseBlock = 9,
        TransactionData = 10
    }

    /// <summary>
    /// Each value is one bit, so flags combine with |; for example, ContainsSecurity | Sparse is
    /// 0x0A, and None means no bit is set.
    /// </summary>
    [Flags]
    public enum FileStreamAttributes {
        None = 0x00000000,
        ModifiedWhenRead = 0x00000001,
        ContainsSecurity = 0x00000002,
        ContainsProperties = 0x00000004,
        Sparse = 0x00000008
    }

    /// <summary>
    /// The values are the standard Win32 system error codes of the same names.
    /// </summary>
    public enum WIN32 {
        ERROR_INVALID_PARAMETER = 87,
        ERROR_MORE_DATA = 234,
        ERROR_NO_MORE_ITEMS = 259
    }
}
