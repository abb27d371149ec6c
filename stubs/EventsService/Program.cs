// Stand-in for the events web service, which can't be had here. It listens on PREFIX and accepts a
// request whose ApiKey is KEY and whose signature Crypt.ApiCheckHash accepts: it prints the request's
// Method and Data and answers 200; any other request it refuses with 401. Runs until stopped.
// Usage: dotnet run --project stubs/EventsService -- PREFIX KEY
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Valrabex.EventsClient;

string prefix = args[0];
string key = args[1];

var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Events service stand-in listening on {prefix}");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
    ApiRequest request = null;
    bool accepted = false;
    try
    {
        request = JsonConvert.DeserializeObject<ApiRequest>(body);
        accepted = request != null && request.ApiKey == key && Crypt.ApiCheckHash(request);
    }
    catch (Exception)
    {
        // A body that is not a signed ApiRequest is refused like any other request.
    }

    if (accepted)
    {
        Console.WriteLine($"Accepted {request.Method}: {request.Data}");
        context.Response.StatusCode = 200;
    }
    else
    {
        Console.WriteLine("Refused a request");
        context.Response.StatusCode = 401;
    }

    context.Response.Close();
}
