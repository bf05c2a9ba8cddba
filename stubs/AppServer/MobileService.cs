// Stand-in for the mobile/MFA sign-in service that the real application server points clients
// to. It is not rebuilt: this plain HTTP listener on this machine answers the MFA check from the
// stand-in's accounts (column RequireMFA) so that the client's code can run.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Answers POST api/v1/mfa/checkusermfa for the tokens this server handed out.</summary>
    public class MobileService
    {
        public const string ApiKey = "stand-in-api-key";

        private readonly TaskServer server;
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<Guid, string> tokens = new ConcurrentDictionary<Guid, string>();

        public MobileService(TaskServer server, int port)
        {
            this.server = server;
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public string Url { get; private set; }

        /// <summary>A token for the login, to be sent as Auth-Token.</summary>
        public Guid IssueToken(string login)
        {
            Guid token = Guid.NewGuid();
            tokens[token] = login;
            return token;
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            listener.BeginGetContext(OnRequest, null);
            using (HttpListenerResponse response = context.Response)
            {
                string login = null;
                bool authorised = Guid.TryParse(context.Request.Headers["Auth-Token"], out Guid token)
                    && tokens.TryGetValue(token, out login)
                    && context.Request.Headers["ApiKey"] == ApiKey;
                if (context.Request.Url.AbsolutePath != "/api/v1/mfa/checkusermfa" || context.Request.HttpMethod != "POST")
                {
                    response.StatusCode = 404;
                    return;
                }
                if (!authorised)
                {
                    response.StatusCode = 401;
                    return;
                }
                JObject request;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    request = JObject.Parse(reader.ReadToEnd());
                }
                DataRow account = server.Database.DataSet.Tables["ServerLogin"].Rows.Cast<DataRow>().First(r => (string)r["Login"] == login);
                var answer = (bool)account["RequireMFA"]
                    ? new JObject { ["AuthenticationStatus"] = null, ["UiUrl"] = (string)request["OriginUrl"] + "/mfa.html?user=" + (string)request["UserExternalId"] }
                    : new JObject { ["AuthenticationStatus"] = "Authenticated", ["UiUrl"] = null };
                byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
            }
        }
    }
}
