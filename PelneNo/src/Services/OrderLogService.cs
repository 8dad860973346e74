/*
 * Lists order logs for a set of brokerage accounts inside a datetime window, sorted by record time
 * and capped at 100 rows. Each log is mapped to a DTO and given a strategy name and display name
 * from StrategyCenterService. The cached single-strategy lookup is used for this.
 */
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using PelneNo.Models.Query;
using PelneNo.UoW;
using MapsterMapper;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Services;

public sealed class OrderLogService
{
    private readonly UnitOfWork _unitOfWork;
    private readonly IMapper _mapper;
    private readonly StrategyCenterService _strategyCenterService;

    public OrderLogService(UnitOfWork _unitOfWork, IMapper _mapper, StrategyCenterService _strategyCenterService)
    {
        this._unitOfWork = _unitOfWork;
        this._mapper = _mapper;
        this._strategyCenterService = _strategyCenterService;
    }

    public async Task<List<GetOrderLogDto>> ListOrderLogsAsync(ListOrderLogsQuery query)
    {
        // Both bounds are inclusive, and only logs whose account is in query.BrokerageAccounts
        // pass.
        var orderLogsQuery = _unitOfWork.OrderLogRepository.Reads()
            .Where(o => query.BrokerageAccounts.Contains(o.BrokerageAccount))
            .Where(o => o.RecordDatetime >= query.DatetimeGte && o.RecordDatetime <= query.DatetimeLte);

        // Any SortOrder other than "desc", in any letter case, gives ascending order.
        if (query.SortOrder.Equals("desc", StringComparison.OrdinalIgnoreCase))
            orderLogsQuery = orderLogsQuery.OrderByDescending(o => o.RecordDatetime);
        else
            orderLogsQuery = orderLogsQuery.OrderBy(o => o.RecordDatetime);

        // The cap is applied after ordering, so "desc" returns the 100 newest logs in the window
        // and any other value returns the 100 oldest.
        var orderLogs = await orderLogsQuery.Take(100).ToListAsync();

        var responses = new List<GetOrderLogDto>();
        foreach (var orderLog in orderLogs)
        {
            var response = _mapper.Map<GetOrderLogDto>(orderLog);
            // Lookups run one after another. Repeated strategy ids hit the memory cache after the
            // first fetch, and a null result leaves the names as mapped.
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
}
