/*
 * The awaits run in sequence: if the Taiwan root refresh throws, the contract refresh does not run
 * this time.
 */
using Coravel.Invocable;
using PelneNo.Services;

namespace PelneNo.Jobs;

/// <summary>
/// 刷新國內合約清單：先商品根，再依商品根建立合約資訊
/// </summary>
public sealed class RefreshTaiwanContractInfosJob(ContractInfoService _contractInfoService) : IInvocable
{
    public async Task Invoke()
    {
        await _contractInfoService.RefreshTaiwanSymbolRootInfos();
        await _contractInfoService.RefreshTaiwanContractInfos();
    }
}
