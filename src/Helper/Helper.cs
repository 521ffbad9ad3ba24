using System;
using System.IO;

namespace RalleLor.TMS.SIData.Helper
{
    public class Helper
    {
        /// <summary>
        /// Appends one time-stamped line to SIData.log in the program's own folder.
        /// </summary>
        public static void WriteLog(string title, string message = "")
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, title, message, Environment.NewLine);
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "SIData.log"), line);
        }
    }
}
