/*
 * Holds one database server's connection details and builds connection strings from them. GetList
 * reads an XML file through ReaderFile, decodes every attribute of each root child with
 * StringEncrypt.DeCode, and indexes the resulting objects by decoded address. GetConnectionString
 * then combines one such object with a database name given per call.
 */
namespace Ant.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

    public class DataBaseXmlObject
    {
        public DataBaseXmlObject()
        {
        }

        /// <summary>
        /// LoginTime is stamped with local time at construction; the parameterless constructor
        /// leaves it at DateTime.MinValue until set.
        /// </summary>
        public DataBaseXmlObject(int dataBaseType, string dataBaseAddress, int authentication, string account, string password)
        {
            DataBaseAccount = account;
            DataBasePassword = password;
            DataBaseType = dataBaseType;
            DataBaseAddress = dataBaseAddress;
            DataBaseAuthentication = authentication;
            LoginTime = DateTime.Now;
        }

        public int DataBaseType { get; set; }

        public string DataBaseAddress { get; set; }

        /// <summary>
        /// Zero selects integrated security in GetConnectionString; any other value selects account
        /// and password.
        /// </summary>
        public int DataBaseAuthentication { get; set; }

        public string DataBaseAccount { get; set; }

        public string DataBasePassword { get; set; }

        public DateTime LoginTime { get; set; }

        public static Dictionary<string, DataBaseXmlObject> GetList(string path)
        {
            if (System.IO.File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched while parsing.
                doc.XmlResolver = null;
                doc.LoadXml(ReaderFile(path).Trim());
                Dictionary<string, DataBaseXmlObject> dic = new Dictionary<string, DataBaseXmlObject>();
                foreach (XmlNode item in doc.DocumentElement.ChildNodes)
                {
                    string address = StringEncrypt.DeCode(item.Attributes["address"].Value);
                    DataBaseXmlObject db = new DataBaseXmlObject();
                    db.DataBaseAccount = StringEncrypt.DeCode(item.Attributes["account"].Value);
                    db.DataBasePassword = StringEncrypt.DeCode(item.Attributes["password"].Value);
                    // A missing attribute throws on .Value, and int.Parse or DateTime.Parse throw
                    // on a decoded value of the wrong form, so one bad entry ends the whole load
                    // with an exception.
                    db.DataBaseAuthentication = int.Parse(StringEncrypt.DeCode(item.Attributes["authentication"].Value));
                    db.DataBaseType = int.Parse(StringEncrypt.DeCode(item.Attributes["dataBaseType"].Value));
                    db.DataBaseAddress = address;
                    db.LoginTime = DateTime.Parse(StringEncrypt.DeCode(item.Attributes["login"].Value));
                    // When two entries decode to the same address, the first is kept and later
                    // ones are skipped.
                    if (!dic.ContainsKey(address))
                    {
                        dic.Add(address, db);
                    }
                }
                return dic;
            }
            // An absent file yields null, not an empty dictionary.
            return null;
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        /// <param name="dataBase">数据库</param>
        /// <returns></returns>
        public string GetConnectionString(string dataBase)
        {
            // Example: address db1, database Shop and authentication 0 give Data
            // Source=db1;Initial Catalog=Shop;Integrated Security=True;.
            if (DataBaseAuthentication == 0)
            {
                return "Data Source=" + DataBaseAddress + ";Initial Catalog=" + dataBase + ";Integrated Security=True;";
            }
            return "user id=" + DataBaseAccount + ";password=" + DataBasePassword + ";DataBase=" + dataBase + ";server=" + DataBaseAddress + ";";
        }


        #region 公共方法
        public static string ReaderFile(string path)
        {
            if (System.IO.File.Exists(path))
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                string s = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                return s;
            }
            // An absent file gives an empty string; GetList checks existence first, so it never
            // parses this.
            return string.Empty;
        }
        #endregion
    }
}
