// Posts one event to the events service and prints whether it was accepted.
// Usage: dotnet run --project example -- ADDRESS KEY EVENTTYPE DATA
using System;
using Valrabex.EventsClient;

Event.Init(args[0], args[1]);

var ev = new EventModel()
{
    Event = Enum.Parse<EventType>(args[2]),
    Id = Guid.NewGuid().ToString(),
    AppName = "Example",
    Date = DateTime.Now,
    MachineName = Environment.MachineName,
    Data = args[3]
};

Console.WriteLine(await Event.PostEvent(ev));
