// Replacement for the IPAddressRange package (namespace NetTools), which the package registry here
// does not serve. Only what IpAddressFilterAttribute calls: Parse and Contains.
using System.Net;

namespace NetTools;

/// <summary>
/// An inclusive range of addresses of one family, parsed from "a", "a-b" or "a/prefix".
/// </summary>
public sealed class IPAddressRange
{
    private readonly byte[] _begin;
    private readonly byte[] _end;

    private IPAddressRange(byte[] begin, byte[] end)
    {
        _begin = begin;
        _end = end;
    }

    public static IPAddressRange Parse(string ipRangeString)
    {
        var text = ipRangeString.Trim();

        var slash = text.IndexOf('/');
        if (slash >= 0)
        {
            var network = IPAddress.Parse(text[..slash].Trim()).GetAddressBytes();
            var prefixLength = int.Parse(text[(slash + 1)..].Trim());
            if (prefixLength < 0 || prefixLength > network.Length * 8)
            {
                throw new FormatException($"Invalid prefix length: {ipRangeString}");
            }

            var begin = new byte[network.Length];
            var end = new byte[network.Length];
            for (var i = 0; i < network.Length; i++)
            {
                var bits = Math.Clamp(prefixLength - i * 8, 0, 8);
                var mask = (byte)(0xFF << (8 - bits));
                begin[i] = (byte)(network[i] & mask);
                end[i] = (byte)(begin[i] | ~mask);
            }
            return new IPAddressRange(begin, end);
        }

        var dash = text.IndexOf('-');
        if (dash >= 0)
        {
            var begin = IPAddress.Parse(text[..dash].Trim()).GetAddressBytes();
            var end = IPAddress.Parse(text[(dash + 1)..].Trim()).GetAddressBytes();
            if (begin.Length != end.Length || Compare(begin, end) > 0)
            {
                throw new FormatException($"Invalid range: {ipRangeString}");
            }
            return new IPAddressRange(begin, end);
        }

        var single = IPAddress.Parse(text).GetAddressBytes();
        return new IPAddressRange(single, single);
    }

    public bool Contains(IPAddress ipaddress)
    {
        var address = ipaddress.GetAddressBytes();
        return address.Length == _begin.Length
            && Compare(_begin, address) <= 0
            && Compare(address, _end) <= 0;
    }

    private static int Compare(byte[] left, byte[] right)
    {
        for (var i = 0; i < left.Length; i++)
        {
            if (left[i] != right[i])
            {
                return left[i].CompareTo(right[i]);
            }
        }
        return 0;
    }
}
