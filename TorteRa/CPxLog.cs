using System;
using System.IO;

namespace TorteRa
{
    /// <summary>
    /// The plug-in's log: WL appends one time-stamped line to the log file, CloseLog closes it.
    /// </summary>
    public class CPxLog
    {
        public const string LOG_FILE_NAME = "TorteRa.log";
        private StreamWriter m_objWriter;

        public CPxLog(string sFolder)
        {
            m_objWriter = new StreamWriter(Path.Combine(sFolder, LOG_FILE_NAME), true);
            m_objWriter.AutoFlush = true;
        }

        //Writing a line to the log
        public void WL(string sLogEntry)
        {
            if (m_objWriter != null)
            {
                m_objWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + sLogEntry);
            }
        }

        //Closing the log file
        public void CloseLog()
        {
            if (m_objWriter != null)
            {
                m_objWriter.Close();
                m_objWriter = null;
            }
        }
    }
}
