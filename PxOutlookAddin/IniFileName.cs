using System.Collections.Generic;
using System.IO;

namespace INI
{
    /// <summary>
    /// An INI file, by its path.
    /// </summary>
    public class IniFileName
    {
        private string m_strPath;

        public IniFileName(string strPath)
        {
            m_strPath = strPath;
        }

        /// <summary>
        /// The names of the file's sections, in file order; none when the file is missing.
        /// </summary>
        public string[] GetSectionNames()
        {
            List<string> sections = new List<string>();

            if (File.Exists(m_strPath))
            {
                foreach (string strLine in File.ReadAllLines(m_strPath))
                {
                    string strTrimmed = strLine.Trim();

                    if (strTrimmed.StartsWith("[") && strTrimmed.EndsWith("]"))
                    {
                        sections.Add(strTrimmed.Substring(1, strTrimmed.Length - 2).Trim());
                    }
                }
            }

            return sections.ToArray();
        }
    }
}
