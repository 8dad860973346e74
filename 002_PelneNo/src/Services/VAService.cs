namespace PelneNo.Services;

public sealed class VAService
{
    // TODO(issue 5, trading conditions): ask the verification server for its verdict.
    public (bool, string) VerifySignature(string signature, string originalText, string idNumber, string certSeq, string companyCategory)
        => throw new NotImplementedException();
}
