/*
 * Appends one timestamped line per call to a daily text file under the common application data
 * folder, opening, writing, flushing and closing the file each time.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;

namespace ReadCard
{
    public class Log
    {
        public static void LogInfo(string logInput)
        {
            string originalPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).Replace(@"\", @"/");
            // The file name is the date as yyyyMMdd followed by "wcf", so all calls on one local
            // day share a file.
            string logDate = DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "") + "wcf";
            string logFile = originalPath + "/LORBEVEL/LORBEVELService/plugins/ReadCard/" + logDate + ".txt";
            // FileMode.Append creates the file if it is missing, but the folders must already
            // exist, or the constructor throws.
            FileStream fileStream = new FileStream(logFile, FileMode.Append, FileAccess.Write);


            string nowTime = DateTime.Now.ToLocalTime().ToString();
            logInput = nowTime + ": " + logInput + "\r\n";
            byte[] writeBytes = System.Text.Encoding.Default.GetBytes(logInput);
            fileStream.Write(writeBytes, 0, writeBytes.Length);
            fileStream.Flush();
            fileStream.Close();
        }
    }
}
