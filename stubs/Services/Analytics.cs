// Stand-in for the Unity Analytics service: prints each event and transaction and keeps the list
// of what was sent; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        public static readonly List<string> sent = new List<string>();

        public static void StartSDK(string projectId) { }

        public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            Report("Event " + eventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }

        public static void Transaction(string productId, decimal amount, string currency, string receipt, string signature)
        {
            Report("Transaction " + productId + " " + amount + " " + currency);
        }

        static void Report(string line)
        {
            sent.Add(line);
            Console.WriteLine("Analytics: " + line);
        }
    }
}
