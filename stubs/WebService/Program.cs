// Stand-in for the site's ASMX web service (WebService/WebService.asmx, namespace
// http://RalriNo.net/): it answers the SOAP 1.1 call GetVideos with the names of the files in a
// folder, read at each call. Usage: WebService FOLDER ADDRESS, e.g. Video http://127.0.0.1:8080/
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace WebService
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tns = "http://RalriNo.net/";

        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Listening at {0}", args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts answering at ADDRESS (ending in "/") until the listener is stopped.</summary>
        public static HttpListener Start(string folder, string address)
        {
            string path = new Uri(new Uri(address), "WebService/WebService.asmx").AbsolutePath;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    Answer(context, folder, path);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string folder, string path)
        {
            HttpListenerRequest request = context.Request;
            using (HttpListenerResponse response = context.Response)
            {
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != path
                    || request.Headers["SOAPAction"]?.Trim('"') != Tns.NamespaceName + "GetVideos")
                {
                    response.StatusCode = 404;
                    return;
                }
                XElement envelope = new XElement(Soap + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "soap", Soap),
                    new XElement(Soap + "Body",
                        new XElement(Tns + "GetVideosResponse",
                            new XElement(Tns + "GetVideosResult",
                                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal)
                                    .Select(name => new XElement(Tns + "string", name))))));
                response.ContentType = "text/xml; charset=utf-8";
                new XDocument(envelope).Save(response.OutputStream);
            }
        }
    }
}
