/*
 * Sends EventModel records to an HTTP endpoint. Init must run first: it sets the static URI and
 * API key that every later PostEvent reads. PostEvent wraps the serialized event in an ApiRequest,
 * signs it with Crypt.ApiSetHash, posts the JSON and reports success as a bool.
 */
namespace Valrabex.EventsClient
{
    using Newtonsoft.Json;

    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    public static class Event
    {
        static string serviceURI = string.Empty;
        static string apiKey = string.Empty;

        public static void Init(string serviceURI, string apiKey)
        {
            Event.serviceURI = serviceURI;
            Event.apiKey = apiKey;
        }

        /// <summary>
        /// A fresh client per call, disposed by the using block in PostEvent.
        /// </summary>
        private static HttpClient GetClient()
        {
            return new HttpClient()
            {
                DefaultRequestHeaders =
                {
                    Accept = { new MediaTypeWithQualityHeaderValue("*/*") }
                },
                Timeout = TimeSpan.FromSeconds(120)
            };
        }

        public static async Task<bool> PostEvent(EventModel ev)
        {
            try
            {
                HttpClient client = GetClient();

                // Data carries the event as a JSON string nested inside the request JSON.
                ApiRequest request = new ApiRequest()
                {
                    ApiKey = apiKey,
                    Method = nameof(PostEvent),
                    Data = JsonConvert.SerializeObject(ev)
                };

                // Runs after every field is set, because the hash covers the whole serialized
                // request.
                Crypt.ApiSetHash(request);

                using (client)
                {
                    var response = await client.PostAsync(serviceURI, new StringContent(JsonConvert.SerializeObject(request)));
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            { 
                // Any exception, including timeouts and network errors, becomes false, so callers
                // cannot tell failures apart.
                return false;
            }

        }
    }
}
