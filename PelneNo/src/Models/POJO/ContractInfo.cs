/*
 * Record grouping a SymbolRoot's exchange, display name, HotContract and month and last-trade-date
 * lists; the lists stay mutable.
 */
using System.Collections.Generic;

namespace PelneNo.Models.POJO;

public sealed record ContractInfo(
    string SymbolRoot,
    string Exchange,
    string DisplayName,
    string HotContract,
    List<string> ContractMonths,
    List<string> LastTradeDates
);
