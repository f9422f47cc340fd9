using System;
using System.ServiceModel;
using System.Xml;
using DalbeLia.Model;
using DalbeLia.WcfJson;
using DalbeLia.WsJudging;

namespace DalbeLia
{
    /// <summary>
    /// Makes the clients of the contest server that Prefs.WebServiceURL selects. Every get makes a
    /// new client, which the caller disposes.
    /// </summary>
    public static class ServiceClient
    {
        public const string WcfJsonPath = "WcfJson.svc";
        public const string WsJudgingPath = "WsJudging.asmx";

        public static WcfJsonClient client
        {
            get { return new WcfJsonClient(binding(), address(WcfJsonPath)); }
        }

        public static WsJudgingSoapClient judgingClient
        {
            get { return new WsJudgingSoapClient(binding(), address(WsJudgingPath)); }
        }

        static EndpointAddress address(string servicePath)
        {
            return new EndpointAddress(DataService.ds.GetPrefs().WebServiceURL.TrimEnd('/') + "/" + servicePath);
        }

        /// <summary>
        /// Timeouts from the prefs, and room for picture bytes.
        /// </summary>
        static BasicHttpBinding binding()
        {
            Prefs prefs = DataService.ds.GetPrefs();
            TimeSpan timeout = TimeSpan.FromSeconds(prefs.WebServiceTimeoutSeconds);
            BasicHttpBinding b = new BasicHttpBinding(prefs.WebServiceURL.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            b.OpenTimeout = b.CloseTimeout = b.SendTimeout = b.ReceiveTimeout = timeout;
            b.MaxReceivedMessageSize = int.MaxValue;
            b.MaxBufferSize = int.MaxValue;
            b.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            return b;
        }
    }
}
