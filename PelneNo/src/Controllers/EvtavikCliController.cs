/*
 * Exposes two anonymous POST endpoints that pass SSO trust checks and account logins to the
 * injected manager, log each outcome, and turn the manager's Result into an HTTP response. Both
 * actions call the manager synchronously. Each then picks a warning or an information log from
 * IsFailure, and Match returns Ok with the value or the inherited HandleFailure result.
 */
using PelneNo.LordeRel;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using FuturesAI.SharedKernel.Monads;
using PelneNo.Models.POJO;
using PelneNo.Models.Query;

namespace PelneNo.Controllers
{
    /// <summary>
    /// AllowAnonymous lets callers reach both actions without an authenticated user.
    /// </summary>
    [ApiController]
    [AllowAnonymous]
    public class EvtavikCliController: Endpoint
    {
        private readonly SsoTrustEvtavikCliManager _ssoTrustEvtavikCliManager;
        private readonly ILogger<EvtavikCliController> _logger;
        public EvtavikCliController(SsoTrustEvtavikCliManager _ssoTrustEvtavikCliManager, ILogger<EvtavikCliController> _logger)
        {

            this._ssoTrustEvtavikCliManager = _ssoTrustEvtavikCliManager;
            this._logger = _logger;
        }

        [HttpPost("api/kgicli/sso/check")]
        public ActionResult<JwtToken> SsoTrustCheckAsync([FromBody] SsoTrustCheckBody ssoTrustCheckBody)
        {
            // All five body fields go to the manager unchanged; the controller does no validation
            // of its own.
            Result<JwtToken> result = _ssoTrustEvtavikCliManager.CheckSsoAndGenerateToken(ssoTrustCheckBody.IDNumber, ssoTrustCheckBody.ClientIp, ssoTrustCheckBody.Origin, ssoTrustCheckBody.OriginServer, ssoTrustCheckBody.TrustSequence);
            if (result.IsFailure)
            {
                _logger.LogWarning("SSO登入驗證失敗 {Body} {Error}", ssoTrustCheckBody, result.Error.Message);
            }
            else
            {
                _logger.LogInformation("SSO登入驗證成功 {Body}", ssoTrustCheckBody);
            }
            // Ok and HandleFailure are passed as method groups to ResultExtensions.Match.
            return result.Match(Ok, HandleFailure);
        }

        [HttpPost("api/kgicli/sso/login")]
        public ActionResult<SsoTrustGetResponse> SsoLoginAsync([FromBody] SsoLoginBody ssoLoginBody)
        {
            Result<SsoTrustGetResponse> result = _ssoTrustEvtavikCliManager.SsoLogin(ssoLoginBody.Account, ssoLoginBody.Password, ssoLoginBody.ClientIp);
            if (result.IsFailure)
            {
                // Only the account and client IP are logged here, not the password.
                _logger.LogWarning("帳號密碼驗證失敗 {Account}({ClientIp}) {Error}", ssoLoginBody.Account, ssoLoginBody.ClientIp, result.Error.Message);
            }
            else
            {
                _logger.LogInformation("帳號密碼驗證成功 {Account}({ClientIp})", ssoLoginBody.Account, ssoLoginBody.ClientIp);
            }
            return result.Match(Ok, HandleFailure);
        }
    }
}
