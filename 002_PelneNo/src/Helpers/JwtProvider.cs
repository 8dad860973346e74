using PelneNo.Models.POJO;
using PelneNo.Models.Xml.Response;

namespace PelneNo.Helpers;

public class JwtProvider
{
    // TODO(issue 3, sign-in through the middle platform): sign the client's token.
    public JwtToken GenerateToken(string idNumber, List<SsoFuturesAccountXmlResponse> accounts, string clientIp)
        => throw new NotImplementedException();
}
