// Stand-in for the update web site: answers the program's version check on port 80 of this
// machine with the text given on the command line, until stopped.
using System.Net;
using System.Text;

namespace UpdateServer
{
    class Program
    {
        static void Main(string[] args)
        {
            byte[] body = Encoding.UTF8.GetBytes(string.Join(" ", args));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://+:80/");
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/MotionOverUDP.aspx" && request.QueryString["VersionCheck"] != null)
                {
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
