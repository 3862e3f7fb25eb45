/*
 * Checks that JPUSH.sendRequest and sendRequest_app post one push to the configured JPushUrl, with
 * the expected Basic credentials and JSON. The request is caught on a local HttpListener rather
 * than sent to JPush.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Ant.Common.Tests
{
    public class JPushTests
    {
        /// <summary>
        /// Receives the one push that send makes to JPushUrl: its Authorization header and its body.
        /// </summary>
        private static string[] Receive(Action send)
        {
            string url = ConfigurationManager.AppSettings["JPushUrl"];
            HttpListener listener = new HttpListener();
            // HttpListener prefixes must end in a slash, so the URL is cut after its last one: a
            // URL ending in /v3/push gives a prefix ending in /v3/.
            listener.Prefixes.Add(url.Substring(0, url.LastIndexOf('/') + 1));
            listener.Start();
            try
            {
                // The wait for a request begins before send runs on a pool thread, and each side
                // may take up to 20 seconds before the test fails.
                Task<HttpListenerContext> receiving = listener.GetContextAsync();
                Task sending = Task.Run(send);
                Assert.True(receiving.Wait(20000), "no push arrived");
                HttpListenerContext context = receiving.Result;
                Assert.Equal("POST", context.Request.HttpMethod);
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // Closing the response ends the sender's request, so the wait on sending can
                // finish.
                context.Response.Close();
                Assert.True(sending.Wait(20000));
                return new[] { context.Request.Headers["Authorization"], body };
            }
            finally
            {
                listener.Close();
            }
        }

        private static string Basic(string key, string secret)
        {
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":" + secret));
        }

        [Fact]
        public void SendRequestPostsThePushWithTheSiteKeys()
        {
            string[] push = Receive(() => JPUSH.sendRequest("[\"u1\",\"u2\"]", "\"hello\""));
            // The expected header is Basic followed by the Base64 of key:secret; the site and the
            // app are expected to use different key pairs.
            Assert.Equal(Basic("test-key", "test-secret"), push[0]);
            Assert.Contains("\"platform\":\"all\"", push[1]);
            Assert.Contains("\"audience\":{\"alias\":[\"u1\",\"u2\"]}", push[1]);
            Assert.Contains("\"notification\":{\"alert\":\"hello\"", push[1]);
        }

        [Fact]
        public void SendRequestAppPostsWithTheAppKeys()
        {
            string[] push = Receive(() => JPUSH.sendRequest_app("[\"u3\"]", "\"hi\""));
            Assert.Equal(Basic("test-key-us", "test-secret-us"), push[0]);
            Assert.Contains("\"alias\":[\"u3\"]", push[1]);
        }
    }
}
