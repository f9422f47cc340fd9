// Part of the stand-in for the contest server (not the real server): the network keystroke service.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using DalbeLia.NetworkKeystrokeServiceWS;

namespace ContestServer
{
    /// <summary>
    /// The wire shape of the app's NetworkKeystrokeServiceSoap, with its message contract classes
    /// but without the Task twins.
    /// </summary>
    [ServiceContract(Name = "NetworkKeystrokeServiceSoap", Namespace = "http://keystrokes.example/")]
    public interface IKeystrokeService
    {
        [OperationContract(Action = "http://keystrokes.example/setKeystroke")]
        setKeystrokeResponse setKeystroke(setKeystrokeRequest request);

        [OperationContract(Action = "http://keystrokes.example/getKeystrokes")]
        getKeystrokesResponse getKeystrokes(getKeystrokesRequest request);
    }

    /// <summary>
    /// setKeystroke queues a keystroke (the app's request body declares no members, so it is only
    /// a time stamp) and getKeystrokes hands out and clears the queue. The queue is not stored.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class KeystrokeService : IKeystrokeService
    {
        readonly List<NetworkKeystroke> queue = new List<NetworkKeystroke>();

        public setKeystrokeResponse setKeystroke(setKeystrokeRequest request)
        {
            lock (queue) queue.Add(new NetworkKeystroke { TimeStampUtcTics = DateTime.UtcNow.Ticks });
            return new setKeystrokeResponse(new setKeystrokeResponseBody());
        }

        public getKeystrokesResponse getKeystrokes(getKeystrokesRequest request)
        {
            lock (queue)
            {
                var keystrokes = queue.ToArray();
                queue.Clear();
                return new getKeystrokesResponse(new getKeystrokesResponseBody(keystrokes));
            }
        }
    }
}
