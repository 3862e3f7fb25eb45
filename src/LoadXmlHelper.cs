/*
 * Loads XML files without throwing and reads single node values by XPath.
 */
namespace Ant.Common
{
    using System;
    using System.Xml;

    public class LoadXmlHelper
    {
        public static XmlDocument XmlLoading(string configpath)
        {
            XmlDocument xmlConfig = new XmlDocument();
            // A failed load or an empty path leaves an empty document, so callers must expect
            // SelectNodes to find nothing.
            xmlConfig.XmlResolver = null;
            try
            {
                if (!string.IsNullOrEmpty(configpath))
                {
                    xmlConfig.Load(configpath);
                }
            }
            catch (Exception)
            { 
            }
            return xmlConfig;
        }


        public static object GetXmlValue(XmlDocument xml, string index)
        {
            object returnvalue = null;
            XmlNode node = xml.SelectSingleNode(index);
            // Gives the node's InnerText as an object, or null when the XPath matches nothing.
            if (!object.Equals(node, null)) returnvalue = node.InnerText;
            return returnvalue;
        }
    }
}
