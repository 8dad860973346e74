/*
 * Runs the SSO exchange with the middle tier through synchronous SendXml calls. Each call builds a
 * typed request, serializes it with XmlHelper and parses the reply into XmlResponseRoot records.
 * SsoLogin sends the MD5 hash of the password, and when the first record's MessageId is 00 or 01
 * it goes on to GetTrustSequenceII, which returns the trust sequence with the origin server and
 * origin U. CheckSsoAndGenerateToken validates such a sequence with CheckTrustSequenceII, fetches
 * the futures accounts and asks JwtProvider for a token. Failures come back as DomainErrors
 * wrapped in Result, not as exceptions.
 */
using FuturesAI.SharedKernel.Monads;
using AlmeRix;
using PelneNo.Configurations;
using PelneNo.Helpers;
using PelneNo.Models.POJO;
using PelneNo.Models.Xml.Request;
using PelneNo.Models.Xml.Response;
using System.Threading.Channels;

namespace PelneNo.LordeRel
{
    /// <summary>
    /// 國內SSO CLI
    /// </summary>
    public sealed class SsoTrustEvtavikCliManager : BaseEvtavikCliManager
    {
        /// <summary>
        /// XML 幫手
        /// </summary>
        private readonly XmlHelper _xmlHelper;

        /// <summary>
        /// JWT 驗證幫手
        /// </summary>
        private readonly JwtProvider _jwtProvider;
        
        /// <summary>
        /// 建構式
        /// </summary>
        public SsoTrustEvtavikCliManager(
            ILogger<SsoTrustEvtavikCliManager> _logger, 
            XmlHelper _xmlHelper,
            JwtProvider _jwtProvider) : base(
                _logger,
                "INI\\SSO.ini",
                "demo-user",
                "<PASSWORD>")
        {
            this._xmlHelper = _xmlHelper;
            this._jwtProvider = _jwtProvider;
        }

        /// <summary>
        /// sso登入 會取繼得loginID與trustseq
        /// </summary>
        public Result<SsoTrustGetResponse> SsoLogin(string idNumber, string password, string clientIp)
        {
            // Params is positional. The ID number comes first, the second slot is empty, the MD5
            // hash of the password is third and the client IP is last. Reordering the values
            // changes what is serialized.
            var task = new SsoLoginXmlBody
            {
                Params = [idNumber, string.Empty, EncryptHelper.ToMD5(password), "1", "FUT", "N", "U", clientIp],
            };

            // PlatformIp comes from configuration. GetTrustSequenceII later sends the same value
            // as OriginServer.
            var clientInfo = new SsoLoginClientInfo
            {
                IDNumber = idNumber,
                ClientIp = clientIp,
                PlatformIp = ConfigurationHelper.EvtavikOriginServerIp
            };

            var request = new SsoLoginXmlRequest
            {
                ClientInfo = clientInfo,
                Task = task
            };

            var xml = _xmlHelper.Serialize(request);

            var response = SendXml(xml);

            // A null reply covers both a failed send and an exception inside SendXml. Both map to
            // the generic system error.
            if (response is null)
            {
                return DomainErrors.SsoLoginFailed("系統異常").ToResult<SsoTrustGetResponse>();
            }

            var result = _xmlHelper.Deserialize<XmlResponseRoot<SsoLoginXmlResponse>>(response);
            // A missing body or zero rows falls through to the same generic error as a failed
            // send. When several rows come back, only the first is examined.
            if (result is not null && result.Records.RowCount >= 1)
            {
                var loginData = result.Records.Data.First();
                // MessageId 00 and 01 both count as success. Any other code returns that record's
                // Message text as the failure reason.
                if (loginData.MessageId is "00" or "01")
                {
                    // 登入成功 獲取TrustSequence
                    return GetTrustSequenceII(idNumber, clientIp);
                }
                else
                {
                    return DomainErrors.SsoLoginFailed(loginData.Message).ToResult<SsoTrustGetResponse>();
                }
            }
            return DomainErrors.SsoLoginFailed("系統異常").ToResult<SsoTrustGetResponse>();
        }

        /// <summary>
        /// 確認TrustSequence
        /// </summary>
        public Result<JwtToken> CheckSsoAndGenerateToken(string idNumber, string clientIp, string origin, string originServer, string trustSequence)
        {
            // The sequence is checked first. If the check fails, no account lookup is made and no
            // token is produced.
            var checkSso = CheckTrustSequenceII(idNumber, clientIp, origin, originServer, trustSequence);

            if (!checkSso)
            {
                return DomainErrors.InvalidSsoTrustSequence().ToResult<JwtToken>();
            }

            // An empty account list is not treated as an error. When the lookup fails or returns
            // no rows, the token is still generated with an empty list.
            var accounts = GetFuturesAccounts(idNumber, clientIp);

            var token = _jwtProvider.GenerateToken(idNumber, accounts, clientIp);

            return token.ToResult<JwtToken>();
        }

        /// <summary>
        /// 取得期貨帳號 
        /// </summary>
        private List<SsoFuturesAccountXmlResponse> GetFuturesAccounts(string idNumber, string clientIp)
        {
            var task = new SsoFuturesAccountXmlBody
            {
                IDNumber = idNumber
            };

            var clientInfo = new SsoFuturesAccountClientInfo
            {
                IDNumber = idNumber,
                ClientIp = clientIp,
                PlatformIp = ConfigurationHelper.EvtavikOriginServerIp
            };

            var request = new SsoFuturesAccountXmlRequest
            {
                ClientInfo = clientInfo,
                Task = task
            };

            // Serializing and sending are chained in one step. A null reply, a missing body and
            // zero rows each yield an empty list.
            var xml = SendXml(_xmlHelper.Serialize(request));

            if (xml is null)
            {
                return [];
            }

            var result = _xmlHelper.Deserialize<XmlResponseRoot<SsoFuturesAccountXmlResponse>>(xml);

            if (result is not null && result.Records.RowCount >= 1)
            {
                // The whole Data list is returned, with all rows rather than only the first.
                return result.Records.Data;
            }

            return [];
        }

        /// <summary>
        /// 檢核
        /// </summary>
        private bool CheckTrustSequenceII(string idNumber, string clientIp, string origin, string originServer, string trustSequence)
        {
            var checkTask = new SsoTrustCheckIIXmlParams
            {
                IDNumber = idNumber,
                Origin = origin,
                OriginServer = originServer,
                ClientIp = clientIp,
                TrustSequence = trustSequence,
            };

            var checkRequest = new SsoTrustCheckIIXmlBody
            {
                Params = checkTask
            };

            // This ClientInfo uses a three-value positional Param: the ID number, the literal U
            // and the client IP. The login request uses named fields instead.
            var checkRequestInfo = new ClientInfo
            {
                Param = [idNumber, "U", clientIp]
            };

            var checkCommand = new SsoTrustCheckIIXmlRequest
            {
                ClientInfo = checkRequestInfo,
                Task = checkRequest
            };

            // The method reports only true or false, so a failed send or an unreadable reply
            // counts as an invalid sequence.
            var xml = SendXml(_xmlHelper.Serialize(checkCommand));

            if (xml is null)
            {
                return false;
            }

            var result = _xmlHelper.Deserialize<XmlResponseRoot<SsoTrustCheckIIXmlResponse>>(xml);

            if (result is not null && result.Records.RowCount >= 1)
            {
                var checkData = result.Records.Data.First();

                // The check passes only when the first record's ResultCode value is exactly 0. Any
                // other value returns false.
                if (checkData.ResultCode.Value == "0")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 取得TrustSequence
        /// </summary>
        private Result<SsoTrustGetResponse> GetTrustSequenceII(string idNumber, string clientIp)
        {
            // OriginServer is the configured platform IP. The response below repeats this value
            // alongside Origin U, which matches the originServer and origin parameters that
            // CheckSsoAndGenerateToken takes.
            var getTrustInfoTask = new SsoTrustGetIIXmlParams
            {
                IDNumber = idNumber,
                OriginServer = ConfigurationHelper.EvtavikOriginServerIp,
                ClientIp = clientIp
            };

            var getTrustInfoRequest = new SsoTrustGetIIXmlBody
            {
                Params = getTrustInfoTask
            };

            var getTrustRequestInfo = new ClientInfo
            {
                Param = [idNumber, "U", clientIp]
            };

            var getTrustInfoCommand = new SsoTrustGetIIXmlRequest
            {
                ClientInfo = getTrustRequestInfo,
                Task = getTrustInfoRequest
            };

            var trustXml = SendXml(_xmlHelper.Serialize(getTrustInfoCommand));

            // A null reply maps to GetTrustSequenceFailed, and so does an empty or unparsable
            // response below.
            if (trustXml is null)
            {
                return DomainErrors.GetTrustSequenceFailed().ToResult<SsoTrustGetResponse>();
            }

            var trustResult = _xmlHelper.Deserialize<XmlResponseRoot<SsoTrustGetIIXmlResponse>>(trustXml);
            if (trustResult is not null && trustResult.Records.RowCount >= 1)
            {
                // Only the first record's TrustSequence is used.
                var trustData = trustResult.Records.Data.First();

                var response = new SsoTrustGetResponse
                {
                    TrustSequence = trustData.TrustSequence.Value,
                    OriginServer = ConfigurationHelper.EvtavikOriginServerIp,
                    Origin = "U"
                };

                return response.ToResult();
            }

            return DomainErrors.GetTrustSequenceFailed().ToResult<SsoTrustGetResponse>();
        }
    }
}
