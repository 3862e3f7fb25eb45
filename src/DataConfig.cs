/*
 * Loads database entries from an XML config file into the shared static AppSettingsList, keyed by
 * DatabaseName. Each configuration/AppSettings element's inner XML is deserialized into an
 * AppSettings object through SerializationHelper, and names already present keep their first
 * entry. The parameterless overload finds the file from the DataConfigUrl app setting, under the
 * working directory for desktop use or through the web server otherwise; the other overload takes
 * a path. Both return the same dictionary, which only grows across calls.
 */
namespace Ant.Common
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Web;
    using System.Xml;

    public class DataConfig
    {
        /// <summary>
        /// 所有的配置列表实体
        /// </summary>
        public static Dictionary<string, AppSettings> AppSettingsList = new Dictionary<string, AppSettings>();

        private static object lockHelper = new object();

        /// <summary>
        /// 读取数据库地址连接配置文件 
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, AppSettings> GetDataConfig()
        {
            string configpath = string.Empty;
            string runatwinform = string.Empty;

            // A missing IsWinForm setting becomes an empty string, which fails the
            // case-insensitive comparison and selects the web branch.
            runatwinform = DHelper.IsEmpty(ConfigurationManager.AppSettings["IsWinForm"]) ? "" : ConfigurationManager.AppSettings["IsWinForm"];

            if (string.Compare(runatwinform, "true", true) == 0)
            {
                // Plain concatenation, so DataConfigUrl needs a leading separator, e.g.
                // \Config\Data.xml, to land inside the working directory.
                configpath = Directory.GetCurrentDirectory() + ConfigurationManager.AppSettings["DataConfigUrl"];
            }
            else
            {
                // Needs a live web request, since HttpContext.Current is null outside one.
                configpath = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["DataConfigUrl"]);
            }

            // XmlLoading returns an empty document for a missing or invalid file, so no nodes are
            // found and the dictionary comes back unchanged.
            XmlDocument xmlConfig = LoadXmlHelper.XmlLoading(configpath);

            XmlNodeList list = xmlConfig.SelectNodes("configuration/AppSettings");

            foreach (XmlElement item in list)
            {
                AppSettings dataSource = SerializationHelper.XmlDeserialize<AppSettings>(item.InnerXml);

                if (DHelper.IfNotNull(dataSource))
                {
                    // The outer check avoids locking for names already loaded; the repeat inside
                    // the lock stops two threads both adding one name, which Add would reject with
                    // an exception.
                    if (!AppSettingsList.ContainsKey(dataSource.DatabaseName))
                    {
                        lock (lockHelper)
                        {
                            if (!AppSettingsList.ContainsKey(dataSource.DatabaseName))
                            {
                                AppSettingsList.Add(dataSource.DatabaseName, dataSource);
                            }
                        }
                    }
                }
            }
            return AppSettingsList;
        }

        /// <summary>
        /// 读取数据库地址连接配置文件 
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, AppSettings> GetDataConfig(string path)
        {
            XmlDocument xmlConfig = LoadXmlHelper.XmlLoading(path);

            XmlNodeList list = xmlConfig.SelectNodes("configuration/AppSettings");

            foreach (XmlElement item in list)
            {
                AppSettings dataSource = SerializationHelper.XmlDeserialize<AppSettings>(item.InnerXml);

                if (DHelper.IfNotNull(dataSource))
                {
                    lock (lockHelper)
                    {
                        if (!AppSettingsList.ContainsKey(dataSource.DatabaseName))
                            AppSettingsList.Add(dataSource.DatabaseName, dataSource);
                    }
                }
            }
            return AppSettingsList;
        }
    }

    public class DataConfiguration { }
}
