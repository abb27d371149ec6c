/*
 * Request envelope that Crypt signs and Event posts; the constructor sets every field to an empty
 * string rather than null.
 */
namespace Valrabex.EventsClient
{
    public class ApiRequest
    {
        public string ApiKey { get; set; }
        public string CheckHash { get; set; }

        public string Method { get; set; }
        public string Data { get; set; }

        public ApiRequest()
        {
            ApiKey = "";
            CheckHash = "";

            Method = "";
            Data = "";
        }
    }
}
