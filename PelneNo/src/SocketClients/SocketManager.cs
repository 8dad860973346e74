/*
 * Keeps two TCP connections to one server, one for sending orders and one for receiving order
 * reports. Sending an order records its request id against a task id. The place-order response
 * then links the server's NetId to that task id, and each order report finds its task id by NetId.
 * From the task id it takes the strategy and condition ids, saves an order log once and notifies
 * the client. Both connections are opened from the constructor, reopened after any disconnect, and
 * not attempted during the maintenance window. Event callbacks share state through concurrent
 * dictionaries and per-client connecting flags.
 */
using PelneNo.Configurations;
using PelneNo.Helpers;
using PelneNo.Models.PO;
using PelneNo.Models.Socket;
using PelneNo.Models.Socket.Common;
using PelneNo.Models.Socket.Request;
using PelneNo.Models.Socket.Response;
using PelneNo.Services;
using PelneNo.Services.Notify;
using PelneNo.UoW;
using Microsoft.EntityFrameworkCore;
using SuperSimpleTcp;
using System.Collections.Concurrent;

namespace PelneNo.SocketClients
{
    public sealed class SocketManager
    {
        private readonly ILogger<SocketManager> _logger;
        private readonly ContractInfoService _contractInfoService;
        private SimpleTcpClient _placeOrderClient; // 下單
        private SimpleTcpClient _orderReportClient; // 委託回報
        private readonly IServiceProvider _serviceProvider;
        private readonly string _ipAddress;
        private readonly int _placeOrderPort;
        private readonly int _orderReportPort;
        /// <summary>
        /// Request id to task id. An entry is added before sending and removed when the response
        /// with that RequestId arrives. While it is non-empty, a response is still due.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _requestIdToTaskId = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Filled from the place-order response and kept, so every order report carrying that NetId
        /// is matched.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _netIdToTaskId = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// 1 while a connect loop runs for that client, so a second call does not start another.
        /// </summary>
        private int _placeOrderConnecting;
        private int _orderReportConnecting;


        /// <summary>
        /// The connect methods are async void, so the constructor returns before either connection
        /// is made. With a blank address, no connection is attempted and both clients stay null.
        /// </summary>
        public SocketManager(ILogger<SocketManager> logger
            , IServiceProvider serviceProvider
            , ContractInfoService contractInfoService
            , string ipAddress
            , int placeOrderPort
            , int orderReportPort)
        {
            _logger = logger;
            _serviceProvider = serviceProvider;
            _contractInfoService = contractInfoService;
            _ipAddress = ipAddress;
            _orderReportPort = orderReportPort;
            _placeOrderPort = placeOrderPort;
            ConnectPlaceOrderClient();
            ConnectOrderReportClient();
        }

        /// <summary>
        /// 下單Request
        /// </summary>
        public async Task PlaceOrderAsync(PlaceOrderSocketRequestBody body, string taskId)
        {
            // When the client is down the order is neither sent nor queued. A reconnect is started
            // and the method returns.
            if (_placeOrderClient is null || !_placeOrderClient.IsConnected)
            {
                _logger.LogWarning("海期下單Socket斷線");
                ConnectPlaceOrderClient();
                return;
            }

            // The first eight hex characters of a new GUID form the request id, which the
            // place-order response echoes back.
            var requestId = Guid.NewGuid().ToString("N")[..8];
            var message = SocketMessageHelper.Serialize(requestId, "301", body);
            // The mapping is stored before sending, so a fast response still finds it.
            _requestIdToTaskId.TryAdd(requestId, taskId);

            _logger.LogInformation("海期下單委託 {Body}", body.ToLog());
            await _placeOrderClient.SendAsync(message);
        }

        /// <summary>
        /// 連線 海期下單Client
        /// </summary>
        private async void ConnectPlaceOrderClient(bool reconnect = false)
        {
            // Interlocked.Exchange sets the flag to 1 and returns the old value. Only the caller
            // that sees 0 runs the connect loop, and later callers return at once.
            if (!string.IsNullOrWhiteSpace(_ipAddress) && Interlocked.Exchange(ref _placeOrderConnecting, 1) == 0)//測試機不用連線
            {
                // The reconnect flag only adds a log line. The loop returns the connected client,
                // and only then is the flag cleared.
                _placeOrderClient = await ConnectClientAsync(_placeOrderClient, _ipAddress, _placeOrderPort, "placeOrder", reconnect: reconnect);
                _placeOrderConnecting = 0;
            }
        }

        /// <summary>
        /// 連線 委託回報Client
        /// </summary>
        private async void ConnectOrderReportClient(bool reconnect = false)
        {
            if (!string.IsNullOrWhiteSpace(_ipAddress) && Interlocked.Exchange(ref _orderReportConnecting, 1) == 0)//測試機不用連線
            {
                _orderReportClient = await ConnectClientAsync(_orderReportClient, _ipAddress, _orderReportPort, "orderReport", reconnect: reconnect);
                _orderReportConnecting = 0;
            }
        }

        /// <summary>
        /// 連線Server
        /// </summary>
        private async Task<SimpleTcpClient> ConnectClientAsync(SimpleTcpClient client, string ipAddress, int port, string clientName, bool reconnect = false)
        {
            // A client that is already connected is returned without a pass. During maintenance,
            // each pass only waits.
            while (client is null || !client.IsConnected)
            {
                if (!IsMaintenanceTime())
                {
                    // Every pass disposes the client it replaces: the dropped one, then each one
                    // that failed to connect.
                    if (reconnect)
                    {
                        _logger.LogInformation("正在重新連線Socket {ClientName}", clientName);
                        // Cleared so the reconnect message is logged once per call.
                        reconnect = false;
                    }
                    client?.Dispose();
                    client = new SimpleTcpClient(ipAddress, port);
                    // Every new client gets the same handlers, so a later drop on it starts
                    // reconnection again.
                    RegisterEvents(client);
                    try
                    {
                        _logger.LogInformation("開始建立Socket連線 {ClientName} {ServerIpPort}", clientName, client.ServerIpPort);
                        // A failed Connect is logged. The loop then waits 30 seconds and tries
                        // with a fresh client.
                        client.Connect();
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "建立Socket連線 {ClientName} 遇到錯誤", clientName);
                    }

                    if (client.IsConnected)
                    {
                        break;
                    }
                }

                await Task.Delay(30000);//If server doesn't broadcast anything, the client will not able to detect the disconnection
            }

            return client;
        }

        /// <summary>
        /// 是否為EC維護時間
        /// </summary>
        private static bool IsMaintenanceTime()
        {
            var currentTime = DateTimeWrapper.Now;
            var currentDayOfWeek = currentTime.DayOfWeek;
            var currentTimeOfDay = currentTime.TimeOfDay;

            // Saturday is maintenance all day.
            if (currentDayOfWeek == DayOfWeek.Saturday)
            {
                return true;
            }
            else
            {
                // The window is 21:20–21:50 when IsDaylightSaving is set and 22:20–22:50
                // otherwise. For example, outside daylight saving a Tuesday at 22:30 is
                // maintenance and 22:51 is not.
                var startTime = ConfigurationHelper.IsDaylightSaving ? new TimeSpan(21, 20, 0) : new TimeSpan(22, 20, 0);
                var endTime = ConfigurationHelper.IsDaylightSaving ? new TimeSpan(21, 50, 0) : new TimeSpan(22, 50, 0);
                // Sunday counts from midnight through endTime. Outside daylight saving, Sunday
                // 10:00 returns true and Sunday 23:00 returns false.
                if (currentDayOfWeek == DayOfWeek.Sunday && currentTimeOfDay <= endTime)
                {
                    return true;
                }
                else if (currentDayOfWeek == DayOfWeek.Friday)
                {
                    // On Friday the window runs from startTime to the end of the day. Together
                    // with Saturday and early Sunday, this makes one block from Friday evening to
                    // Sunday endTime.
                    endTime = new TimeSpan(23, 59, 59);
                }

                if (currentTimeOfDay >= startTime && currentTimeOfDay <= endTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 註冊Client事件
        /// </summary>
        private void RegisterEvents(SimpleTcpClient client)
        {
            // Both clients share these handlers, so the handlers cannot tell from their own fields
            // which client raised an event.
            client.Events.Connected += ConnectedEvent;
            client.Events.Disconnected += DisconnectedEvent;
            client.Events.DataReceived += DataReceivedEvent;
        }

        /// <summary>
        /// Socket連線成功事件
        /// </summary>
        private void ConnectedEvent(object? sender, ConnectionEventArgs e)
        {
            _logger.LogInformation("成功與FOMS Server {IpPort} 建立連線", e.IpPort);
        }

        /// <summary>
        /// Socket連線中斷事件
        /// </summary>
        private void DisconnectedEvent(object? sender, ConnectionEventArgs e)
        {
            _logger.LogInformation("與FOMS Server {IpPort} 中斷連線", e.IpPort);
            //自動重連
            ConnectPlaceOrderClient(true);
            ConnectOrderReportClient(true);
        }

        /// <summary>
        /// 收到Socket訊息事件
        /// </summary>
        private async void DataReceivedEvent(object? sender, DataReceivedEventArgs e)
        {
            // Segments are cut from the received slice only, its Offset and Count within the
            // backing array.
            if (e.Data.Array == null)
            {
                return;
            }
            // Each segment that SplitArray returns is deserialized and handled in order.
            var segments = SocketMessageHelper.SplitArray(e.Data.ToArray());
            foreach (var segment in segments)
            {
                var (header, responseBody) = SocketMessageHelper.Deserialize(segment);
                if (responseBody == null)
                {
                    // A segment with no body ends this handler, so later segments of the same
                    // chunk are not handled.
                    return;
                }

                //下單Response
                if (responseBody is PlaceOrderSocketResponseBody placeOrderResponse)
                {
                    HandlePlaceOrderResponse(header, placeOrderResponse);
                }
                //委託回報Response
                else if (responseBody is OrderReportSocketResponseBody orderReportResponseBody)
                {
                    // Report errors are caught here and logged with the report's NetId, so they do
                    // not escape the async void handler.
                    try
                    {
                        await HandleOrderReportResponseAsync(orderReportResponseBody);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "處理海期委託回報遇到錯誤 {NetId}", orderReportResponseBody.NetId);
                    }
                }
            }
        }

        /// <summary>
        /// 下單Response
        /// </summary>
        private void HandlePlaceOrderResponse(SocketMessageHeader header, PlaceOrderSocketResponseBody response)
        {
            // TryRemove uses each request id once. The NetId link is stored only when the task id
            // and the NetId are both non-blank.
            if (_requestIdToTaskId.TryRemove(header.RequestId, out var taskId) && !string.IsNullOrWhiteSpace(taskId) && !string.IsNullOrWhiteSpace(response.NetId))
            {
                _netIdToTaskId.TryAdd(response.NetId, taskId);
            }
        }

        /// <summary>
        /// 委託回報Response
        /// </summary>
        private async Task HandleOrderReportResponseAsync(OrderReportSocketResponseBody response)
        {
            // A report can come on its connection before its place-order response on the other, so
            // while a response is still due, its NetId is waited for up to two seconds.
            for (var tries = 0; tries < 20 && !_netIdToTaskId.ContainsKey(response.NetId) && !_requestIdToTaskId.IsEmpty; tries++)
            {
                // Twenty tries of 100 ms give the two seconds. The loop ends early once the NetId
                // appears or no response is still due.
                await Task.Delay(100);
            }

            // A report whose NetId was never linked to a task id is dropped without saving.
            if (_netIdToTaskId.TryGetValue(response.NetId, out var taskId) && !string.IsNullOrWhiteSpace(taskId))
            {
                // The task id format is "<strategyId>@<tradingConditionId>", with any '#' removed;
                // for example "12@345" gives strategy 12 and condition 345. int.Parse and
                // long.Parse throw when a part is not a number.
                taskId = taskId.Replace("#", "");
                var splitResult = taskId.Split('@');
                // A task id such as "12" or "1@2@3" does not split into exactly two parts, so
                // nothing is saved.
                if (splitResult.Length != 2)
                {
                    return;
                }

                int strategyId = int.Parse(splitResult[0]);
                long tradingConditionId = long.Parse(splitResult[1]);

                var orderLog = response.ToOrderLog(strategyId, tradingConditionId);
                if (orderLog is null)
                {
                    // ToOrderLog can return null, and then the report is not stored.
                    return;
                }

                // The new scope gives this report its own UnitOfWork and notify service, disposed
                // when the method ends.
                using var scope = _serviceProvider.CreateScope();

                //儲存 OrderLog
                var unitOfWork = scope.ServiceProvider.GetRequiredService<UnitOfWork>();
                // A log with the same OrderDatetime and OrderSerialNumber already exists for a
                // repeated report, so it is neither saved nor notified again.
                var anyOrderlog = await unitOfWork.OrderLogRepository.AnyAsync(o => o.OrderDatetime == orderLog.OrderDatetime && o.OrderSerialNumber == orderLog.OrderSerialNumber);
                if (anyOrderlog)
                {
                    return;
                }

                //儲存 SymbolChineseName
                var parts = orderLog.Symbol.Split("-");
                // The display name is looked up from the symbol text before the first '-'. The
                // last two characters of ContractMonth are appended, so "202406" adds "06". A
                // month shorter than two characters throws, and the caller's catch logs it.
                var symbolRootDisplayName = _contractInfoService.GetSymbolRootDisplayName(parts[0]);
                var contractMonth = orderLog.ContractMonth;
                orderLog.SymbolChineseName = symbolRootDisplayName + contractMonth[^2..];

                try
                {
                    unitOfWork.OrderLogRepository.Add(orderLog);
                    await unitOfWork.SaveChangesAsync();

                    //通知客戶下單結果
                    orderLog = await unitOfWork.OrderLogRepository
                        .Reads()
                        .Where(o => o.Id == orderLog.Id)
                        .Include(o => o.TradingCondition)
                        .ThenInclude(t => t.Client)
                        .FirstOrDefaultAsync();

                    if (orderLog is not null)
                    {
                        var notifyService = scope.ServiceProvider.GetRequiredService<INotifyService>();
                        var client = orderLog.TradingCondition.Client;
                        await notifyService.SendOrderNotificationAsync(orderLog, client);
                    }
                }
                catch (Exception ex)
                {
                    // If saving or notifying fails, a warning is logged. A failed save also means
                    // no notification is sent.
                    _logger.LogWarning(ex, "處理海期委託回報失敗 {NetId} {OrderNumber}", orderLog.OrderSerialNumber, orderLog.OrderNumber);
                }
            }
        }
    }
}
