using System.Security.Cryptography;
using System.Text;

namespace PelneNo.Helpers;

public static class EncryptHelper
{
    /// <summary>
    /// MD5 of the UTF-8 text as lowercase hex, the form the middle platform compares passwords in.
    /// </summary>
    public static string ToMD5(string text)
        => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
}
