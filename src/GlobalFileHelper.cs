/*
 * Offers helpers for the current web request: a cached application virtual path and a check of
 * whether the request's host is a private network address. IsInner reads the host, treats
 * localhost as internal and otherwise calls IsInnerIP, which checks the dotted-quad form with a
 * regular expression, converts the address to a number and tests it against the three private IPv4
 * ranges. Everything here needs HttpContext.Current.
 */
namespace Ant.Common
{
    using System;
    using System.Text.RegularExpressions;
    using System.Web;

    public class GlobalFileHelper
    {
        /// <summary>
        /// Cached on first read for the life of the AppDomain; an empty result, as for a site at
        /// the root, is recomputed on every read.
        /// </summary>
        private static string applicationPath = string.Empty;

        private static string isrunatweb = string.Empty;


        public static string ApplicationPath
        {
            get
            {
                if (string.IsNullOrEmpty(applicationPath))
                {
                    return applicationPath = GetPageApplicationPath();
                }
                return applicationPath;
            }
        }

        private static string GetPageApplicationPath()
        {
            // A root application / maps to an empty string so callers can write ApplicationPath +
            // "/img/a.png" without a double slash.
            return HttpContext.Current.Request.ApplicationPath == "/" ? "" : HttpContext.Current.Request.ApplicationPath ?? "";
        }

        // 内网地址
        // 10.0.0.0/8：10.0.0.0～10.255.255.255
        // 172.16.0.0/12：172.16.0.0～172.31.255.255
        // 192.168.0.0/16：192.168.0.0～192.168.255.255

        /// <summary>
        /// 是否是内网环境
        /// </summary>
        /// <returns></returns>
        public static bool IsInner()
        {
            string ip = HttpContext.Current.Request.Url.Host.ToLower();
            // Any host starting with localhost, such as localhost2, counts as internal.
            if (ip.StartsWith("localhost"))
            {
                return true;
            }
            else
            {
                return IsInnerIP(ip);
            }
        }

        /// <summary>
        /// 判断是否是内网地址
        /// </summary>
        /// <param name="ipAdd"></param>
        /// <returns></returns>
        public static bool IsInnerIP(string ipAdd)
        {
            bool isInnerIp = false;
            if (!string.IsNullOrEmpty(ipAdd) && IsIPAddress(ipAdd))
            {
                long ipNum = GetIpNum(ipAdd);
                long aBegin = GetIpNum("10.0.0.0");
                long aEnd = GetIpNum("10.255.255.255");
                long bBegin = GetIpNum("172.16.0.0");
                long bEnd = GetIpNum("172.31.255.255");
                long cBegin = GetIpNum("192.168.0.0");
                long cEnd = GetIpNum("192.168.255.255");
                isInnerIp = IsInIP(ipNum, cBegin, cEnd) || IsInIP(ipNum, bBegin, bEnd) || IsInIP(ipNum, aBegin, aEnd) || ipAdd == "127.0.0.1";
            }
            return isInnerIp;
        }

        /// <summary>
        /// 把IP地址转换为Long型数字，用来做网段比较
        /// </summary>
        /// <param name="ipAdd"></param>
        /// <returns></returns>
        private static long GetIpNum(string ipAdd)
        {
            string[] ip = ipAdd.Split('.');
            if (ip.Length == 4)
            {
                long a = int.Parse(ip[0]);
                long b = int.Parse(ip[1]);
                long c = int.Parse(ip[2]);
                long d = int.Parse(ip[3]);
                long ipNum = a * 256 * 256 * 256 + b * 256 * 256 + c * 256 + d;
                return ipNum;
            }
            else
            {
                // A string without exactly four dot-separated parts gives -1, which lies outside
                // every range.
                return -1;
            }
        }

        /// <summary>
        /// 判断用户IP地址转换为Long型后是否在内网IP地址所在范围
        /// </summary>
        /// <param name="ipAdd"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private static bool IsInIP(long ipAdd, long begin, long end)
        {
            return (ipAdd >= begin) && (ipAdd <= end);
        }

        /// <summary>
        /// 判断IP地址格式
        /// </summary>
        /// <param name="str1"></param>
        /// <returns></returns>
        public static bool IsIPAddress(string str1)
        {
            if (str1 == null || str1 == string.Empty || str1.Length < 7 || str1.Length > 15) return false;

            string regformat = @"^\d{1,3}[\.]\d{1,3}[\.]\d{1,3}[\.]\d{1,3}$";

            Regex regex = new Regex(regformat, RegexOptions.IgnoreCase);

            return regex.IsMatch(str1);
        }
    }
}
