/*
 * Serves instrument records under api/instruments. Create, patch and delete are guarded by the
 * RequireAdminRole policy, while listing and contract-info reads carry no Authorize attribute.
 * Create, patch and delete await InstrumentService and map its Result through Match to Ok or
 * HandleFailure, while listing returns the service's list directly. Contract info comes from a
 * separate ContractInfoService, keyed by the same symbolRoot route value.
 */
using FuturesAI.SharedKernel.Monads;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace PelneNo.Controllers;

[Route("api/instruments")]
[ApiController]
public class InstrumentController : Endpoint
{
    private readonly InstrumentService _instrumentService;    
    private readonly ContractInfoService _contractInfoService;
    public InstrumentController(InstrumentService _instrumentService, ContractInfoService _contractInfoService)
    {
        this._instrumentService = _instrumentService;
        this._contractInfoService = _contractInfoService;
    }

    [Authorize(Policy = "RequireAdminRole")]
    [HttpPost]
    public async Task<ActionResult<GetInstrumentDto>> CreateInstrumentAsync([FromBody] CreateInstrumentDto createInstrumentDto)
    {
        var result = await _instrumentService.CreateAsync(createInstrumentDto);
        return result.Match(Ok, HandleFailure);
    }

    [Authorize(Policy = "RequireAdminRole")]
    [HttpPatch("{symbolRoot}")]
    public async Task<ActionResult<GetInstrumentDto>> UpdateInstrumentAsync(string symbolRoot,[FromBody] UpdateInstrumentDto updateInstrumentDto)
    {
        // symbolRoot from the route identifies which instrument the service updates with the body.
        var result = await _instrumentService.UpdateAsync(symbolRoot ,updateInstrumentDto);
        return result.Match(Ok, HandleFailure);
    }

    [HttpGet]
    public async Task<ActionResult<List<GetInstrumentDto>>> ListInstrumentsAsync()
    {
        var dtos = await _instrumentService.ListAsync();
        // ListAsync returns no Result, so there is no failure branch and the list is wrapped in
        // Ok.
        return Ok(dtos);
    }
    
    [Authorize(Policy = "RequireAdminRole")]
    [HttpDelete("{symbolRoot}")]
    public async Task<ActionResult<GetInstrumentDto>> DeleteAsync(string symbolRoot)
    {
        var result = await _instrumentService.DeleteAsync(symbolRoot);
        return result.Match(Ok, HandleFailure);
    }

    [HttpGet("{symbolRoot}/info")]
    public ActionResult<Models.POJO.ContractInfo> GetContractInfoBySymbolRoot(string symbolRoot)
    {
        Models.POJO.ContractInfo? contractInfo = _contractInfoService.GetContractInfoBySymbolRoot(symbolRoot);
        // A null lookup becomes a NotFoundContractInfo domain error for the requested symbolRoot,
        // handled like any other failure.
        if (contractInfo == null)
            return HandleFailure(DomainErrors.NotFoundContractInfo(symbolRoot));
        return Ok(contractInfo);
    }
    
}
