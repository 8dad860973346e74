/*
 * Holds the fixed 25-byte header that precedes a socket message body as five strings, and converts
 * it to and from UTF-8 bytes. ToBytes checks each field's length, joins the fields in order and
 * checks the encoded total. FromBytes slices the same offsets back into the five fields.
 */
using System;
using System.Text;
using System.Text.Json;
using static PelneNo.Helpers.SocketMessageHelper;

namespace PelneNo.Models.Socket.Common;

public record SocketMessageHeader(
    string AppCode, string RequestId, string TaskName, string ResponseCode, string BodySize)
{
    // Storage (UTF-8 encoded)
    //
    // | AppCode(3) | RequestId(8) | TaskName(3) | ResponseCode(6) | BodySize (5) | Body Content (X bytes) |
    public byte[] ToBytes()
    {
        // These checks count characters, not bytes, and a null field throws at its Length.
        if (AppCode.Length != 3)
        {
            throw new ArgumentException("AppCode should be 3 bytes");
        }
        if (RequestId.Length != 8)
        {
            throw new ArgumentException("RequestId should be 8 bytes");
        }
        if (TaskName.Length != 3)
        {
            throw new ArgumentException("TaskName should be 3 bytes");
        }
        if (ResponseCode.Length != 6)
        {
            throw new ArgumentException("ResponseCode should be 6 bytes");
        }
        if (BodySize.Length != 5)
        {
            throw new ArgumentException("BodySize should be 5 bytes");
        }

        var headerString = AppCode + RequestId + TaskName + ResponseCode + BodySize;
        var headerByte = Encoding.UTF8.GetBytes(headerString);

        // The lengths 3+8+3+6+5 give 25 bytes only when every character is ASCII; one two-byte
        // character makes 26 and fails here.
        if (headerByte.Length != 25)
        {
            throw new ArgumentException("Total size of header should be 25 bytes");
        }

        return headerByte;
    }

    public static SocketMessageHeader FromBytes(byte[] bytes)
    {
        if (bytes.Length != 25)
        {
            throw new ArgumentException("Total size of header should be 25 bytes");
        }

        // These offsets match the order ToBytes writes: bytes 0-2 AppCode, 3-10 RequestId, 11-13
        // TaskName, 14-19 ResponseCode and 20-24 BodySize.
        var appCodeBytes = bytes[..3];
        var requestIdBytes = bytes[3..11];
        var taskNameBytes = bytes[11..14];
        var responseCodeBytes = bytes[14..20];
        var bodyLengthBytes = bytes[20..];

        return new SocketMessageHeader(
            ConvertBytesToUtf8String(appCodeBytes),
            ConvertBytesToUtf8String(requestIdBytes),
            ConvertBytesToUtf8String(taskNameBytes),
            ConvertBytesToUtf8String(responseCodeBytes),
            ConvertBytesToUtf8String(bodyLengthBytes)
        );
    }


    /// <summary>
    /// Replaces the record's default ToString with JSON of all five properties.
    /// </summary>
    public override string ToString()
    {
        return JsonSerializer.Serialize(this);
    }
}
