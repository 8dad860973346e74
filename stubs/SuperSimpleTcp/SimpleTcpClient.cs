// Replacement for the SuperSimpleTcp package, which the package registry here does not serve.
// Only what SocketManager calls: a TCP client that connects, sends, and raises connected,
// disconnected and data-received events from a background read loop.
using System.Net.Sockets;

namespace SuperSimpleTcp;

public sealed class SimpleTcpClient : IDisposable
{
    private readonly string _ip;
    private readonly int _port;
    private TcpClient? _client;
    private NetworkStream? _stream;
    private CancellationTokenSource? _cancellation;

    public SimpleTcpClient(string ip, int port)
    {
        _ip = ip;
        _port = port;
    }

    public SimpleTcpClientEvents Events { get; } = new();

    public bool IsConnected { get; private set; }

    public string ServerIpPort => $"{_ip}:{_port}";

    /// <summary>
    /// Connects synchronously; a refused connection throws and leaves IsConnected false.
    /// </summary>
    public void Connect()
    {
        _client = new TcpClient();
        try
        {
            _client.Connect(_ip, _port);
        }
        catch
        {
            _client.Dispose();
            throw;
        }
        _stream = _client.GetStream();
        _cancellation = new CancellationTokenSource();
        IsConnected = true;
        Events.HandleConnected(this, new ConnectionEventArgs(ServerIpPort));
        _ = Task.Run(() => ReadLoopAsync(_stream, _cancellation.Token));
    }

    public async Task SendAsync(byte[] data)
    {
        if (_stream is null || !IsConnected)
        {
            throw new IOException("Not connected to the server.");
        }
        await _stream.WriteAsync(data);
        await _stream.FlushAsync();
    }

    public void Dispose()
    {
        _cancellation?.Cancel();
        IsConnected = false;
        _client?.Dispose();
    }

    private async Task ReadLoopAsync(NetworkStream stream, CancellationToken token)
    {
        var buffer = new byte[65536];
        try
        {
            while (!token.IsCancellationRequested)
            {
                var read = await stream.ReadAsync(buffer, token);
                if (read == 0)
                {
                    break;
                }
                Events.HandleDataReceived(this, new DataReceivedEventArgs(ServerIpPort, new ArraySegment<byte>(buffer[..read])));
            }
        }
        catch (Exception)
        {
            // A reset or a disposed stream ends the loop like a closed connection.
        }

        if (token.IsCancellationRequested)
        {
            return;
        }
        IsConnected = false;
        Events.HandleDisconnected(this, new ConnectionEventArgs(ServerIpPort));
    }
}

public sealed class SimpleTcpClientEvents
{
    public event EventHandler<ConnectionEventArgs>? Connected;
    public event EventHandler<ConnectionEventArgs>? Disconnected;
    public event EventHandler<DataReceivedEventArgs>? DataReceived;

    internal void HandleConnected(object sender, ConnectionEventArgs args) => Connected?.Invoke(sender, args);
    internal void HandleDisconnected(object sender, ConnectionEventArgs args) => Disconnected?.Invoke(sender, args);
    internal void HandleDataReceived(object sender, DataReceivedEventArgs args) => DataReceived?.Invoke(sender, args);
}

public sealed class ConnectionEventArgs(string ipPort) : EventArgs
{
    public string IpPort { get; } = ipPort;
}

public sealed class DataReceivedEventArgs(string ipPort, ArraySegment<byte> data) : EventArgs
{
    public string IpPort { get; } = ipPort;
    public ArraySegment<byte> Data { get; } = data;
}
