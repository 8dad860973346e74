// Stand-in for FOMS, the overseas order server, on two TCP ports. On the place-order port, a 301
// request (STX, 25-byte header, fixed-width body, ETX 03 0A) is accepted at once: every client on the
// order-report port gets a 900 order report, the order gets a 301 reply with its new NetId 200 ms
// later (the two connections keep no order between them), and a second later the clients get another
// report, when the exchange has taken the order and given it its number.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace StandIns;

public static class Foms
{
    private static readonly ConcurrentDictionary<NetworkStream, byte> ReportClients = new();
    private static readonly SemaphoreSlim ReportWriting = new(1, 1);
    private static long _netId = DateTime.UtcNow.Ticks % 1_000_000_000_000;

    public static void Start(int placeOrderPort, int orderReportPort)
    {
        _ = AcceptAsync(placeOrderPort, ServePlaceOrderAsync);
        _ = AcceptAsync(orderReportPort, ServeOrderReportAsync);
    }

    private static async Task AcceptAsync(int port, Func<NetworkStream, Task> serve)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(async () =>
            {
                using (client)
                {
                    await serve(client.GetStream());
                }
            });
        }
    }

    private static async Task ServeOrderReportAsync(NetworkStream stream)
    {
        ReportClients[stream] = 0;
        try
        {
            // Reports only flow out; a read of 0 bytes means the client left.
            while (await stream.ReadAsync(new byte[256]) > 0) { }
        }
        catch (IOException) { }
        ReportClients.TryRemove(stream, out _);
    }

    private static async Task ServePlaceOrderAsync(NetworkStream stream)
    {
        var pending = new List<byte>();
        var buffer = new byte[4096];
        int read;
        try
        {
            while ((read = await stream.ReadAsync(buffer)) > 0)
            {
                pending.AddRange(buffer[..read]);
                for (var end = FindEnd(pending); end >= 0; end = FindEnd(pending))
                {
                    var frame = pending.GetRange(0, end + 1).ToArray();
                    pending.RemoveRange(0, end + 1);
                    var start = Array.IndexOf(frame, (byte)0x02);
                    if (start >= 0 && frame.Length - start > 27)
                    {
                        await HandleAsync(stream, frame[start..]);
                    }
                }
            }
        }
        catch (IOException) { }
    }

    private static int FindEnd(List<byte> bytes)
    {
        for (var i = 1; i < bytes.Count; i++)
        {
            if (bytes[i - 1] == 0x03 && bytes[i] == 0x0A) return i;
        }
        return -1;
    }

    private static async Task HandleAsync(NetworkStream stream, byte[] frame)
    {
        var header = Encoding.UTF8.GetString(frame[1..26]);
        var (appCode, requestId, taskName) = (header[..3], header[3..11], header[11..14]);
        if (taskName != "301")
        {
            return;
        }

        var order = Encoding.UTF8.GetString(frame[26..^2]);
        var netId = Interlocked.Increment(ref _netId).ToString("D16");
        var taiwanNow = DateTime.UtcNow.AddHours(8);
        Console.WriteLine($"[foms] order {order[1..8].Trim()}-{order[8..18].Trim()} {order[105]} {order[106..126].Trim()} {order[127..133]} x{order[147..151]} NetId {netId}");

        var report = new StringBuilder(new string(' ', 237));
        void Put(int at, string value) => report.Remove(at, value.Length).Insert(at, value);
        Put(0, "0");
        Put(1, order[1..8]);                       // branch code
        Put(8, order[8..18]);                      // account number
        Put(18, order[19..27]);                    // exchange
        Put(30, netId[^10..]);                     // order number
        Put(120, $"{taiwanNow:HHmmss}");           // report time
        Put(126, order[105..106]);                 // buy or sell
        Put(127, order[106..126]);                 // symbol root
        Put(147, order[127..133]);                 // contract month
        Put(167, order[179..180]);                 // position type
        Put(169, order[177..178]);                 // order type
        Put(170, order[178..179]);                 // time in force
        Put(178, netId);
        Put(194, order[151..164]);                 // order price
        Put(220, order[147..151]);                 // quantity
        _ = Task.Run(async () =>
        {
            await ReportAsync(appCode, report + "委託成功");
            await Task.Delay(1200);
            Put(40, netId[^10..]);                 // exchange order number
            Put(120, $"{DateTime.UtcNow.AddHours(8):HHmmss}");
            await ReportAsync(appCode, report + "委託成功");
        });

        await Task.Delay(200);
        var reply = $"{taiwanNow:yyyyMMdd}{taiwanNow:HHmmss}   {order[227]}{netId}00000";
        await stream.WriteAsync(Frame(appCode, requestId, "301", Encoding.UTF8.GetBytes(reply)));
    }

    private static async Task ReportAsync(string appCode, string report)
    {
        // One report at a time, so the reports of orders in flight never interleave on a stream.
        await ReportWriting.WaitAsync();
        try
        {
            foreach (var client in ReportClients.Keys)
            {
                await client.WriteAsync(Frame(appCode, "        ", "900", Encoding.UTF8.GetBytes(report)));
            }
        }
        finally
        {
            ReportWriting.Release();
        }
    }

    private static byte[] Frame(string appCode, string requestId, string taskName, byte[] body)
    {
        var header = Encoding.UTF8.GetBytes($"{appCode}{requestId}{taskName}000000{body.Length:X}".PadRight(25));
        return [0x02, .. header, .. body, 0x03, 0x0A];
    }
}
