// Stand-in for the Opus web service (OpusGeminum.asmx) and its download page transfer.aspx, a server
// that can't be had: an HttpListener on 127.0.0.1:<port> answering SOAP 1.1 document/literal for every
// web method of 002's proxy service.Opus.OpusGeminum, and GET /opus/transfer.aspx?id=&d=&f=.
// Start: mono OpusServer.exe <port> [working folder]; prints one line when ready, stops on Ctrl+C or
// when its standard input closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace OpusServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono OpusServer.exe <port> [working folder]");
                return 2;
            }
            string work = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "OpusServer_" + port);
            var store = new Store(work);
            var service = new OpusService(store);
            var soap = new SoapEndpoint(typeof(service.Opus.OpusGeminum), service);

            var listener = new HttpListener();
            string prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { while (Console.In.Read() >= 0) { } stop.Set(); }) { IsBackground = true }.Start();
            new Thread(() => Serve(listener, soap, service)) { IsBackground = true }.Start();

            Console.WriteLine("OpusServer ready: " + prefix + "opus/OpusGeminum.asmx (data in " + work + ")");
            Console.Out.Flush();
            stop.WaitOne();
            listener.Close();
            return 0;
        }

        private static void Serve(HttpListener listener, SoapEndpoint soap, OpusService service)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx, soap, service));
            }
        }

        private static void Answer(HttpListenerContext ctx, SoapEndpoint soap, OpusService service)
        {
            var response = ctx.Response;
            try
            {
                string path = ctx.Request.Url.AbsolutePath.ToLowerInvariant();
                if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/opus/opusgeminum.asmx"))
                {
                    byte[] body = soap.Invoke(ctx.Request.Headers["SOAPAction"], ctx.Request.InputStream);
                    response.ContentType = "text/xml; charset=utf-8";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else if (ctx.Request.HttpMethod == "GET" && path.EndsWith("/opus/transfer.aspx"))
                {
                    // The clients build the query with string.Format, unencoded: read it leniently.
                    var query = ParseQuery(ctx.Request.Url.Query);
                    string id, d, f;
                    query.TryGetValue("id", out id);
                    query.TryGetValue("d", out d);
                    query.TryGetValue("f", out f);
                    byte[] file = service.TransferFile(id, d, f);
                    if (file == null)
                        response.StatusCode = 404;
                    else
                    {
                        response.ContentType = "application/octet-stream";
                        response.ContentLength64 = file.Length;
                        response.OutputStream.Write(file, 0, file.Length);
                    }
                }
                else
                    response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { response.StatusCode = 500; } catch { }
            }
            try { response.Close(); } catch { }
        }

        internal static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    result[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return result;
        }
    }

    /// <summary>
    /// SOAP 1.1 document/literal (wrapped) for every method of the proxy class: SOAPAction, element
    /// names and types are read from the proxy's own attributes, so proxy and server agree.
    /// </summary>
    internal sealed class SoapEndpoint
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        private sealed class Operation
        {
            public MethodInfo Proxy;
            public MethodInfo Target;
            public XmlSerializer In;
            public XmlSerializer Out;
        }

        private readonly Dictionary<string, Operation> _operations = new Dictionary<string, Operation>();
        private readonly object _target;

        public SoapEndpoint(Type proxy, object target)
        {
            _target = target;
            var importer = new XmlReflectionImporter();
            foreach (MethodInfo m in proxy.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var attr = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(m, typeof(SoapDocumentMethodAttribute));
                if (attr == null)
                    continue;
                var inMembers = new List<XmlReflectionMember>();
                foreach (ParameterInfo p in m.GetParameters())
                    inMembers.Add(new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p) });
                var outMember = new XmlReflectionMember { MemberName = m.Name + "Result", MemberType = m.ReturnType, XmlAttributes = new XmlAttributes(m.ReturnTypeCustomAttributes) };
                var inMap = importer.ImportMembersMapping(string.IsNullOrEmpty(attr.RequestElementName) ? m.Name : attr.RequestElementName, attr.RequestNamespace, inMembers.ToArray(), true);
                var outMap = importer.ImportMembersMapping(string.IsNullOrEmpty(attr.ResponseElementName) ? m.Name + "Response" : attr.ResponseElementName, attr.ResponseNamespace, new[] { outMember }, true);
                _operations[attr.Action] = new Operation
                {
                    Proxy = m,
                    Target = target.GetType().GetMethod(m.Name, Array.ConvertAll(m.GetParameters(), p => p.ParameterType)),
                    In = XmlSerializer.FromMappings(new XmlMapping[] { inMap })[0],
                    Out = XmlSerializer.FromMappings(new XmlMapping[] { outMap })[0]
                };
            }
        }

        public byte[] Invoke(string soapAction, Stream body)
        {
            Operation op;
            if (soapAction == null || !_operations.TryGetValue(soapAction.Trim('"'), out op) || op.Target == null)
                return Fault("Unknown SOAPAction " + soapAction);

            object[] args;
            using (XmlReader reader = XmlReader.Create(body))
            {
                reader.MoveToContent();
                reader.ReadStartElement("Envelope", SoapNs);
                reader.MoveToContent();
                if (reader.LocalName == "Header")
                {
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadStartElement("Body", SoapNs);
                reader.MoveToContent();
                args = (object[])op.In.Deserialize(reader);
            }
            object result = op.Target.Invoke(_target, args);

            var ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("Body", SoapNs);
                op.Out.Serialize(w, new object[] { result });
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return ms.ToArray();
        }

        // Only for a request that names no method of the proxy; the methods themselves answer errors
        // the way their clients read them.
        private static byte[] Fault(string message)
        {
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                + System.Security.SecurityElement.Escape(message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>");
        }
    }
}
