/*
 * Keeps one shared HTTP client for the mobile service URL in the runtime context and sends GET
 * requests through it, relative to that URL. Get it from GetInstance, which throws when the
 * context or its URL is missing or empty.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using cyviRix.Prm.Client.Data;

namespace cyviRix.FrameworkBO.WebServices
{
    /// <summary>Calls the mobile (platform) service of the session, with the session's token and key.</summary>
    public class MobileClient
    {
        private static MobileClient instance;
        private readonly HttpClient client;
        private readonly string baseUrl;

        private MobileClient(string baseUrl)
        {
            this.baseUrl = baseUrl;
            client = new HttpClient { BaseAddress = new Uri(baseUrl) };
            client.DefaultRequestHeaders.Add("Auth-Token", Convert.ToString(PrmApplication.RuntimeContext.MobileToken));
            // A missing API key is sent as an empty header value.
            client.DefaultRequestHeaders.Add("ApiKey", PrmApplication.RuntimeContext.MobileAPIKey ?? "");
        }

        /// <summary>The client of the current session's mobile service; throws when the session has none.</summary>
        public static MobileClient GetInstance()
        {
            string url = PrmApplication.RuntimeContext?.MobileUrl;
            if (string.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException("The session has no mobile service.");
            }
            // The cached client is replaced only when the context's URL differs from the one it
            // was built for, so its token and key headers stay as first read.
            if (instance == null || instance.baseUrl != url)
            {
                instance = new MobileClient(url);
            }
            return instance;
        }

        public Task<HttpResponseMessage> GetAsync(string relativeUrl)
        {
            return client.GetAsync(relativeUrl);
        }
    }
}
