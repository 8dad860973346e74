/*
 * Reads every instrument without tracking, since nothing is saved, and asks the contract service
 * for its hot month. Each non-empty result is posted one at a time.
 */
using Coravel.Invocable;
using Microsoft.EntityFrameworkCore;
using PelneNo.Services;
using PelneNo.UoW;

namespace PelneNo.Jobs;

/// <summary>
/// 將每個交易商品目前的熱門合約月份送至策略中心；尚無合約資訊的商品略過
/// </summary>
public sealed class UpdateInstrumentHotContractJob(
    UnitOfWork _unitOfWork,
    ContractInfoService _contractInfoService,
    StrategyCenterService _strategyCenterService) : IInvocable
{
    public async Task Invoke()
    {
        var instruments = await _unitOfWork.InstrumentRepository.Reads().AsNoTracking().ToListAsync();
        foreach (var instrument in instruments)
        {
            var hotContract = _contractInfoService.GetHotContract(instrument.SymbolRoot);
            // Null or empty means there is no contract info for that root yet, so it is skipped.
            if (!string.IsNullOrEmpty(hotContract))
            {
                await _strategyCenterService.UpdateInstrumentHotContractMonthAsync(instrument.SymbolRoot, hotContract);
            }
        }
    }
}
