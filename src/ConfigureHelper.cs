/*
 * Looks up string settings by key in an XML config file under App_Data, picking one of two files
 * by GlobalFileHelper.IsInner(). The path and the parsed document are cached in static fields on
 * first use, so the file is found and parsed once and later edits to it are not seen.
 * GetConfigureValue reads XmlDoc, which reads ConfigPath, which needs HttpContext.Current, so the
 * first lookup must run inside a web request.
 */
using System.Xml;
using System.Web;

namespace Ant.Common
{
    public class ConfigureHelper
    {
        private static string configpath = string.Empty;
        private static string ConfigPath
        {
            get
            {
                // Once set, the path and the IsInner choice stay fixed for the life of the
                // process.
                if (string.IsNullOrEmpty(configpath))
                {
                    if (GlobalFileHelper.IsInner())
                    {
                        configpath = HttpContext.Current.Server.MapPath(GlobalFileHelper.ApplicationPath + "/App_Data/OOConfig/OOReadConfigure_Test.config");
                    }
                    else
                    {
                        configpath = HttpContext.Current.Server.MapPath(GlobalFileHelper.ApplicationPath + "/App_Data/OOConfig/OOReadConfigure_Line.config");
                    }
                }
                return configpath;
            }
        }
        private static XmlDocument xmlDoc = null;
        private static XmlDocument XmlDoc
        {
            get
            {
                if (xmlDoc == null)
                {
                    xmlDoc = LoadXmlHelper.XmlLoading(ConfigPath);
                }
                return xmlDoc;
            }
        }
        public static string GetConfigureValue(string AppKey)
        {
            string appKeyValue = string.Empty;
            // The "//" finds the first appSettings element at any depth; without one, every key
            // returns empty.
            XmlNode node = XmlDoc.SelectSingleNode("//appSettings");
            if (node == null) return appKeyValue;
            XmlElement element = null;
            string wantedKey = AppKey ?? string.Empty;
            foreach (XmlNode candidate in node.SelectNodes("add"))
            {
                XmlElement addElement = candidate as XmlElement;
                // A null key is matched as the empty string. The match is exact and
                // case-sensitive, and the first matching add element wins over later duplicates.
                if (addElement != null && addElement.HasAttribute("key") && addElement.GetAttribute("key") == wantedKey)
                {
                    element = addElement;
                    break;
                }
            }
            if (element != null)
            {
                // GetAttribute returns an empty string when value is absent, so callers can't tell
                // a missing value from an unknown key.
                appKeyValue = element.GetAttribute("value");
            }
            return appKeyValue;
        }
    }
}
