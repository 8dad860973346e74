// Stand-in for the EVTAVIK middle platform, which the COM client tscCli reaches on Windows. There is
// no COM and no middle platform on these machines, so BaseEvtavikCliManager creates this in-process
// client instead. Every client in the process shares one platform: its subscribers and the trust
// sequences it issued. Only the members the managers call do work; the rest are not supported.
using System.Collections.Concurrent;
using AlmeRix;

namespace Evtavik;

public sealed class TscCliStandIn : tscCli
{
    /// <summary>
    /// Subscribers of every client in the process, by destination key.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ConcurrentBag<Subscriber>> Subscribers = new();

    public event _DTscCliEvents_onConnectionExceptionEventHandler? onConnectionException;

    public event _DTscCliEvents_onMessageEventHandler? onMessage;

    public event _DTscCliEvents_onTaskResultMessageEventHandler? onTaskResultMessage;

    public event _DTscCliEvents_onTaskResultExceptionEventHandler? onTaskResultException;

    public event _DTscCliEvents_onTaskResultDataEventHandler? onTaskResultData;

    /// <summary>
    /// Opens the session; the platform answers 0 for a user and password that are both given.
    /// </summary>
    public int open(string localIniFileName, string user, string pass)
        => string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass) ? -1 : 0;

    public object subscribeNoRecover(string destKey, string subName)
    {
        var subscriber = new Subscriber(this);
        Subscribers.GetOrAdd(destKey, _ => []).Add(subscriber);
        return subscriber;
    }

    public string sendXml(string xmlreq) => throw new NotSupportedException("sendXml");

    public int sendXmlNoWaitEx(string xmlreq, string workid) => throw new NotSupportedException("sendXmlNoWaitEx");

    /// <summary>
    /// Puts the message on every subscriber of the destination and tells each owning client.
    /// </summary>
    internal static void Publish(string destKey, string message)
    {
        if (!Subscribers.TryGetValue(destKey, out var subscribers))
        {
            return;
        }
        foreach (var subscriber in subscribers)
        {
            subscriber.Messages.Enqueue(message);
            subscriber.Owner.onMessage?.Invoke(subscriber.Owner, subscriber, 0);
        }
    }

    public int openStr(string initialString, string user, string pass) => throw new NotSupportedException();
    public string getVersion() => throw new NotSupportedException();
    public void close() => throw new NotSupportedException();
    public void reconnect() => throw new NotSupportedException();
    public object subscribe(string destKey, string subName, string lastDestName, int from) => throw new NotSupportedException();
    public object sendXmlNoWait(string xmlreq) => throw new NotSupportedException();
    public object createXmlMaker() => throw new NotSupportedException();
    public int getCtrlID() => throw new NotSupportedException();
    public object getSelf() => throw new NotSupportedException();
    public int sendDataNoWait(string api, string data, int dataLen, string dataType, string workid) => throw new NotSupportedException();
    public object sendDataWait(string api, string data, int dataLen, string dataType) => throw new NotSupportedException();

    /// <summary>
    /// A subscription: receive hands out the published messages in order, or null when none wait.
    /// </summary>
    private sealed class Subscriber(TscCliStandIn owner) : TscCliSubscriber
    {
        public TscCliStandIn Owner { get; } = owner;
        public ConcurrentQueue<string> Messages { get; } = new();

        public string receive(int waitms) => Messages.TryDequeue(out var message) ? message : null!;
        public string getNewDestName() => throw new NotSupportedException();
        public string getSubName() => throw new NotSupportedException();
        public string getRecoverDestName() => throw new NotSupportedException();
        public int getRecoverFrom() => throw new NotSupportedException();
        public int getLastState() => throw new NotSupportedException();
        public int close() => throw new NotSupportedException();
        public int restart(int from) => throw new NotSupportedException();
    }
}
