/*
 * Sends a push notification to devices registered under the given aliases by POSTing a JSON body
 * to a push API, with HTTP Basic authentication built from a key and secret in the app settings.
 * The two methods differ only in which settings pair they read; both use the JPushUrl setting or a
 * built-in default endpoint. Any error is swallowed, so callers get no signal of failure, and the
 * response body is never read.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Ant.Common
{
    public class JPUSH
    {

        /// <summary>
        /// 推送消息
        /// </summary>
        /// <param name="aliass"></param>
        /// <param name="msg"></param>
        public static void sendRequest(string aliass, string msg)
        {
            string userPass = System.Configuration.ConfigurationManager.AppSettings["JPushKey"];
            string secret = System.Configuration.ConfigurationManager.AppSettings["JPushSecret"];

            // The Basic credential is Base64 of key:secret; key k and secret s encode the text
            // k:s.
            byte[] zhanghao = Encoding.Default.GetBytes(userPass + ":" + secret);
            string auth = Convert.ToBase64String(zhanghao);

            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string url = System.Configuration.ConfigurationManager.AppSettings["JPushUrl"] ?? "https://api.jpush.cn/v3/push";
            // aliass and msg are inserted raw, so each must already be JSON: aliass an array such
            // as ["u1"], msg a string literal including its quotes;
            // SerializationHelper.stringToJson escapes inner text but adds no quotes.
            string json = "{\"platform\":\"all\",\"audience\":{\"alias\":" + aliass + "},\"notification\":{\"alert\":" + msg + ",\"android\":{},\"ios\":{\"sound\":\"sound.caf\",\"badge\":1}},\"options\":{\"apns_production\":false}}";
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("Authorization", "Basic " + auth);
                // 把用户传过来的数据转成“UTF-8”的字节流
                byte[] buf = Encoding.UTF8.GetBytes(json);
                // ContentLength is the UTF-8 byte count, which exceeds the character count for
                // Chinese text at three bytes per character.
                request.ContentLength = buf.Length;

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(buf, 0, buf.Length);
                    stream.Close();
                }

                //接收返回消息
                response = (HttpWebResponse)request.GetResponse();
           
            }
            catch
            {
            }
            finally
            {

                // Closing the response frees its connection; Abort then ends anything still
                // pending on the request.
                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// 推送ap消息
        /// </summary>
        /// <param name="aliass"></param>
        /// <param name="msg"></param>
        public static void sendRequest_app(string aliass, string msg)
        {
            // Only these two settings differ from sendRequest; payload, endpoint and error
            // handling are the same.
            string userPass = System.Configuration.ConfigurationManager.AppSettings["JpushKey_us"];
            string secret = System.Configuration.ConfigurationManager.AppSettings["JpushSecret_us"];

            byte[] zhanghao = Encoding.Default.GetBytes(userPass + ":" + secret);
            string auth = Convert.ToBase64String(zhanghao);
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            string url = System.Configuration.ConfigurationManager.AppSettings["JPushUrl"] ?? "https://api.jpush.cn/v3/push";
            string json = "{\"platform\":\"all\",\"audience\":{\"alias\":" + aliass + "},\"notification\":{\"alert\":" + msg + ",\"android\":{},\"ios\":{\"sound\":\"sound.caf\",\"badge\":1}},\"options\":{\"apns_production\":false}}";

            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("Authorization", "Basic " + auth);
                // 把用户传过来的数据转成“UTF-8”的字节流
                byte[] buf = Encoding.UTF8.GetBytes(json);
                request.ContentLength = buf.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(buf, 0, buf.Length);
                    stream.Close();
                }

                //接收返回消息
                response = (HttpWebResponse)request.GetResponse();
            }
            catch
            {
            }
            finally
            {

                if (response != null)
                {
                    response.Close();
                }
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
    }
}
