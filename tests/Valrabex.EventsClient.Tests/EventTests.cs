/*
 * Tests Event.PostEvent against an HttpListener that the test runs itself on a free loopback port.
 * PostToListener points Event at that listener, starts the post, takes the one request, answers
 * with the chosen status and returns both the post's result and the raw body. The tests check that
 * the body is a signed PostEvent ApiRequest carrying the event as JSON. They also check that a
 * refused status or an empty address gives false.
 */
namespace Valrabex.EventsClient.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading.Tasks;

    using Newtonsoft.Json;
    using Xunit;

    // One class only: Event's address and key are static.
    public class EventTests
    {
        /// <summary>
        /// Posts the event to a listener of the test's own on a free port, which answers with the
        /// given status. Returns what PostEvent returned and the body the listener took.
        /// </summary>
        private static async Task<(bool Result, string Body)> PostToListener(EventModel ev, HttpStatusCode status)
        {
            // Port 0 makes the system pick a free port, and the probe is stopped at once so that
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                Event.Init(prefix, "test-key");

                // Not awaited yet, because the request only gets an answer after the listener
                // below takes it and closes the response.
                Task<bool> post = Event.PostEvent(ev);
                HttpListenerContext context = await listener.GetContextAsync();
                string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                context.Response.StatusCode = (int)status;
                context.Response.Close();

                return (await post, body);
            }
        }

        /// <summary>
        /// Fails after ten seconds instead of hanging if no request or response arrives.
        /// </summary>
        [Fact(Timeout = 10000)]
        public async Task PostEvent_SendsSignedEvent()
        {
            var ev = new EventModel()
            {
                Event = EventType.TaxCalculation,
                Id = Guid.NewGuid().ToString(),
                AppName = "Tests",
                Data = "total 42"
            };

            var (result, body) = await PostToListener(ev, HttpStatusCode.OK);

            Assert.True(result);
            var request = JsonConvert.DeserializeObject<ApiRequest>(body);
            Assert.Equal("test-key", request.ApiKey);
            Assert.Equal("PostEvent", request.Method);
            // The event type travels as its name, not its number.
            Assert.Contains("\"Event\":\"TaxCalculation\"", request.Data);
            var sent = JsonConvert.DeserializeObject<EventModel>(request.Data);
            Assert.Equal(ev.Id, sent.Id);
            Assert.Equal(ev.AppName, sent.AppName);
            Assert.Equal(ev.Data, sent.Data);
            Assert.True(Crypt.ApiCheckHash(request));
        }

        [Fact(Timeout = 10000)]
        public async Task PostEvent_GivesFalseWhenRefusedOrWithoutAddress()
        {
            var (result, _) = await PostToListener(new EventModel(), HttpStatusCode.Unauthorized);
            Assert.False(result);

            // An empty address resolves to false instead of throwing.
            Event.Init("", "test-key");
            Assert.False(await Event.PostEvent(new EventModel()));
        }
    }
}
