// Stand-in for the EVTAVIK middle platform, which the COM client tscCli reaches on Windows. There is
// no COM and no middle platform on these machines, so BaseEvtavikCliManager creates this in-process
// client instead. Every client in the process shares one platform: its subscribers and the trust
// sequences it issued. Sign-in answers from accounts.json (ID number, password, futures accounts),
// which sits beside this assembly. An order (OrdFO) is accepted and filled at once at its price: the
// task result comes through onTaskResultMessage, then the order report (1000) and the execution
// report (2000) go to the TscRsp subscribers. Only the members the managers call do work.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using AlmeRix;

namespace Evtavik;

public sealed class TscCliStandIn : tscCli
{
    /// <summary>
    /// Subscribers of every client in the process, by destination key.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ConcurrentBag<Subscriber>> Subscribers = new();

    /// <summary>
    /// The trust sequence last issued to each ID number.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> TrustSequences = new();

    private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

    private static int _orderSerialNumber;

    /// <summary>
    /// Chinese names of the commodities the platform trades here.
    /// </summary>
    private static readonly Dictionary<string, string> CommodityNames = new() { ["TXF"] = "臺股期貨", ["MXF"] = "小型臺指" };
    private static readonly Dictionary<string, string> PriceKinds = new() { ["0"] = "限價", ["2"] = "市價", ["3"] = "停損限價", ["4"] = "停損市價" };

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

    /// <summary>
    /// Answers a task synchronously in the platform's reply form:
    /// root/records[@rowCount]/record.
    /// </summary>
    public string sendXml(string xmlreq)
    {
        var task = XElement.Parse(xmlreq).Element("task")!;
        var taskName = task.Nodes().OfType<XText>().First().Value.Trim();
        return taskName switch
        {
            "SSOLOGINALL" => Login(task.Elements("param").Select(p => p.Value).ToList()),
            "10103003" => IssueTrustSequence(task.Element("params")!),
            "10103004" => CheckTrustSequence(task.Element("params")!),
            "SSOACCTF" => FuturesAccounts(task.Element("param")!.Value),
            _ => Records(Record(new XElement("ErrMsg", $"unknown task {taskName}"))),
        };
    }

    /// <summary>
    /// Takes an order (OrdFO); answers -1 for any other task.
    /// </summary>
    public int sendXmlNoWaitEx(string xmlreq, string workid)
    {
        var task = XElement.Parse(xmlreq).Element("task")!;
        if (task.Nodes().OfType<XText>().First().Value.Trim() != "OrdFO")
        {
            return -1;
        }
        string Field(string name) => task.Element(name)?.Value ?? string.Empty;

        var serialNumber = Interlocked.Increment(ref _orderSerialNumber).ToString("D5");
        var orderNumber = $"E{serialNumber[1..]}";
        var taiwanNow = DateTime.UtcNow.AddHours(8);
        var (date, time) = (taiwanNow.ToString("yyyyMMdd"), taiwanNow.ToString("HHmmss"));
        var (branchCode, accountNumber, quantity) = (Field("BHNO"), Field("ACNO"), Field("ORDQUAN1"));
        var buySell = Field("BSCODE1");
        var accountName = FindClient(Field("REGUSRID"))?.Accounts
            .FirstOrDefault(a => a.BranchCode == branchCode && a.AccountNumber == accountNumber)?.Name ?? "-";

        var result = Records(Record(
            new XElement("ORDNO", orderNumber), new XElement("ORDSNO", serialNumber),
            new XElement("BHNO", branchCode), new XElement("ACNO", accountNumber),
            new XElement("SYMB1", Field("SYMB1")), new XElement("BSCODE1", buySell),
            new XElement("ORDQUAN1", quantity), new XElement("ORDSTATUS", "0"), new XElement("UDERTAG", Field("UDERTAG"))));
        onTaskResultMessage?.Invoke(this, new TaskWorker(workid, result), "OrdFO");

        // Tags of the order (1000) and execution (2000) reports; values hold no spaces.
        var tags = new List<(string, string)>
        {
            ("901", serialNumber), ("903", Field("SRCCODE2")), ("904", $"{branchCode}{accountNumber}"), ("905", Field("ORDKIND")),
            ("908", date), ("909", date), ("911", orderNumber), ("912", branchCode), ("913", accountNumber), ("914", accountName),
            ("916", time), ("920", Field("SYMB1")), ("921", CommodityNames.GetValueOrDefault(Field("SYMB1"), Field("SYMB1")) + Field("STLMENTM1")[^2..]),
            ("922", Field("ORDCOND")), ("924", "自動"), ("926", PriceKinds.GetValueOrDefault(Field("PRICEKIND"), Field("PRICEKIND"))), ("927", buySell), ("928", buySell == "B" ? "買進" : "賣出"), ("931", Field("STLMENTM1")), ("940", Field("ORDPRIC1")),
            ("942", quantity), ("950", "0000"), ("951", "委託成功"), ("952", "0000"), ("953", "委託成功"), ("998", Field("UDERTAG")),
        };
        Publish("TscRsp", Report("1000", tags));
        tags.RemoveAll(tag => tag.Item1 == "951" || tag.Item1 == "953");
        tags.AddRange([("915", time), ("941", Field("ORDPRIC1")), ("943", "0"), ("944", "0"), ("945", quantity), ("953", "全部成交")]);
        Publish("TscRsp", Report("2000", tags));
        return 0;
    }

    private static string Report(string type, IEnumerable<(string Tag, string Value)> tags)
        => $"{type}\t#\n900 {type} " + string.Join(' ', tags.Select(tag => $"{tag.Tag} {tag.Value}"));

    /// <summary>
    /// SSOLOGINALL: the first param is the ID number and the third the MD5 of the password.
    /// </summary>
    private static string Login(List<string> parameters)
    {
        var client = FindClient(parameters[0]);
        if (client is null)
        {
            return Records(Record(new XElement("MSGID", "11"), new XElement("MSG", "查無此身分證字號")));
        }

        var md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(client.Password)));
        return md5.Equals(parameters[2], StringComparison.OrdinalIgnoreCase)
            ? Records(Record(new XElement("MSGID", "00"), new XElement("MSG", "登入成功")))
            : Records(Record(new XElement("MSGID", "12"), new XElement("MSG", "密碼錯誤")));
    }

    /// <summary>
    /// 10103003: issues a new trust sequence to the ID number.
    /// </summary>
    private static string IssueTrustSequence(XElement parameters)
    {
        var trustSequence = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        TrustSequences[parameters.Element("arychrID")!.Value] = trustSequence;
        return Records(Record(new XElement("arychrTrustSeq", new XAttribute("val", trustSequence))));
    }

    /// <summary>
    /// 10103004: passes only the sequence last issued to that ID number.
    /// </summary>
    private static string CheckTrustSequence(XElement parameters)
    {
        var valid = TrustSequences.TryGetValue(parameters.Element("arychrID")!.Value, out var issued)
            && issued == parameters.Element("arychrTrustSeq")?.Value;
        return Records(Record(
            new XElement("chrRtnCode", new XAttribute("val", valid ? "0" : "1")),
            new XElement("arychrRtnMessage", new XAttribute("val", valid ? "驗證成功" : "信任序號錯誤"))));
    }

    /// <summary>
    /// SSOACCTF: one record per futures account of the ID number.
    /// </summary>
    private static string FuturesAccounts(string idNumber)
    {
        var accounts = FindClient(idNumber)?.Accounts ?? [];
        return Records(accounts.Select(account => Record(
            new XElement("AC_IDNO", idNumber),
            new XElement("AC_BHNO", account.BranchCode),
            new XElement("AC_ACNO", account.AccountNumber),
            new XElement("AC_NAME", account.Name))).ToArray());
    }

    private static ClientAccounts? FindClient(string idNumber)
    {
        var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json"));
        return JsonSerializer.Deserialize<List<ClientAccounts>>(json, JsonOptions)!.FirstOrDefault(c => c.IdNumber == idNumber);
    }

    private static XElement Record(params object[] fields) => new("record", fields);

    private static string Records(params XElement[] records)
        => new XElement("root", new XElement("records", new XAttribute("rowCount", records.Length), records))
            .ToString(SaveOptions.DisableFormatting);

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

    private sealed record ClientAccounts(string IdNumber, string Password, List<FuturesAccount> Accounts);

    private sealed record FuturesAccount(string BranchCode, string AccountNumber, string Name);

    /// <summary>
    /// The finished task handed to onTaskResultMessage.
    /// </summary>
    private sealed class TaskWorker(string workId, string result) : TscCliTaskWorker
    {
        public string getWorkId() => workId;
        public string getResult() => result;
        public string getXmlReq() => throw new NotSupportedException();
        public int getLastState() => throw new NotSupportedException();
        public int close() => throw new NotSupportedException();
        public string receive(int waitms) => throw new NotSupportedException();
        public string receiveAndClose() => throw new NotSupportedException();
        public int getCtrlID() => throw new NotSupportedException();
        public int getErrorCode() => throw new NotSupportedException();
        public string getErrorMessage() => throw new NotSupportedException();
    }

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
