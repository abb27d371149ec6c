/*
 * Describes the payload PostEvent serializes into ApiRequest.Data: an event kind, a timestamp and
 * descriptive strings about the application, its environment, errors and settings.
 */
namespace Valrabex.EventsClient
{
    using System;

    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;

    public enum EventType
    {
        AppInit,
        TaxCalculation,
        Error
    }

    public class EventModel
    {
        /// <summary>
        /// Writes the enum by name, e.g. "TaxCalculation" instead of 1, so reordering members does
        /// not change the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EventType Event { get; set; }
        public string Id { get; set; }
        public string AppName { get; set; }
        public DateTime Date { get; set; }
        public string AppVersion { get; set; }
        public string SapVersion { get; set; }
        public string SapUserName { get; set; }
        public string SapCompanyName { get; set; }
        public string SapLocalization { get; set; }
        public string SapDatabase { get; set; }
        public string AvataxCompany { get; set; }
        public string AvataxEnvironment { get; set; }
        public string AvataxAccount { get; set; }
        public string AvataxTaxMode { get; set; }
        public string MachineName { get; set; }
        public string Data { get; set; }
        public string Error { get; set; }
        public string Settings { get; set; }
    }
}
