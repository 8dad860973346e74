/*
 * Reads, updates and creates client records by ID number through the unit of work, and builds
 * per-client strategy views. Each write saves through the unit of work and returns a mapped DTO,
 * or null when the client is missing or the save is not reported as successful. Both listing
 * methods start from the client's subscriptions, collect the distinct strategy ids and ask the
 * strategy center service for those strategies. The condition-setting list then joins each
 * returned strategy with the client's latest trading condition, its subscription and the cached
 * contract infos.
 */
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.UoW;
using MapsterMapper;

namespace PelneNo.Services
{
    /// <summary>
    /// 負責用戶資料、策略訂閱列表
    /// </summary>
    public sealed class ClientService
    {
        private readonly StrategyCenterService _strategyCenterService;
        private readonly UnitOfWork _unitOfWork;
        private readonly ContractInfoService _contractInfoService;
        private readonly IMapper _mapper;

        public ClientService(
            StrategyCenterService _strategyCenterService,
            UnitOfWork _unitOfWork,
            ContractInfoService _contractInfoService,
            IMapper _mapper)
        {
            this._strategyCenterService = _strategyCenterService;
            this._unitOfWork = _unitOfWork;
            this._contractInfoService = _contractInfoService;
            this._mapper = _mapper;
        }

        /// <summary>
        /// 修改用戶資料
        /// </summary>
        public async Task<GetClientDto?> UpdateAsync(string idNumber, UpdateClientDto updateClientDto)
        {
            Client? client = await _unitOfWork.ClientRepository.Read(c => c.IDNumber == idNumber);
            // Null covers both an unknown ID number and a failed save, so callers cannot tell the
            // two cases apart from the result alone.
            if(client == null)
            {
                return null;
            }

            // Trim keeps a null token null, while a token made only of spaces is stored as an
            // empty string rather than null.
            client.LineNotifyToken = updateClientDto.LineNotifyToken?.Trim();
            _unitOfWork.ClientRepository.Update(client);
            var writeDatabaseSuccess = await _unitOfWork.SaveChangesAsync();
            // The DTO is mapped from the same entity after the save, so it carries the trimmed
            // token.
            if(writeDatabaseSuccess == true)
            {
                return _mapper.Map<GetClientDto>(client);
            }

            return null;
        }

        public async Task<GetClientDto?> GetOrCreateClientAsync(string idNumber)
        {
            Client? client = await _unitOfWork.ClientRepository.Read(c => c.IDNumber == idNumber);
            if(client != null)
            {
                return _mapper.Map<GetClientDto>(client);
            }

            // A new client starts with no notify token; the ID number is the only value set here.
            client = new Client
            {
                IDNumber = idNumber,
                LineNotifyToken = null
            };

            _unitOfWork.ClientRepository.Add(client);
            var writeDatabaseSuccess = await _unitOfWork.SaveChangesAsync();
            if(writeDatabaseSuccess == true)
            {
                return _mapper.Map<GetClientDto>(client);
            }

            return null;
        }

        /// <summary>
        /// 查詢用戶策略訂閱列表
        /// </summary>
        public async Task<List<GetStrategyWithPositionChangeDto>> ListStrategiesAsync(string idNumber)
        {
            var subscriptions = await _unitOfWork.StrategySubscriptionRepository.GetSubscriptionsAsync(idNumber);
            // Distinct collapses several subscriptions to one strategy into a single id, e.g.
            // subscriptions for strategies 7, 7 and 9 produce the request [7, 9].
            var strategyIds = subscriptions.Select(s => s.StrategyId).Distinct().ToList();
            var strategies = await _strategyCenterService.GetStrategiesWithPositionAsync(strategyIds);
            // A null reply from the strategy center becomes an empty list, so callers never
            // receive null.
            return strategies ?? new List<GetStrategyWithPositionChangeDto>();
        }

        /// <summary>
        /// 查詢用戶條件設定列表
        /// </summary>
        public async Task<List<GetConditionSettingDto>> ListConditionSettingsAsync(string idNumber)
        {
            // 查詢策略訂閱列表，無策略訂閱就是沒有條件設定列表
            var subscriptions = await _unitOfWork.StrategySubscriptionRepository.GetSubscriptionsAsync(idNumber);
            // 目前策略id列表，用來查詢策略中心
            var strategyIds = subscriptions.Select(s => s.StrategyId).Distinct().ToList();
            var strategies = await _strategyCenterService.GetStrategiesWithPositionAsync(strategyIds);
            // On a null reply the method returns before the trading-condition query runs.
            if (strategies == null)
            {
                return new List<GetConditionSettingDto>();
            }

            // 查詢所有策略所有日期的最後條件設定，同一策略可能有多個日期的條件設定，只取最新日期的條件設定
            var tradingConditions = await _unitOfWork.TradingConditionRepository.ListLastTradingConditionsByIdNumberAsync(idNumber);
            // 條件設定列表，和策略一對一對應
            var getConditionSettingDtos = new List<GetConditionSettingDto>();
            // One DTO is produced per strategy the center returned, not per subscription, so a
            // subscribed strategy missing from the reply gets no entry.
            foreach (var strategy in strategies)
            {
                // With several matching conditions only the first in the returned order is used,
                // and no match leaves TradingCondition null.
                var tradingCondition = tradingConditions.FirstOrDefault(c => c.StrategyId == strategy.Strategy.Id);
                // 比較靠近現在時間的訂閱
                var subscription = subscriptions.FirstOrDefault(s => s.StrategyId == strategy.Strategy.Id);
                // TradableSymbolRoots come from the contract info caches, so roots not yet loaded
                // by a refresh are left out of the list.
                var getConditionSettingDto = new GetConditionSettingDto
                {
                    Strategy = strategy.Strategy,
                    PositionChange = strategy.PositionChange,
                    Subscription = subscription == null ?
                                null :
                                _mapper.Map<GetStrategySubscriptionDto>(subscription),
                    TradingCondition = tradingCondition == null ?
                                null :
                                _mapper.Map<GetTradingConditionDto>(tradingCondition),
                    TradableSymbolRoots = _contractInfoService.GetContractInfosBySymbolRoots(strategy.Strategy.TradingSymbolRoots)
                };

                getConditionSettingDtos.Add(getConditionSettingDto);
            }

            return getConditionSettingDtos;
        }
    }
}
