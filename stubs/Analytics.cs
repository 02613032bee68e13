// Stand-in for the Facebook and Firebase analytics SDKs: each logged event is recorded for the run.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> Logged = new List<string>();

        public static void LogAppEvent(string logEvent) { Logged.Add(logEvent); }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> Logged = new List<string>();

        public static void LogEvent(string name) { Logged.Add(name); }
    }
}
