using Coravel.Invocable;
using PelneNo.Helpers;
using PelneNo.Models.PO;
using PelneNo.Services.Notify;
using PelneNo.UoW;
using Mapster;

namespace PelneNo.Jobs
{
    /// <summary>
    /// 檢查策略訂閱有效性的背景作業，確保當前啟用條件單是否仍擁有有效訂閱
    /// 此作業會檢查策略訂閱有效性，如果條件單不再擁有有效訂閱，則將其進行停用
    /// </summary>
    public sealed class CheckSubscriptionValidityJob : IInvocable
    {

        /// <summary>
        /// 記錄器，用於記錄作業執行狀態與錯誤資訊
        /// </summary>
        private ILogger<CheckSubscriptionValidityJob> _logger;
 
        /// <summary>
        /// 工作單元，用於存取資料庫與仓储方法
        /// </summary>
        private UnitOfWork _unitOfWork;
        
        /// <summary>
        /// 通知服務，確保核心邏輯專注於交易決策而非通知細節，減少耦合
        /// 用於發送策略訂閱過期通知
        /// </summary>
        private INotifyService _notifyService;

        /// <summary>
        /// 建構子注入必要的服務與存取物件
        /// 方法說明：
        /// 1. 透過依賴注入取得 ILogger 記錄器
        /// 2. 透過依賴注入取得 UnitOfWork 存取資料庫與仓储方法
        /// </summary>
        /// <param name="_logger">記錄器</param>
        /// <param name="_unitOfWork">UnitOfWork</param>
        /// <param name="_notifyService">通知服務</param>
        public CheckSubscriptionValidityJob(ILogger<CheckSubscriptionValidityJob> _logger, UnitOfWork _unitOfWork, 
            INotifyService _notifyService)
        {
            this._logger = _logger;
            this._unitOfWork = _unitOfWork;
            this._notifyService = _notifyService;
        }

        /// <summary>
        /// 執行檢查策略訂閱有效性的作業
        /// 方法說明：
        /// 1. 記錄作業開始
        /// 2. 透過 UnitOfWork 的 StrategySubscriptionRepository 取得所有有效的訂閱
        /// 3. 查找所有啟用且正常的交易條件
        /// 4. 逐一檢查每個交易條件是否擁有有效訂閱
        /// 5. 如果沒有有效訂閱，則將其進行停用標記（設定 DeactivateDatetime 為當前時間，並將 Valid 設為 False）
        /// 6. 透過 NotifyService 發送條件單失效通知
        /// 7. 儲存變更到資料庫
        /// </summary>
        public async Task Invoke()
        {
            this._logger.LogInformation($"開始執行檢查當前啟用條件單是否仍擁有有效訂閱");

            var validSubscriptions = await this._unitOfWork.StrategySubscriptionRepository.GetSubscriptionsAsync();

            var tradingConditions = await this._unitOfWork.TradingConditionRepository.ListTradingConditionsWithClientAsync(true);

            foreach (var tradingCondition in tradingConditions)
            {
                if (!validSubscriptions.Any(s => s.IDNumber == tradingCondition.IDNumber && s.StrategyId == tradingCondition.StrategyId))
                {
                    tradingCondition.DeactivateDatetime = DateTimeWrapper.Now;
                    tradingCondition.Valid = false;

                    await _notifyService.SendSubscriptionExpiredNotificationAsync(tradingCondition, tradingCondition.Client);
                }
            }

            await this._unitOfWork.SaveChangesAsync();
        }
    }
}
