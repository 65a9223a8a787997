// A plain stand-in for the game's online ranking server, which can't be had here. It keeps the
// posted entries in memory while it runs and speaks the XML that GameHelper.Ranking sends: a POST
// of <entry><name/><score/></entry> adds an entry, and every call is answered with
// <ranking><entry>...</entry></ranking>, highest score first. A GET of /clientaccesspolicy.xml,
// which the Silverlight plug-in asks for before its first call to another origin, gets a policy
// that grants every domain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace RankingServer
{
    public class Server
    {
        public const int DefaultPort = 8765;

        private readonly HttpListener listener = new HttpListener();
        private readonly List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();

        public Server(int port)
        {
            // Both names, since HttpListener matches the Host header and the game's default
            // address says localhost.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        /// <summary>
        /// Starts listening and answers calls one at a time on a background thread.
        /// </summary>
        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                Answer(context);
            }
        }

        private const string AccessPolicy =
            "<access-policy><cross-domain-access><policy><allow-from http-request-headers=\"*\"><domain uri=\"*\"/></allow-from>" +
            "<grant-to><resource path=\"/\" include-subpaths=\"true\"/></grant-to></policy></cross-domain-access></access-policy>";

        private void Answer(HttpListenerContext context)
        {
            if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == "/clientaccesspolicy.xml")
            {
                Write(context, 200, "text/xml", AccessPolicy);
                return;
            }
            string refusal = null;
            if (context.Request.HttpMethod == "POST")
            {
                refusal = Add(context.Request);
            }
            if (refusal == null)
            {
                Write(context, 200, "text/xml; charset=utf-8", RankingXml());
            }
            else
            {
                Write(context, 400, "text/plain; charset=utf-8", refusal);
            }
        }

        private static void Write(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Keeps the posted entry. Returns why it was refused, or null when it was kept.
        /// </summary>
        private string Add(HttpListenerRequest request)
        {
            XElement entry;
            try
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    entry = XElement.Parse(reader.ReadToEnd());
                }
            }
            catch (XmlException)
            {
                return "The post is not an entry.";
            }
            int score;
            if (!int.TryParse((string)entry.Element("score"), out score))
            {
                return "The score is not a number.";
            }
            entries.Add(new KeyValuePair<string, int>((string)entry.Element("name"), score));
            return null;
        }

        private string RankingXml()
        {
            // OrderByDescending is stable, so equal scores keep the order they were posted in.
            return new XElement("ranking",
                from entry in entries.OrderByDescending(e => e.Value)
                select new XElement("entry", new XElement("name", entry.Key), new XElement("score", entry.Value))).ToString();
        }
    }

    public static class Program
    {
        /// <summary>
        /// RankingServer [port]: serves until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : Server.DefaultPort;
            new Server(port).Start();
            Console.WriteLine("Ranking stand-in listening on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
