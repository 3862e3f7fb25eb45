/*
 * Cuts a string to length characters and appends tail; a string no longer than length is returned
 * unchanged.
 */
namespace Ant.Common
{
    public class CommonUtils
    {
        /// <summary>
        /// 截取字符串，超出部分以 tail 结尾
        /// </summary>
        public static string GetSubString(string str, int length, string tail)
        {
            if (str.Length <= length)
            {
                return str;
            }
            return str.Substring(0, length) + tail;
        }
    }
}
