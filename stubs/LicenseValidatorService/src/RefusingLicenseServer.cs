// Stand-in for the licence validator web service (SOAP 1.1 over HTTP) the licence manager calls:
// CheckLicense, GetHardwareLicense and GetHardwareLicenseExtended. It listens on 127.0.0.1 only and
// refuses every request: CheckLicense answers IsValid=false, the hardware licence requests answer with
// an error text and no hardware licence. Answers are written in the namespace the request came in.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicenseValidatorService
{
    public sealed class RefusingLicenseServer : IDisposable
    {
        public const string RefusalText = "The licence service refuses this request.";

        private const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;

        public RefusingLicenseServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "RefusingLicenseServer" };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            using (Stream body = context.Request.InputStream)
                request.Load(body);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("s", SoapEnvelopeNamespace);
            XmlElement operation = request.SelectSingleNode("/s:Envelope/s:Body/*", names) as XmlElement;

            string answer;
            int status = 200;
            if (operation != null && operation.LocalName == "CheckLicense")
                answer = Result(operation, "<IsValid>false</IsValid><ErrorText>" + SecurityElement.Escape(RefusalText) + "</ErrorText>");
            else if (operation != null && (operation.LocalName == "GetHardwareLicense" || operation.LocalName == "GetHardwareLicenseExtended"))
                answer = Result(operation, "<ErrorText>" + SecurityElement.Escape(RefusalText) + "</ErrorText>");
            else
            {
                status = 500;
                answer = "<s:Fault><faultcode>s:Client</faultcode><faultstring>" + SecurityElement.Escape(RefusalText) + "</faultstring></s:Fault>";
            }

            byte[] bytes = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"" + SoapEnvelopeNamespace + "\"><s:Body>" + answer + "</s:Body></s:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Result(XmlElement operation, string members)
        {
            string name = operation.LocalName;
            string ns = SecurityElement.Escape(operation.NamespaceURI);
            return "<" + name + "Response xmlns=\"" + ns + "\"><" + name + "Result>" + members + "</" + name + "Result></" + name + "Response>";
        }
    }
}
