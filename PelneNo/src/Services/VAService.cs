/*
 * Posts the signature, the original text, the ID number, the certificate serial and the company
 * category as JSON to the server at VA:Url. The server's answer becomes a pass flag and a message.
 */
using System.Net.Http.Json;
using System.Text.Json;

namespace PelneNo.Services;

/// <summary>
/// 行方簽章驗證：將簽章、原文、身分證字號、憑證序號與公司別送至驗證伺服器(VA:Url)，
/// 回傳其判定與訊息。伺服器無法使用時視為驗證失敗。
/// </summary>
public sealed class VAService(IHttpClientFactory _httpClientFactory, IConfiguration _configuration, ILogger<VAService> _logger)
{
    private static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true };

    public (bool, string) VerifySignature(string signature, string originalText, string idNumber, string certSeq, string companyCategory)
    {
        var body = new { signature, originalText, idNumber, certSeq, companyCategory };
        try
        {
            var client = _httpClientFactory.CreateClient();
            // Send is synchronous, so the caller's thread blocks until the server answers.
            using var response = client.Send(new HttpRequestMessage(HttpMethod.Post, _configuration["VA:Url"]) { Content = JsonContent.Create(body) });
            // Property names match in any letter case. A JSON null body becomes a failure with its
            // own message.
            var verdict = JsonSerializer.Deserialize<VerifyResult>(response.Content.ReadAsStream(), Options);
            return verdict is null ? (false, "簽章驗證服務回應異常") : (verdict.Valid, verdict.Message);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "簽章驗證服務連線失敗 {IdNumber}", idNumber);
            return (false, "簽章驗證服務異常");
        }
    }

    private sealed record VerifyResult(bool Valid, string Message);
}
