/*
 * Pings the web service host from the preferences on a background task and reports reachability
 * through a callback.
 */
using System;
using System.Threading.Tasks;

using System.Net.NetworkInformation;

using DalbeLia.Model;

namespace DalbeLia {
    public class Pinger {
        public static void SendPing(Action<bool> callback) {
            string url = new Uri(DataService.ds.GetPrefs().WebServiceURL).Host;
            if (url.StartsWith("www.")) url = url.Substring(4);
            // The callback runs on a thread-pool thread: true only for a Success reply within 2000
            // ms, false for any other status or exception.
            Task.Run(() => {
                try {
                    Ping p = new Ping();
                    PingReply reply = p.Send(url, 2000);
                    callback(reply.Status == IPStatus.Success);
                } catch {
                    callback(false);
                }
            });
        }

    }
}
