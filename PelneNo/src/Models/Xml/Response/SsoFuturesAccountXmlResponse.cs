using System.Xml.Serialization;
namespace PelneNo.Models.Xml.Response;

/// <summary>
///     Represents the XML response for the SSO futures account query.
/// </summary>
public sealed record SsoFuturesAccountXmlResponse
{
    /// <summary>
    ///     Gets or sets the ID number of the account.
    /// </summary>
    [XmlElement("AC_IDNO")]
    public string IDNumber { get; set; }

    /// <summary>
    ///     Gets or sets the branch code of the account.
    /// </summary>
    [XmlElement("AC_BHNO")]
    public string BranchCode { get; set; }

    /// <summary>
    ///     Gets or sets the account number.
    /// </summary>
    [XmlElement("AC_ACNO")]
    public string AccountNumber { get; set; }

    /// <summary>
    ///     Gets or sets the name associated with the account.
    /// </summary>
    [XmlElement("AC_NAME")]
    public string AccountName { get; set; }
}
