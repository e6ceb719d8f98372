using System;
using System.Data;

namespace Renlenor.DAL
{
    /// <summary>Reads of a data row's columns that give the type's empty value for DBNull.</summary>
    public static class DataRowUtil
    {
        public static short ReadInt16(DataRow row, string column)
        {
            object value = row[column];
            return value == DBNull.Value ? (short)0 : Convert.ToInt16(value);
        }

        public static string ReadString(DataRow row, string column)
        {
            object value = row[column];
            return value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        public static DateTime ReadDateTime(DataRow row, string column)
        {
            object value = row[column];
            return value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }
    }

    /// <summary>The file type ids of the Voyager databases.</summary>
    public enum GT_SQLFileType
    {
        NationalOfficeMaster = 4
    }
}
