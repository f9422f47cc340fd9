// Part of the stand-in for the contest server (not the real server): starts its three services.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Xml;

namespace ContestServer
{
    /// <summary>
    /// mono ContestServer.exe [url] [dataFolder]: serves WcfJson.svc, WsJudging.asmx and
    /// NetworkKeystrokeService.asmx under url (default http://localhost:53015, one of the app's
    /// server choices), keeping its data in dataFolder (default ./ContestServerData). A new data
    /// folder starts from seed.json. Enter on the console stops it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = (args.Length > 0 ? args[0] : "http://localhost:53015").TrimEnd('/') + "/";
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "ContestServerData");
            var store = new Store(folder, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));

            // Mono's ServiceHost.Open is not safe to run twice at once, so the hosts open in turn.
            ServiceHost[] hosts =
            {
                Open(new WcfJsonService(store), typeof(WcfJsonService), url + "WcfJson.svc"),
                Open(new JudgingService(store), typeof(DalbeLia.WsJudging.WsJudgingSoap), url + "WsJudging.asmx"),
                Open(new KeystrokeService(), typeof(IKeystrokeService), url + "NetworkKeystrokeService.asmx"),
            };
            Console.WriteLine("Contest server stand-in listening on " + url + " with data in " + folder + "; Enter stops it.");

            // Without a console to read (input at its end) it runs until it is killed.
            if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            // Every change is saved already. Closing Mono's hosts is noisy and does not always end
            // the process, so it just exits.
            GC.KeepAlive(hosts);
            Environment.Exit(0);
        }

        static ServiceHost Open(object service, Type contract, string address)
        {
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, MaxBufferPoolSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
            };
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, new Uri(address));
            host.Open();
            return host;
        }
    }
}
