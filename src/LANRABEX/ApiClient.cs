/*
 * Sends JSON requests to a remote HTTP API and turns the replies into typed objects. The
 * constructor keeps the credentials and a normalized base address. Fetch joins that base with a
 * relative endpoint, sends both credentials as headers, writes an optional body as UTF-8 JSON, and
 * reads the whole reply as text. It then tries to unwrap a "response" envelope and, failing that,
 * deserializes the raw text as T. GetAdminUser repackages the same credentials for payloads that
 * need them in the body.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;

namespace LANRABEX
{
    public class ApiClient
    {
        private readonly string email;
        private readonly string token;
        private readonly string BaseUrl;
        public ApiClient(
            string apiEmail,
            string apiToken,
            string apiUrl
            )

        {
            email = apiEmail;
            token = apiToken;
            BaseUrl = new Uri(apiUrl != null ? apiUrl : "https://www.apilanrabex.com").ToString();
        }

        public AdminUser GetAdminUser()
        {
            return new AdminUser(this.email, this.token);
        }

        public T Fetch<T>(
          string endpoint,
          HttpMethod method = null,
          object body = null)
        {

            string requestUrl = new Uri(BaseUrl + endpoint.TrimStart('/')).ToString();
            method = method ?? HttpMethod.Get;

            // Create HTTPWebrequest
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            var httpWebRequest = WebRequest.CreateHttp(requestUrl);
            httpWebRequest.Method = method.ToString();
            httpWebRequest.ContentType = "application/json";
            // Every request carries both credentials as headers, whatever the endpoint.
            httpWebRequest.Headers.Add("X-AdminUser-Email", this.email);
            httpWebRequest.Headers.Add("X-AdminUser-Token", this.token);

            if (body != null)
            {
                var buffer = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(body));

                // ContentLength counts UTF-8 bytes, not characters, and must be set before the
                // stream is written.
                httpWebRequest.ContentLength = buffer.Length;
                httpWebRequest.GetRequestStream().Write(buffer, 0, buffer.Length);
            }
            // HttpWebRequest.GetResponse throws WebException for error status codes, so failures
            // reach the caller as exceptions rather than as a reply object.
            var httpResponse = httpWebRequest.GetResponse();
            var responseStream = httpResponse.GetResponseStream();
            var responseString = new System.IO.StreamReader(responseStream).ReadToEnd();

            responseStream.Close();
            httpResponse.Close();

            try
            {
                // JSON without a "response" key still deserializes here, with Response left null.
                // In that case the envelope itself is returned, its runtime conversion to T
                // throws, and the catch below parses the whole text as T.
                dynamic respostaComText = JsonConvert.DeserializeObject<HttpWebRequestResponseType<T>>(responseString);
                return respostaComText.Response ?? respostaComText;
            }
            catch
            {
                return JsonConvert.DeserializeObject<T>(responseString);
            }


        }


        /// <summary>
        /// Envelope used only to probe for a top-level "response" property.
        /// </summary>
        private class HttpWebRequestResponseType<T>
        {
            [JsonProperty("response")]
            public T Response { get; set; }
        }
    }
}
