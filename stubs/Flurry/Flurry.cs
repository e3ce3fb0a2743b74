// Stand-in for the Flurry analytics SDK: the session and events are recorded in memory and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public class Flurry
    {
        private static Flurry instance;

        public static Flurry Instance
        {
            get { return instance ?? (instance = new Flurry()); }
        }

        /// <summary>Every call recorded, in order, as printed.</summary>
        public List<string> Recorded { get; } = new List<string>();

        public void SetLogLevel(LogLevel level)
        {
            this.Record("log level " + level);
        }

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            // The iOS key is ignored here; the real SDK uses the key for the platform it is
            // running on.
            this.Record("session started with key " + androidApiKey);
        }

        public void LogAppVersion(string version)
        {
            this.Record("app version " + version);
        }

        public void LogUserID(string userId)
        {
            this.Record("user " + userId);
        }

        public EventRecordStatus LogEvent(string eventName)
        {
            this.Record("event " + eventName);
            return EventRecordStatus.Recorded;
        }

        public EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            this.Record("event " + eventName + " {" + string.Join(", ", parameters.Select(parameter => parameter.Key + ": " + parameter.Value)) + "}");
            return EventRecordStatus.Recorded;
        }

        private void Record(string line)
        {
            this.Recorded.Add(line);
            Debug.Log("Flurry: " + line);
        }
    }
}
