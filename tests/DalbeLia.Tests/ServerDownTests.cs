/*
 * Checks how the data service and the log behave when the web service URL points at a local port
 * where nothing listens. Each test runs inside a TempDataFolder, which installs a fresh
 * DataService.ds, so the changed URL does not carry into other tests.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using DalbeLia.Model;
using Xunit;

namespace DalbeLia.Tests
{
    /// <summary>
    /// What the app does when the server it is set to does not answer.
    /// </summary>
    public class ServerDownTests
    {
        internal static string UnusedLocalUrl()
        {
            // Port 0 lets the operating system pick a free loopback port. Reading the port back
            // and then stopping the listener gives a URL where nothing accepts connections.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port;
        }

        [Fact]
        public void DataServiceFallsBackOrThrowsAsEachCallSays()
        {
            using (new TempDataFolder())
            {
                IDataService ds = DataService.ds;
                ds.GetPrefs().WebServiceURL = UnusedLocalUrl();

                // best-effort calls swallow the failure
                ds.UpdateLastLogin("someone");
                ds.saveOsVersion("someone", "os");
                ds.PurgeOldScaledPicturesOnServer();
                // Row counts come back as an empty result rather than an exception.
                Assert.Empty(ds.GetDataTableRowCounts());

                // the others hand the failure to their caller
                Assert.Throws<EndpointNotFoundException>(() => ds.GetVersion());
                Assert.Throws<EndpointNotFoundException>(() => ds.SetPasswords("a@b.example", "secret"));
            }
        }

        [Fact]
        public void LogNeverThrowsIntoItsCaller()
        {
            using (new TempDataFolder())
            {
                DataService.ds.GetPrefs().WebServiceURL = UnusedLocalUrl();
                // There are no asserts here: the test passes as long as none of these calls
                // throws, including the one given a null exception.
                Log.LogActivity("PageUsage", "Spring", 20240315, 20240310, string.Empty);
                Log.LogException("test", new InvalidOperationException("outer", new Exception("inner")));
                Log.LogException("test", null);
            }
        }
    }
}
