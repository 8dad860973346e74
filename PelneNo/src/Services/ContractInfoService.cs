/*
 * Keeps in-memory caches of Taiwan and overseas contract infos, filled from XML files fetched over
 * HTTP and read by symbol root. The four refresh methods each download one XML through GetXmlAsync
 * and deserialize it; on any exception they log, wait one second and call themselves with one
 * retry fewer. For each market the symbol-root refresh must run before the contract refresh,
 * because contract entries are built only for roots already in the symbol-root dictionary. Lookups
 * read only the contract dictionaries, Taiwan before overseas, so a root stays invisible until its
 * contract refresh succeeds.
 */
using System.Collections.Concurrent;
using System.Xml.Serialization;
using PelneNo.Models.POJO;
using PelneNo.Models.Xml.Response;

namespace PelneNo.Services
{
    public sealed class ContractInfoService
    {
        /// <summary>
        /// Used as the single entry of both month lists in every ContractInfo built here, for
        /// Taiwan and overseas roots alike.
        /// </summary>
        public static readonly string CONTINUOUS_CONTRACT_MONTH = "000000";

        private readonly IConfiguration _configuration;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger<ContractInfoService> _logger;

        /// <summary>
        /// Both symbol-root dictionaries are swapped for a new instance on each successful refresh
        /// instead of being edited, so readers see either the old or the new set.
        /// </summary>
        private ConcurrentDictionary<string, TaiwanSymbolRootInfo> _taiwanSymbolRootInfos;
        private ConcurrentDictionary<string, OverseaSymbolRootInfo> _overseaSymbolRootInfos;
        /// <summary>
        /// The contract dictionaries are only added to or overwritten per key and nothing here
        /// removes an entry, so a root missing from a later XML keeps its earlier contract info.
        /// </summary>
        private readonly ConcurrentDictionary<string, ContractInfo> _taiwanContractInfos;
        private readonly ConcurrentDictionary<string, ContractInfo> _overseaContractInfos;

        public ContractInfoService(
            IConfiguration _configuration,
            IHttpClientFactory _httpClientFactory,
            ILogger<ContractInfoService> _logger)
        {
            this._configuration = _configuration;
            this._httpClientFactory = _httpClientFactory;
            this._logger = _logger;
            _taiwanSymbolRootInfos = new ConcurrentDictionary<string, TaiwanSymbolRootInfo>();
            _overseaSymbolRootInfos = new ConcurrentDictionary<string, OverseaSymbolRootInfo>();
            _taiwanContractInfos = new ConcurrentDictionary<string, ContractInfo>();
            _overseaContractInfos = new ConcurrentDictionary<string, ContractInfo>();
        }

        /// <summary>
        /// Returns null when the root has no cached contract info; a Taiwan root whose XML had no
        /// symbol flagged NearBy returns an empty string instead.
        /// </summary>
        public string? GetHotContract(string symbolRoot)
        {
            var contractInfo = GetContractInfoBySymbolRoot(symbolRoot);
            return contractInfo?.HotContract;
        }

        /// <summary>
        /// 取得顯示在介面的名稱，如果沒有則返回商品根
        /// </summary>
        public string GetSymbolRootDisplayName(string symbolRoot)
        {
            var contractInfo = GetContractInfoBySymbolRoot(symbolRoot);
            // An uncached root is returned unchanged as its own display name.
            return contractInfo?.DisplayName ?? symbolRoot;
        }

        public List<ContractInfo> GetContractInfosBySymbolRoots(List<string> symbolRoots)
        {
            // Unknown roots are dropped and the rest keep input order, so the result can be
            // shorter than the input; the trailing ! only tells the compiler the nulls are
            // filtered out.
            return symbolRoots
                .Select(GetContractInfoBySymbolRoot)
                .Where(c => c != null)
                .ToList()!;
        }

        /// <summary>
        /// 根據商品代號取得合約資訊
        /// </summary>
        public ContractInfo? GetContractInfoBySymbolRoot(string symbolRoot)
        {
            // Taiwan is checked first, so a root cached in both markets resolves to its Taiwan
            // entry.
            if(_taiwanContractInfos.TryGetValue(symbolRoot, out var taiwanContractInfo))
            {
                return taiwanContractInfo;
            }

            if(_overseaContractInfos.TryGetValue(symbolRoot, out var overseaContractInfo))
            {
                return overseaContractInfo;
            }

            return null;
        }

        /// <summary>
        /// 判斷是否為台灣商品
        /// </summary>
        public bool IsTaiwanSymbolRoot(string symbolRoot)
        {
            // Answers from the contract cache, not the symbol-root cache, so a Taiwan root reads
            // as false until RefreshTaiwanContractInfos has built its entry.
            if(_taiwanContractInfos.ContainsKey(symbolRoot))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新台灣商品根合約資訊
        /// </summary>
        public async Task RefreshTaiwanSymbolRootInfos(int retry = 3)
        {
            // With the default of 3 the method tries at most three times (retry 3, 2, 1); reaching
            // 0 returns without throwing and leaves the previous dictionary in place.
            if(retry == 0)
            {
                return;
            }

            try
            {
                string? taiwanSymbolRootXmlString = await GetXmlAsync("ProductBaseSv1801T1.xml");
                if(taiwanSymbolRootXmlString == null)
                {
                    // Throwing sends a failed download down the same log-and-retry path as a parse
                    // error.
                    throw new InvalidDataException("無法取得ProductBaseSv1801T1.xml");
                }

                var serializer = new XmlSerializer(typeof(TaiwanSymbolRootXml));
                using(var reader = new StringReader(taiwanSymbolRootXmlString))
                {
                    var taiwanSymbolRootXml = serializer.Deserialize(reader) as TaiwanSymbolRootXml;
                    if(taiwanSymbolRootXml == null)
                    {
                        throw new InvalidDataException($"ProductBaseSv1801T1.xml內容異常，內容:{taiwanSymbolRootXmlString}");
                    }

                    // Only entries with ContractType "0" are kept, and ToDictionary throws on a
                    // duplicate SymbolRoot among them, which fails the attempt and leaves the old
                    // dictionary untouched.
                    _taiwanSymbolRootInfos = new ConcurrentDictionary<string, TaiwanSymbolRootInfo>(taiwanSymbolRootXml.SymbolRootInfos
                        .Where(s => s.ContractType == "0")
                        .ToDictionary(s => s.SymbolRoot));
                }
            }
            catch(Exception ex)
            {
                _logger.LogWarning(ex, "更新台灣商品根遇到錯誤，重試剩餘次數: {Retry}", retry);
                retry--;
                // Pauses one second before the recursive retry; the decremented count is passed
                // down, so the chain of awaited calls ends at 0.
                Thread.Sleep(1000);
                await RefreshTaiwanSymbolRootInfos(retry);
            }
        }

        /// <summary>
        /// 更新台灣商品根合約資訊
        /// </summary>
        public async Task RefreshTaiwanContractInfos(int retry = 3)
        {
            if(retry == 0)
            {
                return;
            }

            try
            {
                string? taiwanSymbolsXmlString = await GetXmlAsync("ProductBaseSv1802T1.xml");
                if(taiwanSymbolsXmlString == null)
                {
                    throw new InvalidDataException("無法取得ProductBaseSv1802T1.xml");
                }

                var serializer = new XmlSerializer(typeof(TaiwanSymbolsXml));
                using(var reader = new StringReader(taiwanSymbolsXmlString))
                {
                    var taiwanSymbolsXml = serializer.Deserialize(reader) as TaiwanSymbolsXml;
                    if(taiwanSymbolsXml == null)
                    {
                        throw new InvalidDataException($"ProductBaseSv1802T1.xml內容異常，內容:{taiwanSymbolsXmlString}");
                    }

                    // Only symbols exactly five characters long are grouped by root; other symbols
                    // contribute nothing to any contract info.
                    IEnumerable<IGrouping<string, TaiwanSymbolInfo>> taiwanSymbolGroup = taiwanSymbolsXml.SymbolInfos
                        .Where(s => s.Symbol.Length == 5)
                        .GroupBy(s => s.SymbolRoot);

                    foreach(var symbolGroup in taiwanSymbolGroup)
                    {
                        var symbolRoot = symbolGroup.Key;
                        // Groups whose root RefreshTaiwanSymbolRootInfos did not load are skipped,
                        // which is why that method has to run first.
                        if(_taiwanSymbolRootInfos.TryGetValue(symbolRoot, out var taiwanSymbolRootInfo))
                        {
                            var contractMonths = symbolGroup.Select(s => s.ContractMonth).ToList();
                            var lastTradeDates = symbolGroup.Select(s => s.LastTradeDate).ToList();
                            // The hot contract is the month of the first symbol flagged NearBy;
                            // with none flagged it is an empty string, not null.
                            var hotContract = symbolGroup.FirstOrDefault(s => s.NearBy)?.ContractMonth ?? string.Empty;

                            // The exchange is fixed to "TAIFEX" for every Taiwan root, and the
                            // display name comes from the symbol-root XML rather than this one.
                            _taiwanContractInfos[symbolRoot] = new ContractInfo(
                                symbolRoot,
                                "TAIFEX",
                                taiwanSymbolRootInfo.DisplayName,
                                hotContract,
                                new List<string>(1) { CONTINUOUS_CONTRACT_MONTH },
                                new List<string>(1) { CONTINUOUS_CONTRACT_MONTH }
                            );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                _logger.LogWarning(ex, "更新台灣商品根合約資訊遇到錯誤，重試剩餘次數: {Retry}", retry);
                retry--;
                Thread.Sleep(1000);
                await RefreshTaiwanContractInfos(retry);
            }
        }

        /// <summary>
        /// 更新國外商品根合約資訊
        /// </summary>
        public async Task RefreshOverseaSymbolRootInfos(int retry = 3)
        {
            if(retry == 0)
            {
                return;
            }

            try
            {
                string? overseaSymbolRootXmlString = await GetXmlAsync("ProductBaseSv1805.xml");
                if(overseaSymbolRootXmlString == null)
                {
                    throw new InvalidDataException("無法取得ProductBaseSv1805.xml");
                }

                var serializer = new XmlSerializer(typeof(OverseaSymbolRootXml));
                using(var reader = new StringReader(overseaSymbolRootXmlString))
                {
                    var symbolRootXml = serializer.Deserialize(reader) as OverseaSymbolRootXml;
                    if(symbolRootXml == null)
                    {
                        throw new InvalidDataException($"ProductBaseSv1805.xml內容異常，內容:{overseaSymbolRootXmlString}");
                    }

                    // Roots are grouped ignoring case and only the first entry of each group is
                    // kept, so unlike the Taiwan refresh duplicates do not fail it; e.g. rows "ES"
                    // then "es" give one key "ES" holding the first row.
                    _overseaSymbolRootInfos = new ConcurrentDictionary<string, OverseaSymbolRootInfo>(symbolRootXml.SymbolRootInfos
                        .Where(s => s.ContractType == "0")
                        .GroupBy(s => s.SymbolRoot, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(g => g.Key, g => g.First()));
                }
            }
            catch(Exception ex)
            {
                _logger.LogWarning(ex, "更新國外商品根遇到錯誤，重試剩餘次數: {Retry}", retry);
                retry--;
                Thread.Sleep(1000);
                await RefreshOverseaSymbolRootInfos(retry);
            }
        }

        /// <summary>
        /// 更新國外商品根合約資訊
        /// </summary>
        public async Task RefreshOverseaContractInfos(int retry = 3)
        {
            if(retry == 0)
            {
                return;
            }

            try
            {
                string? overseaContractXmlString = await GetXmlAsync("ProductBaseSv1806.xml");
                if(overseaContractXmlString == null)
                {
                    throw new InvalidDataException("無法取得ProductBaseSv1806.xml");
                }

                var serializer = new XmlSerializer(typeof(OverseaContractXml));
                using(var reader = new StringReader(overseaContractXmlString))
                {
                    var overseaContractXml = serializer.Deserialize(reader) as OverseaContractXml;
                    if(overseaContractXml == null)
                    {
                        throw new InvalidDataException($"ProductBaseSv1806.xml內容異常，內容:{overseaContractXmlString}");
                    }

                    foreach(var contractInfo in overseaContractXml.ContractInfos)
                    {
                        // Applies the same ContractType "0" filter as the symbol-root file,
                        // ignoring other rows.
                        if(contractInfo.ContractType != "0")
                        {
                            continue;
                        }

                        var symbolRoot = contractInfo.SymbolRoot;
                        // Rows whose root is absent from the overseas symbol-root dictionary are
                        // skipped, so RefreshOverseaSymbolRootInfos must have succeeded first; a
                        // later row for the same root overwrites an earlier one.
                        if(_overseaSymbolRootInfos.TryGetValue(symbolRoot, out var rootInfo))
                        {
                            _overseaContractInfos[symbolRoot] = new ContractInfo(
                                symbolRoot,
                                contractInfo.Exchange,
                                rootInfo.DisplayName,
                                contractInfo.HotContract,
                                new List<string>(1) { CONTINUOUS_CONTRACT_MONTH },
                                new List<string>(1) { CONTINUOUS_CONTRACT_MONTH }
                            );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                _logger.LogWarning(ex, "更新國外商品根合約資訊遇到錯誤，重試剩餘次數: {Retry}", retry);
                retry--;
                Thread.Sleep(1000);
                await RefreshOverseaContractInfos(retry);
            }
        }

        /// <summary>
        /// 透過接口Server取得XML，取得失敗回傳null
        /// </summary>
        public async Task<string?> GetXmlAsync(string fileName)
        {
            var url = $"http://{_configuration.GetValue<string>("ContractInfoServerIp")}:8080/Quote/{fileName}";

            var client = _httpClientFactory.CreateClient();
            // Any failure, including a non-success status that EnsureSuccessStatusCode turns into
            // an exception, is swallowed and returned as null; the refresh methods then throw and
            // retry on that null.
            try
            {
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
            catch
            {
                return null;
            }
        }
    }
}
