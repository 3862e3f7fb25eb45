// Stand-in for the JPush v3 push API, so that JPUSH.sendRequest can be tried on a machine that cannot
// reach JPush: it checks the Basic credentials and the push JSON, prints each push and answers a msg_id.
// Usage: JPushServer.exe <url prefix on 127.0.0.1, e.g. http://127.0.0.1:8090/> <app key> <master secret>
namespace JPushServer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Web.Script.Serialization;

    public class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            string credentials = args[1] + ":" + args[2];
            long msgId = 0;
            Console.WriteLine("JPush stand-in listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                int status;
                string answer;
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/v3/push")
                {
                    status = 404;
                    answer = "{\"error\":{\"code\":404,\"message\":\"not found\"}}";
                }
                else if (BasicCredentials(request.Headers["Authorization"]) != credentials)
                {
                    status = 401;
                    answer = "{\"error\":{\"code\":1004,\"message\":\"Authen failed\"}}";
                }
                else
                {
                    string json = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    IList aliases;
                    string alert;
                    if (ReadPush(json, out aliases, out alert))
                    {
                        status = 200;
                        answer = "{\"sendno\":\"0\",\"msg_id\":\"" + (++msgId) + "\"}";
                        Console.WriteLine("push " + msgId + " to " + string.Join(", ", aliases.Cast<object>()) + ": " + alert);
                    }
                    else
                    {
                        status = 400;
                        answer = "{\"error\":{\"code\":1003,\"message\":\"platform, audience.alias and notification.alert are required\"}}";
                    }
                }
                byte[] buf = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = buf.Length;
                context.Response.OutputStream.Write(buf, 0, buf.Length);
                context.Response.Close();
            }
        }

        private static string BasicCredentials(string header)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring("Basic ".Length)));
            }
            catch
            {
                return null;
            }
        }

        private static bool ReadPush(string json, out IList aliases, out string alert)
        {
            aliases = null;
            alert = null;
            try
            {
                Dictionary<string, object> push = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
                Dictionary<string, object> audience = push["audience"] as Dictionary<string, object>;
                Dictionary<string, object> notification = push["notification"] as Dictionary<string, object>;
                aliases = audience["alias"] as IList;
                alert = notification["alert"] as string;
                // This stub accepts only an alias audience and a plain notification alert. JPush
                // itself also accepts an audience of all, tags or registration ids, and a message
                // in place of a notification.
                return push["platform"] != null && aliases != null && alert != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
