// Stand-ins for Xam.Plugin.Connectivity (connectivity the launcher sets) and Com.OneSignal (the device's tags).
using System;
using System.Collections.Generic;

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public event EventHandler ConnectivityChanged;
        public bool IsConnected { get; set { field = value; ConnectivityChanged?.Invoke(this, null); } } = true;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current = new();
    }
}

namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current = new();
        public Dictionary<string, string> Tags = new();
        /// <summary>
        /// Tags are only kept in memory here, whereas the real OneSignal sends them to its service.
        /// </summary>
        public void SendTag(string key, string value) => Tags[key] = value;
        public void DeleteTag(string key) => Tags.Remove(key);
    }
}
