// Part of the stand-in for the contest server (not the real server): the network keystroke service.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using DalbeLia.NetworkKeystrokeServiceWS;

namespace ContestServer
{
    /// <summary>
    /// The wire shape of the app's NetworkKeystrokeServiceSoap, with its message contract classes
    /// (setKeystroke's request is the stand-in's own, below) but without the Task twins.
    /// </summary>
    [ServiceContract(Name = "NetworkKeystrokeServiceSoap", Namespace = "http://keystrokes.example/")]
    public interface IKeystrokeService
    {
        [OperationContract(Action = "http://keystrokes.example/setKeystroke")]
        setKeystrokeResponse setKeystroke(KeypadKeystrokeRequest request);

        [OperationContract(Action = "http://keystrokes.example/getKeystrokes")]
        getKeystrokesResponse getKeystrokes(getKeystrokesRequest request);
    }

    /// <summary>
    /// What a network keypad sends to setKeystroke: its session ID and the key's text ("0"-"9",
    /// "Enter", "Backspace"). The app's setKeystrokeRequestBody declares no members, as the app
    /// sends no keystrokes.
    /// </summary>
    [MessageContract(WrapperName = "setKeystroke", WrapperNamespace = "http://keystrokes.example/")]
    public class KeypadKeystrokeRequest
    {
        [MessageBodyMember(Namespace = "http://keystrokes.example/", Order = 0)] public string sessionID;
        [MessageBodyMember(Namespace = "http://keystrokes.example/", Order = 1)] public string keystroke;
    }

    /// <summary>
    /// setKeystroke queues a keystroke with its session, key and time stamp, and getKeystrokes
    /// hands out and clears the queue. The queue is not stored.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class KeystrokeService : IKeystrokeService
    {
        readonly List<NetworkKeystroke> queue = new List<NetworkKeystroke>();

        public setKeystrokeResponse setKeystroke(KeypadKeystrokeRequest request)
        {
            lock (queue) queue.Add(new NetworkKeystroke { TimeStampUtcTics = DateTime.UtcNow.Ticks, SessionID = request.sessionID, Keystroke = request.keystroke });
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
