using System;
using System.IO;
using Renlenor.ApplicationData;

namespace DB_Translation
{
    /// <summary>Writes log files in the program's folder; a "|" in a message starts a new line.</summary>
    public static class Log
    {
        private const string ErrorLog = "error.log";

        public static void Text(string message, bool append, bool timeStamp, string logFile)
        {
            string text = message.Replace("|", Environment.NewLine);
            if (timeStamp)
            {
                text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text;
            }
            using (StreamWriter writer = new StreamWriter(AppData.BaseFolder + logFile, append))
            {
                writer.WriteLine(text);
            }
        }

        public static void Error(string message)
        {
            Text(message, true, true, ErrorLog);
        }
    }
}
