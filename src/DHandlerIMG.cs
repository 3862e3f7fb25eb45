/*
 * Serves a requested image from disk if its mapped physical file exists, and otherwise redirects
 * to the fixed picture /UpFile/NoImg.jpg.
 */
namespace Ant.Common
{
    using System.IO;
    using System.Web;

    public class DHandlerIMG : IHttpHandler
    {
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only AbsolutePath is mapped, so a query string such as ?v=2 never changes which file is
        /// looked up.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            string url = request.Url.AbsolutePath;

            string tomapppath = context.Server.MapPath(url);
            if (!System.IO.File.Exists(tomapppath))
            {
                response.Redirect("/UpFile/NoImg.jpg");
            }
            else
                response.WriteFile(tomapppath);
        }
    }
}
