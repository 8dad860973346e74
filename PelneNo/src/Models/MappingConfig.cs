/*
 * Mapster mapping registrations: five entity-to-Get DTO pairs for reads, plus two Create
 * DTO-to-entity pairs for writes. Each uses NewConfig without further setup, so Mapster's default
 * member-name matching decides which properties are copied.
 */
using PelneNo.Models.DTO;
using PelneNo.Models.PO;
using Mapster;

namespace PelneNo.Models
{
    public class MappingConfig : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            config.NewConfig<CreateInstrumentDto, Instrument>();
            config.NewConfig<Instrument, GetInstrumentDto>();
            config.NewConfig<TradingCondition, GetTradingConditionDto>();
            config.NewConfig<OrderLog, GetOrderLogDto>();
            config.NewConfig<TradingSignal, GetTradingSignalDto>();
            config.NewConfig<Client, GetClientDto>();
            config.NewConfig<StrategySubscription, GetStrategySubscriptionDto>();
            config.NewConfig<CreateTradingSignalDto, TradingSignal>();
        }
    }
}
