/*
 * Manages instrument records keyed by symbol root, with create, update, list and delete all going
 * through the unit of work's instrument repository. Create refuses a symbol root that already
 * exists, while update and delete refuse one that is missing. Each write returns a Result holding
 * either the saved DTO or a domain error, and the boolean from SaveChangesAsync picks between
 * them. Every returned DTO is mapped from the entity and then given a display name from
 * ContractInfoService.
 */
using FuturesAI.SharedKernel.Monads;
using PelneNo.Helpers;
using PelneNo.Models.DTO;
using PelneNo.UoW;
using MapsterMapper;
using Microsoft.EntityFrameworkCore;

namespace PelneNo.Services;

public sealed class InstrumentService
{
    private readonly UnitOfWork _unitOfWork;
    private readonly ContractInfoService _contractInfoService;
    private readonly IMapper _mapper;

    public InstrumentService(UnitOfWork _unitOfWork, ContractInfoService _contractInfoService, IMapper _mapper)
    {
        this._unitOfWork = _unitOfWork;
        this._contractInfoService = _contractInfoService;
        this._mapper = _mapper;
    }

    public async Task<Result<GetInstrumentDto>> CreateAsync(CreateInstrumentDto createInstrumentDto)
    {
        // The duplicate check runs before mapping, so a second create for the same symbol root
        // returns InstrumentAlreadyExists without adding anything.
        var instrument = await _unitOfWork.InstrumentRepository.Read(i =>
            i.SymbolRoot == createInstrumentDto.SymbolRoot);

        if (instrument is not null) return DomainErrors.InstrumentAlreadyExists().ToResult<GetInstrumentDto>();

        instrument = _mapper.Map<Models.PO.Instrument>(createInstrumentDto);

        _unitOfWork.InstrumentRepository.Add(instrument);
        var saveResult = await _unitOfWork.SaveChangesAsync();
        if (saveResult)
        {
            var response = _mapper.Map<GetInstrumentDto>(instrument);
            // The display name comes from the mapped entity's SymbolRoot, after the save has
            // succeeded.
            response.DisplayName = _contractInfoService.GetSymbolRootDisplayName(instrument.SymbolRoot);
            return response.ToResult();
        }
        return DomainErrors.InsertFailed().ToResult<GetInstrumentDto>();
    }

    public async Task<Result<GetInstrumentDto>> UpdateAsync(string symbolRoot,
        UpdateInstrumentDto updateInstrumentDto)
    {
        var instrument = await _unitOfWork.InstrumentRepository.Read(i =>
            i.SymbolRoot == symbolRoot);

        if (instrument is null) return DomainErrors.NotFoundInstrument().ToResult<GetInstrumentDto>();
        // Only TradableSymbolRoots can change here, and a null in the DTO keeps the stored value.
        // For example, stored ["TX"] with a null in the request stays ["TX"] and is still saved.
        instrument.TradableSymbolRoots = updateInstrumentDto.TradableSymbolRoots ?? instrument.TradableSymbolRoots;

        _unitOfWork.InstrumentRepository.Update(instrument);
        var saveResult = await _unitOfWork.SaveChangesAsync();
        if (saveResult)
        {
            var response = _mapper.Map<GetInstrumentDto>(instrument);
            // The route symbolRoot matches the entity's, since the instrument was found by it.
            response.DisplayName = _contractInfoService.GetSymbolRootDisplayName(symbolRoot);
            return response.ToResult();
        }

        return DomainErrors.UpdateFailed().ToResult<GetInstrumentDto>();
    }

    public async Task<List<GetInstrumentDto>> ListAsync()
    {
        // There is no filter or ordering, so an empty table gives an empty list.
        var instruments = await _unitOfWork.InstrumentRepository.Reads()
            .ToListAsync();

        var responses = _mapper.Map<List<GetInstrumentDto>>(instruments);
        // Display names are filled in place on the mapped DTOs, one lookup per instrument.
        responses.ForEach(i => { i.DisplayName = _contractInfoService.GetSymbolRootDisplayName(i.SymbolRoot); });
        return responses;
    }

    public async Task<Result<GetInstrumentDto>> DeleteAsync(string symbolRoot)
    {
        var instrument = await _unitOfWork.InstrumentRepository.Read(i => i.SymbolRoot == symbolRoot);

        if (instrument is null) return DomainErrors.NotFoundInstrument().ToResult<GetInstrumentDto>();

        _unitOfWork.InstrumentRepository.Delete(instrument);
        var saveResult = await _unitOfWork.SaveChangesAsync();
        if (saveResult)
        {
            // The response is mapped from the entity still in memory, so the caller gets back the
            // record that was removed.
            var response = _mapper.Map<GetInstrumentDto>(instrument);
            response.DisplayName = _contractInfoService.GetSymbolRootDisplayName(symbolRoot);
            return response.ToResult();
        }

        return DomainErrors.DeleteFailed().ToResult<GetInstrumentDto>();
    }
}
