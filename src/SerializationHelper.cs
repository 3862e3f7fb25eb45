/*
 * Converts objects to and from XML or JSON text, choosing by a Format value, and escapes strings
 * for embedding in JSON. XML goes through XmlSerializer and JSON through JavaScriptSerializer. The
 * XML reader suits config fragments: DataConfig passes an AppSettings element's inner XML, and
 * XmlDeserial wraps it back in an AppSettings root before deserializing. XML reading falls back to
 * default(T), while JSON errors are rethrown as plain exceptions carrying only the message.
 */
namespace Ant.Common
{
    using System;
    using System.IO;
    using System.Text;
    using System.Web.Script.Serialization;
    using System.Xml;
    using System.Xml.Serialization;

    public class SerializationHelper
    {
        /// <summary>
        /// 序列化实体
        /// </summary>
        /// <param name="o"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static string Serialize(object o, Format format)
        {
            // Any Format value other than Xml selects JSON.
            return format == Format.Xml ? XmlSerialize(o) : ObjectToJson(o);
        }

        /// <summary>
        /// 反序列化实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="s"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string s, Format format)
        {
            return format == Format.Xml ? XmlDeserial<T>(s) : JsonToObject<T>(s);
        }

        /// <summary>
        /// xml转换实体
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T XmlDeserialize<T>(string xml)
        {
            return XmlDeserial<T>(xml);
        }

        /// <summary>
        /// 将指定对象序列化成JSON数据
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        /// <returns>JSON字符串</returns>
        private static string ObjectToJson(object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            try
            {
                return jss.Serialize(obj);
            }
            catch (Exception ex)
            {
                // The new exception keeps only the message; the original type and stack trace are
                // lost.
                throw new Exception("JSONHelper.ObjectToJSON(): " + ex.Message);
            }
        }

        /// <summary>
        /// 序列化成XML
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static string XmlSerialize(object o)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializer ser = new XmlSerializer(o.GetType());
                ser.Serialize(stream, o);
                // Rewinds so the reader sees what Serialize just wrote.
                stream.Seek(0, SeekOrigin.Begin);
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 将JSON文本转换为数据对象
        /// </summary>
        /// <typeparam name="T">指定返回的数据对象</typeparam>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        private static T JsonToObject<T>(string jsonText)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            try
            {
                // Null or empty text gives default(T), e.g. null for a class.
                return string.IsNullOrEmpty(jsonText) ? default(T) : jss.Deserialize<T>(jsonText);
            }
            catch (Exception e)
            {
                throw new Exception("JSONToObject(): " + e.Message);
            }
        }

        private static T XmlDeserial<T>(string s)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // Text without an XML declaration is treated as element content and wrapped in an
                // AppSettings root, so unless T maps to that element name the deserializer throws
                // and the result is default(T); text with a declaration is parsed as is.
                string docinfo = s.StartsWith("<?xml") ? s : "<?xml version='1.0' encoding='utf-8'?><AppSettings>" + s + "</AppSettings>";
                doc.LoadXml(docinfo);
                if (doc.DocumentElement != null)
                {
                    XmlNodeReader reader = new XmlNodeReader(doc.DocumentElement);
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    return (T)ser.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                // Malformed XML or a shape mismatch gives default(T), which DataConfig's null
                // check then skips.
                return default(T);
            }
            return default(T);
        }

        /// <summary>
        /// 将字符串写入Json
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string stringToJson(string s)
        {
            // Backslashes are escaped first so the backslashes added below are not doubled; e.g.
            // a"b becomes a\"b.
            String a = s.Replace("\\", "\\\\");
            // Escaping / as \/ is valid JSON and decodes back to /.
            a = a.Replace("/", "\\/");
            a = a.Replace("\"", "\\\"");
            a = a.Replace("\b", "\\b");
            a = a.Replace("\f", "\\f");
            a = a.Replace("\n", "\\n");
            a = a.Replace("\r", "\\r");
            a = a.Replace("\t", "\\t");
            return a;
        }
    }
}
