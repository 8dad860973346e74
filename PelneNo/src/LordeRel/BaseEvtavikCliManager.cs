/*
 * Wraps one connection to the middle tier. The constructor stores the login settings, picks the
 * COM class on Windows or the other tscCli implementation elsewhere, attaches both event handlers
 * and opens the connection through Connect. SendXml blocks and returns the reply text.
 * SendXmlAsync sends without waiting and records a new GUID request id against the caller's task
 * id in _requestDictionary. OnTaskResultMessage later finds that id through the task worker, logs
 * the result as an error or as info, and removes the entry. Subclasses override OnMessage to
 * handle pushed subscription messages.
 */
using AlmeRix;
using Evtavik;

namespace PelneNo.LordeRel
{
    /// <summary>
    /// Base class for EVTAVIK client managers.
    /// </summary>
    public abstract class BaseEvtavikCliManager
    {
        /// <summary>
        /// Logger instance for logging information and errors.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// 中台連線成功後的TscCli物件
        /// </summary>
        protected readonly tscCli _tscCli;

        /// <summary>
        /// 請求傳送字典 key:RequestId value:TaskId
        /// </summary>
        private readonly Dictionary<string, string> _requestDictionary = [];

        /// <summary>
        /// 下單應用程式設定檔檔名
        /// </summary>
        private readonly string _iniFile;

        /// <summary>
        /// 中台登入帳號
        /// </summary>
        private readonly string _user;

        /// <summary>
        /// 中台登入密碼
        /// </summary>
        private readonly string _password;

        /// <summary>
        /// 建立中台連線：Windows 上為 COM 元件，其他平台為中台替身
        /// </summary>
        protected BaseEvtavikCliManager(ILogger logger, string iniFile, string user, string password)
        {
            _logger = logger;
            _iniFile = iniFile;
            _user = user;
            _password = password;
            // OperatingSystem.IsWindows chooses the implementation at runtime, and both are used
            // through the same tscCli type, so the send methods do not depend on which one was
            // created.
            _tscCli = OperatingSystem.IsWindows() ? new tscCliClass() : new TscCliStandIn();
            // The handlers are attached before Connect runs, so callbacks raised once the
            // connection opens reach this object. OnMessage is virtual, so a subclass override
            // receives the pushed messages.
            _tscCli.onTaskResultMessage += OnTaskResultMessage;
            _tscCli.onMessage += OnMessage;
            Connect();
        }

        /// <summary>
        /// 異步方式傳送 XML 請求至中台（OnMessage/背景需求）。
        /// </summary>
        public Task SendXmlAsync(string xml, string taskId)
        {
            try
            {
                if (_tscCli is null)
                {
                    _logger.LogError("中台連線尚未準備好，無法發送XML請求");
                    return Task.CompletedTask;
                }

                // Each no-wait send gets a fresh GUID as its request id. It is passed to
                // sendXmlNoWaitEx, and OnTaskResultMessage looks up the task worker's work id in
                // the same dictionary to recover the caller's taskId.
                var requestId = Guid.NewGuid().ToString();
                _requestDictionary.Add(requestId, taskId);
                var result = _tscCli.sendXmlNoWaitEx(xml, requestId);
                _logger.LogInformation("國內下單: {Xml} 回傳值: {Res}", xml, result);
                // The returned Task is already completed. The reply arrives later through
                // onTaskResultMessage, not through this method.
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SendXmlAsync failed");
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// 同步方式傳送 XML 請求至中台（一般用途）。
        /// </summary>
        public string? SendXml(string xml)
        {
            try
            {
                if (_tscCli is null)
                {
                    _logger.LogError("中台連線尚未準備好，無法發送XML請求");
                    return null;
                }

                var result = _tscCli.sendXml(xml);
                _logger.LogDebug("Send XML result: {Result}", result);
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into null, so every caller in the subclasses
                // treats null as a failed send.
                _logger.LogError(ex, "SendXml failed");
                return null;
            }
        }

        /// <summary>
        /// 連線中台
        /// </summary>
        private void Connect()
        {
            // All three settings must be non-blank before open is attempted. Otherwise only an
            // error is logged and open is never called.
            if (!string.IsNullOrWhiteSpace(_iniFile)
                && !string.IsNullOrWhiteSpace(_user)
                && !string.IsNullOrWhiteSpace(_password))
            {
                // The INI name is resolved against the application base directory, not the current
                // working directory.
                var iniFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _iniFile);
                var result = _tscCli.open(iniFullPath, _user, _password);
                _logger.LogInformation("中台連線檔案:{File} 連線結果:{Result}", _iniFile, result);
            }
            else
            {
                _logger.LogError("未找到中台連線檔案:{File}", _iniFile);
            }
        }

        /// <summary>
        /// 處理中台的回傳內容
        /// </summary>
        private void OnTaskResultMessage(object cli, object task, string message)
        {
            try
            {
                var requestId = ((ITscCliTaskWorker)task).getWorkId();

                // Results whose work id was not registered by SendXmlAsync are skipped without any
                // logging.
                if (_requestDictionary.TryGetValue(requestId, out var taskId))
                {
                    var result = ((ITscCliTaskWorker)task).getResult();

                    // A reply is treated as an error when it contains the substring ErrMsg
                    // anywhere. This is a plain text match, not an XML parse.
                    if (result.Contains("ErrMsg"))
                    {

                        _logger.LogError("中台錯誤訊息 TaskId:{TaskId} {Xml}", taskId, result);
                    }
                    else
                    {
                        _logger.LogInformation("中台回傳訊息 TaskId:{TaskId} {Xml}", taskId, result);
                    }
                    // The entry is removed only after a matched result, so finished requests do
                    // not stay in the dictionary.
                    _requestDictionary.Remove(requestId);
                }
            }
            catch (Exception ex)
            {
                // Cast and lookup failures are caught here, so an exception does not escape back
                // into the CLI's event callback.
                _logger.LogError(ex, "中台回傳訊息處理失敗 {Message}", message);
            }
        }

        /// <summary>
        /// 處理中台訂閱的主動通知
        /// </summary>
        protected virtual void OnMessage(object cli, object subr, int why) { }
    }
}
