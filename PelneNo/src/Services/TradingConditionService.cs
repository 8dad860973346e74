/*
 * Creates, deactivates and lists trading conditions, each tying an ID number to a strategy, a
 * brokerage account, a symbol root, a contract month and an order multiplier. Create first runs
 * ValidateTradingCondition, which checks the subscription, a live strategy fetch, the symbol root
 * and contract month, the signature and the client. It then inserts the row inside a transaction
 * and commits only if exactly one valid condition exists for that strategy and ID number.
 * Deactivation clears Valid and stamps a time, and listing adds cached strategy names.
 */
using System.Data;
using FuturesAI.SharedKernel;
using FuturesAI.SharedKernel.Monads;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.Models.Query;
using PelneNo.UoW;
using MapsterMapper;

namespace PelneNo.Services;

public sealed class TradingConditionService
{
    private readonly UnitOfWork _unitOfWork;
    private readonly ClientService _clientService;
    private readonly StrategyCenterService _strategyCenterService;
    private readonly ContractInfoService _contractInfoService;
    private readonly VAService _vaService;
    private readonly IMapper _mapper;

    public TradingConditionService(UnitOfWork _unitOfWork, ClientService _clientService,
        StrategyCenterService _strategyCenterService, ContractInfoService _contractInfoService,
        VAService _vaService, IMapper _mapper)
    {
        this._unitOfWork = _unitOfWork;
        this._clientService = _clientService;
        this._strategyCenterService = _strategyCenterService;
        this._contractInfoService = _contractInfoService;
        this._vaService = _vaService;
        this._mapper = _mapper;
    }

    public async Task<Result<GetTradingConditionDto>> CreateAsync(CreateTradingConditionDto tradingConditionDto)
    {
        //驗證下單條件
        var error = await ValidateTradingCondition(tradingConditionDto);
        // Validation runs before the transaction opens, so a rejected request never starts one.
        if (error.HasValue) return error.Value.ToResult<GetTradingConditionDto>();

        // The isolation level governs whether the count after the insert can see rows that other
        // transactions have inserted but not yet committed.
        await _unitOfWork.BeginTransactionAsync(IsolationLevel.ReadUncommitted);

        var tradingCondition =
            await _unitOfWork.TradingConditionRepository.Read(t =>
                t.StrategyId == tradingConditionDto.StrategyId && t.IDNumber == tradingConditionDto.IDNumber
                                                               && t.Valid == true);

        // The transaction is already open, so it is rolled back before returning the duplicate
        // error.
        if (tradingCondition is not null)
        {
            await _unitOfWork.RollBackTransactionAsync();
            return DomainErrors.TradingConditionAlreadyExists().ToResult<GetTradingConditionDto>();
        }

        // The account is split on "-", so "1234-567890" gives BranchCode "1234" and AccountNumber
        // "567890". Segments past the second are dropped, and a value with no "-" throws
        // IndexOutOfRangeException at index 1.
        var accountNumberTuple = tradingConditionDto.BrokerageAccount.Split("-");
        tradingCondition = new TradingCondition
        {
            StrategyId = tradingConditionDto.StrategyId,
            IDNumber = tradingConditionDto.IDNumber,
            BranchCode = accountNumberTuple[0],
            AccountNumber = accountNumberTuple[1],
            IpAddress = tradingConditionDto.IpAddress,
            ActivateDatetime = DateTimeWrapper.Now,
            Valid = true,
            SymbolRoot = tradingConditionDto.SymbolRoot,
            ContractMonth = tradingConditionDto.ContractMonth,
            OrderMultiplier = tradingConditionDto.OrderMultiplier
        };

        _unitOfWork.TradingConditionRepository.Add(tradingCondition);
        // The save result is ignored, because the count below decides the outcome.
        await _unitOfWork.SaveChangesAsync();

        // The count includes the row just added.
        var validCount = await _unitOfWork.TradingConditionRepository.CountAsync(
            t => t.StrategyId == tradingConditionDto.StrategyId &&
                 t.IDNumber == tradingConditionDto.IDNumber &&
                 t.Valid == true);

        switch (validCount)
        {
            // Exactly one valid row means this insert is the only one. Two or more means another
            // valid condition for the same pair appeared after the existence check. Any count
            // other than one rolls the insert back.
            case 1:
                await _unitOfWork.CommitTransactionAsync();
                return _mapper.Map<GetTradingConditionDto>(tradingCondition).ToResult();
            default:
                await _unitOfWork.RollBackTransactionAsync();
                return DomainErrors.InsertFailed().ToResult<GetTradingConditionDto>();
        }
    }

    public async Task<Result<GetTradingConditionDto>> DeactivateAsync(int conditionId, string idNumber)
    {
        var tradingCondition = await _unitOfWork.TradingConditionRepository.Read(c => c.Id == conditionId);
        // A condition owned by a different ID number is reported as not found, the same as a
        // missing id.
        if (tradingCondition is null || tradingCondition.IDNumber != idNumber)
            return DomainErrors.NotFoundTradingCondition().ToResult<GetTradingConditionDto>();

        // A second deactivation returns an error instead of overwriting DeactivateDatetime.
        if (tradingCondition.Valid == false) return DomainErrors.TradingConditionAlreadyDeactivated().ToResult<GetTradingConditionDto>();
        tradingCondition.Valid = false;
        tradingCondition.DeactivateDatetime = DateTimeWrapper.Now;
        _unitOfWork.TradingConditionRepository.Update(tradingCondition);

        var saveResult = await _unitOfWork.SaveChangesAsync();
        if (saveResult) return _mapper.Map<GetTradingConditionDto>(tradingCondition).ToResult();
        return DomainErrors.UpdateFailed().ToResult<GetTradingConditionDto>();
    }

    public async Task<List<GetTradingConditionDto>> ListTradingConditionsByIdNumber(
        ListTradingConditionsQuery query)
    {
        var tradingConditions = await _unitOfWork.TradingConditionRepository.ListTradingConditionsByClientAsync(query);

        var responses = new List<GetTradingConditionDto>();
        foreach (var tradingCondition in tradingConditions)
        {
            var response = _mapper.Map<GetTradingConditionDto>(tradingCondition);
            // The cached lookup is used here, unlike validation, which forces a live fetch.
            var strategy = await _strategyCenterService.GetStrategyWithPositionAsync(response.StrategyId);
            if (strategy is not null)
            {
                response.StrategyName = strategy.Strategy.Name;
                response.StrategyDisplayName = strategy.Strategy.DisplayName;
            }

            responses.Add(response);
        }

        return responses;
    }

    private async Task<Error?> ValidateTradingCondition(CreateTradingConditionDto tradingConditionDto)
    {
        //身分證號不可為空
        if (string.IsNullOrWhiteSpace(tradingConditionDto.IDNumber))
            return DomainErrors.InvalidIdNumber();

        //策略是否有訂閱
        var subscriptionStatus =
            await _unitOfWork.StrategySubscriptionRepository.CheckSubscriptionIsValid(tradingConditionDto.IDNumber,
                tradingConditionDto.StrategyId);
        // Checks run in order, and the first failure is returned.
        if (subscriptionStatus == false) return DomainErrors.NotFoundSubscription();

        //策略有目前部位資訊
        var strategy =
            await _strategyCenterService.GetStrategyWithPositionAsync(tradingConditionDto.StrategyId, false);
        if (strategy is null) return DomainErrors.NotFoundStrategy(tradingConditionDto.StrategyId);

        //交易商品以及交易合約月份驗證
        var symbolRoot = tradingConditionDto.SymbolRoot;
        var contractMonth = tradingConditionDto.ContractMonth;

        // The symbol root must be one the strategy trades, and the contract month must be listed
        // for that symbol root below.
        if (!strategy.Strategy.TradingSymbolRoots.Contains(symbolRoot))
            return DomainErrors.InvalidSymbolRootAndContractMonth(symbolRoot, contractMonth);

        var contractInfo = _contractInfoService.GetContractInfoBySymbolRoot(symbolRoot);

        if (contractInfo is null || !contractInfo.ContractMonths.Contains(contractMonth))
            return DomainErrors.InvalidSymbolRootAndContractMonth(symbolRoot, contractMonth);

        
        //驗證行方簽名檔
        var originalText =
            $"{tradingConditionDto.StrategyId},{tradingConditionDto.SymbolRoot},{tradingConditionDto.ContractMonth},{tradingConditionDto.OrderMultiplier},{tradingConditionDto.BrokerageAccount},{tradingConditionDto.IpAddress}";

        // IsTaiwanSymbolRoot picks "F", and every other symbol root gets "H".
        var companyCategory = _contractInfoService.IsTaiwanSymbolRoot(tradingConditionDto.SymbolRoot) ? "F" : "H";
        var (signatureIsValid, message) = _vaService.VerifySignature(
            tradingConditionDto.Signature,
            originalText,
            tradingConditionDto.IDNumber,
            tradingConditionDto.CertSeq,
            companyCategory);
        if (!signatureIsValid) return DomainErrors.VerifySignatureFailed(message);

        // The client is fetched or created only after every other check has passed. The returned
        // client is used only for the null check.
        var client = await _clientService.GetOrCreateClientAsync(tradingConditionDto.IDNumber);
        if (client is null) return DomainErrors.NotFoundClient();

        // Null means every check passed.
        return null;
    }
}
