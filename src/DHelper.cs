/*
 * Static helpers for null and empty checks, and for swapping a URL's extension to .aspx.
 */
namespace Ant.Common
{
    using System.IO;

    public class DHelper
    {
        public static bool IsEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool IfNotNull(object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// 伪静态地址 .html 转为 .aspx
        /// </summary>
        public static string HtmlToAspx(string url)
        {
            // Replaces the last extension, or adds .aspx when the URL has none.
            return Path.ChangeExtension(url, ".aspx");
        }
    }
}
