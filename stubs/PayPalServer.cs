// Stand-in for PayPal's post-back service at www.paypal.com and www.sandbox.paypal.com
// (/cgi-bin/webscr), which Ipn and Pdt call to verify a payment. An HttpListener on 127.0.0.1
// answers both calls; PayPal's two URLs are pointed at it. It answers unpaid (INVALID, FAIL)
// unless a test's own call has marked the transaction paid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace Utopia.Stubs
{
    public static class PayPalServer
    {
        private const string NotifyValidate = "&cmd=_notify-validate";

        private static readonly HttpListener Listener = new HttpListener();
        private static readonly Dictionary<string, string> PaidNotifications = new Dictionary<string, string>();
        private static readonly Dictionary<string, NameValueCollection> PaidTransfers = new Dictionary<string, NameValueCollection>();
        private static readonly string Url;

        static PayPalServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = "http://127.0.0.1:" + port + "/cgi-bin/webscr";
            Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            WebRequest.RegisterPrefix("https://www.paypal.com/cgi-bin/webscr", new LocalRequestCreator());
            WebRequest.RegisterPrefix("https://www.sandbox.paypal.com/cgi-bin/webscr", new LocalRequestCreator());
        }

        /// <summary>
        /// Starts the stand-in, once for the process; PayPal's URLs reach it from then on.
        /// </summary>
        public static void Start()
        {
        }

        /// <summary>
        /// Marks the notification's transaction (its txn_id) paid: a post-back of exactly this
        /// url-encoded form is then VERIFIED.
        /// </summary>
        public static void MarkNotificationPaid(string form)
        {
            lock (PaidNotifications)
            {
                PaidNotifications[HttpUtility.ParseQueryString(form)["txn_id"]] = form;
            }
        }

        /// <summary>
        /// Marks the transaction tx paid for the identity token: a PDT request for both then gets
        /// SUCCESS and the fields.
        /// </summary>
        public static void MarkTransferPaid(string tx, string identityToken, NameValueCollection fields)
        {
            lock (PaidTransfers)
            {
                PaidTransfers[tx + "\n" + identityToken] = fields;
            }
        }

        private static void Serve()
        {
            while (true)
            {
                var context = Listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
                {
                    body = reader.ReadToEnd();
                }

                var answer = Encoding.ASCII.GetBytes(body.EndsWith(NotifyValidate) ? Validate(body.Substring(0, body.Length - NotifyValidate.Length)) : Synchronize(HttpUtility.ParseQueryString(body)));
                context.Response.ContentType = "text/plain";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private static string Validate(string form)
        {
            string paidForm;
            lock (PaidNotifications)
            {
                var txnId = HttpUtility.ParseQueryString(form)["txn_id"] ?? "";
                return PaidNotifications.TryGetValue(txnId, out paidForm) && paidForm == form ? "VERIFIED" : "INVALID";
            }
        }

        private static string Synchronize(NameValueCollection request)
        {
            NameValueCollection fields;
            lock (PaidTransfers)
            {
                if (request["cmd"] != "_notify-synch" || !PaidTransfers.TryGetValue(request["tx"] + "\n" + request["at"], out fields))
                {
                    return "FAIL\nError: 4003\n";
                }
            }

            var answer = new StringBuilder("SUCCESS\n");
            foreach (string key in fields)
            {
                answer.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(fields[key]) + "\n");
            }
            return answer.ToString();
        }

        /// <summary>
        /// Turns a request for PayPal's URL into one for the stand-in; it stays an HttpWebRequest.
        /// </summary>
        private class LocalRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateDefault(new Uri(Url));
            }
        }
    }
}
