/*
 * Appends timestamped ASCII lines to a text file. The file is created on construction or on a path
 * change, and it is reopened for every write, so no handle stays open between calls. Writing never
 * throws: a locked file is retried, then the line is dropped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator
{
    public class Log
    {
        private string _logFile;


        public Log(string logPath)
        {
            _logFile = logPath;
            _createLogFile();
        }

        public void ChangeLogPath(string newLogPath)
        {
            _logFile = newLogPath;
            _createLogFile();
        }


        public void WriteToLog(string text)
        {
            // An empty or null message writes a blank line without a timestamp.
            if (!String.IsNullOrEmpty(text))
                text = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " --> " + text;
            else
                text = Environment.NewLine;

            int count = 0;
            FileStream stream = null;

            try
            {

                // Up to ten attempts 5 seconds apart, so a file held by another process can stall
                // the caller about 50 seconds before the line is lost.
                while (count < 10 && stream == null)
                {
                    try
                    {
                        stream = File.Open(_logFile, FileMode.Append, FileAccess.Write);
                    }
                    catch
                    {
                        Thread.Sleep(5000);
                        count++;
                        stream = null;
                    }
                }

                if (stream == null && count == 10)
                    return ;

                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(text + Environment.NewLine);

                stream.Write(buffer, 0, buffer.Length);

                stream.Flush();
                stream.Dispose();
                stream.Close();
            }
            catch { }
        }

        private void _createLogFile()
        {
            if (!File.Exists(_logFile))
            {
                FileStream fs = File.Create(_logFile);
                fs.Flush();

                fs.Dispose();
                fs.Close();
            }
        }

    }
}
