using PelneNo.Models.Socket;
using PelneNo.Models.Socket.Common;
using PelneNo.Models.Socket.Response;
using System.Text;

namespace PelneNo.Helpers
{
    /// <summary>
    /// Frames messages as STX, a 25-byte header, the body, then the two-byte ETX; every slice below
    /// assumes this layout.
    /// </summary>
    public static class SocketMessageHelper
    {
        /// <summary>
        /// End of text is the pair 0x03 0x0A, so a message always ends in these two bytes and
        /// splitting looks for both in a row.
        /// </summary>
        private static readonly byte[] ETX = [3, 10];

        // padding resource: https://stackoverflow.com/questions/49648668/is-safe-to-pad-data-with-0x0a-0x0d
        private const byte STX = 0x02;
        private const string AppCode = "W2W"; // fixed call for its own appcode
        private const string ResponseCode = "000000"; // default value

        /// <summary>
        /// serialize a string to Byte array based on socket spec
        /// </summary>
        /// <param name="requestId">request id</param>
        /// <param name="taskName">task name</param>
        /// <param name="message">message to write to socket</param>
        /// <returns>serialized byte array</returns>
        public static byte[] Serialize(string requestId, string taskName, BaseSocketRequestBody message)
        {
            // 1 start of text
            var buffer = message.ToBytes();

            // 2 size of message in hex
            var lengthInHex = new PaddingString($"{buffer.Length:X}", 5, ' ');

            // 3 header
            var header = new SocketMessageHeader(
                AppCode,
                new PaddingString(requestId, 8, ' ').ToString(),
                taskName,
                ResponseCode,
                lengthInHex.ToString());

            // 1 + 3 + 2 + x + 1 ~= 35 + x
            return
            [
                STX,
                .. header.ToBytes(),
                .. buffer,
                .. ETX
            ];
        }

        /// <summary>
        /// deserialize socket message to XXX model
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>result model</returns>
        public static (SocketMessageHeader, BaseSocketResponseBody?) Deserialize(byte[] bytes)
        {
            // Guarantees the fixed slices [1..26] and [26..^2] and the two-byte ETX check stay
            // inside the array.
            ValidateMessageLength(bytes);

            // validate start of text
            if (!IsStartOfText(bytes[0]))
            {
                throw new ArgumentException("Wrong STX");
            }

            // validate end of text
            if (!IsEndOfText(bytes[^2..]))
            {
                throw new ArgumentException("Wrong ETX");
            }

            // get header part, index underline [1..26]
            var header = DeserializeHeader(bytes);

            // deserialize body
            return header.TaskName switch
            {
                // index range: [26..^2]
                "000" => (header, DeserializeBody<HeartBeatSocketResponseBody>(bytes)),
                "301" => (header, DeserializeBody<PlaceOrderSocketResponseBody>(bytes)),
                "900" => (header, DeserializeBody<OrderReportSocketResponseBody>(bytes)),
                _ => (header, null)
            };
        }

        /// <summary>
        /// deserialize only header part
        /// </summary>
        /// <param name="bytes">socket message</param>
        /// <returns>socket message header</returns>
        public static SocketMessageHeader DeserializeHeader(byte[] bytes)
        {
            ValidateMessageLength(bytes);

            // Bytes 1 through 25 are the header, right after the one-byte STX.
            return SocketMessageHeader.FromBytes(bytes[1..26]);
        }

        /// <summary>
        /// deserialize only body part
        /// </summary>
        /// <param name="bytes">socket message</param>
        /// <returns>socket message body</returns>
        public static T DeserializeBody<T>(byte[] bytes) where T : BaseSocketResponseBody, new()
        {
            ValidateMessageLength(bytes);

            // The body sits between the 26-byte STX plus header and the two-byte ETX.
            return BaseSocketResponseBody.FromBytes<T>(bytes[26..^2]);
        }

        /// <summary>
        /// convert UTF-8 byte array from socket to trimmed string
        /// </summary>
        public static string ConvertBytesToUtf8String(byte[] bytes)
        {
            // Trim drops the space padding that fixed-width fields carry.
            return Encoding.UTF8.GetString(bytes).Trim();
        }

        /// <summary>
        /// convert number with specific digits to string
        /// </summary>
        public static string ConvertBytesToNumberString(byte[] bytes, int digits = 0)
        {
            if (digits < 0)
                throw new ArgumentException("Digits must be non-negative", nameof(digits));

            string rawString = ConvertBytesToUtf8String(bytes);

            if (decimal.TryParse(rawString, out decimal result))
            {
                // Shifts the decimal point left by digits places, e.g. "12345" with 2 digits gives
                // 123.45.
                result /= (decimal)Math.Pow(10, digits);
                return result.ToString(); // 保留所有小數點，讓小數部分全部顯示
            }

            // Unparsable text is returned as it is instead of throwing.
            return rawString; // 處理無效數字格式情況
        }

        /// <summary>
        /// Combine date and time strings based on the given rule.
        /// </summary>
        /// <param name="taiwanTimeString">Time in the format 'HHmmss'.</param>
        /// <returns>A formatted date and time string.</returns>
        public static string CombineDatetimeString(string taiwanTimeString)
        {
            // Any length other than six falls back to the current time instead of parsing.
            if (taiwanTimeString.Length != 6)
            {
                // 如果長度不正確，直接返回當前時間
                return DateTimeWrapper.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            // 獲取當前台灣時間
            TimeZoneInfo taiwanTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Taipei Standard Time");
            // Today's date is taken in Taipei time, so the date of the result follows Taipei's
            // calendar day, not the server's.
            DateTime nowInTaiwan = TimeZoneInfo.ConvertTime(DateTime.UtcNow, taiwanTimeZone);

            // 提取時、分、秒部分（前六位）
            int hour = int.Parse(taiwanTimeString.Substring(0, 2));
            int minute = int.Parse(taiwanTimeString.Substring(2, 2));
            int second = int.Parse(taiwanTimeString.Substring(4, 2));

            // 替換當前時間的時分秒
            DateTime modifiedDateTime = new(nowInTaiwan.Year, nowInTaiwan.Month, nowInTaiwan.Day, hour, minute, second, DateTimeKind.Unspecified);

            // 將台灣時間轉換為 UTC
            DateTime modifiedUtcDateTime = TimeZoneInfo.ConvertTimeToUtc(modifiedDateTime, taiwanTimeZone);

            // 返回 ISO 8601 格式的字符串
            return modifiedUtcDateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        /// <summary>
        /// Combine date and time strings, with timezone fixed to +08:00.
        /// </summary>
        /// <param name="dateString">Date in the format 'yyyyMMdd'.</param>
        /// <param name="timeString">Time in the format 'HHmmss'; anything after six characters is dropped.</param>
        /// <returns>A UTC string in the format 'yyyy-MM-ddTHH:mm:sszzz', or the inputs joined by a space if they can't be parsed.</returns>
        public static string CombineDatetimeString(string dateString, string timeString)
        {
            // 提取日期和時間的各部分，並防止超出範圍
            if (timeString.Length > 6)
            {
                // Only the first six characters are kept, so a time with trailing fractions like
                // "0930151234" still fits the parse format.
                timeString = timeString.Substring(0, 6); // 截斷最多6位，防止超出 yyyyMMddHHmmsszzz 格式
            }

            // 對合法的時間進行解析，附加 +0800 時區設定
            if (DateTimeOffset.TryParseExact(
                dateString + timeString + "+0800", // 補充 +0800 時區
                "yyyyMMddHHmmsszzz",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out DateTimeOffset dateTimeOffset))
            {
                // Input is read as +08:00 and shifted to UTC, e.g. 20240105 093015 gives
                // 2024-01-05T01:30:15+00:00.
                return dateTimeOffset.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:sszzz");
            }

            // On a bad date or time the raw inputs are joined by a space instead of throwing.
            return dateString + " " + timeString; // 如果格式無效則返回原值
        }

        /// <summary>
        /// Splits a byte array containing multiple messages into a list of separate byte arrays.
        /// </summary>
        /// <param name="bytes">The byte array containing one or more messages.</param>
        /// <returns>A list of byte arrays, each representing an individual message.</returns>
        public static List<byte[]> SplitArray(byte[] bytes)
        {
            var messagesBytes = new List<byte[]>();
            // -1 means no STX has been seen yet, so bytes before the first STX are skipped.
            int start = -1;

            for (int i = 0; i < bytes.Length; i++)
            {
                // A new STX restarts the current message, so a fragment with no ETX before the
                // next STX is dropped.
                if (IsStartOfText(bytes[i]))
                {
                    start = i;
                }
                else if (start != -1 && IsEndOfText([bytes[i - 1], bytes[i]]))
                {
                    // The slice includes both ETX bytes, so each piece is a complete frame that
                    // Deserialize accepts.
                    messagesBytes.Add(bytes[start..(i + 1)]);
                    start = -1;
                }
            }

            // A trailing message with no ETX is not returned.
            return messagesBytes;
        }

        private static bool IsStartOfText(byte b)
        {
            return STX.Equals(b);
        }

        private static bool IsEndOfText(byte[] bytes)
        {
            return ETX.SequenceEqual(bytes);
        }

        private static void ValidateMessageLength(byte[] bytes)
        {
            if (bytes.Length < 27)
            {
                throw new ArgumentException("Socket Message must be longer than 27 bytes");
            }
        }
    }
}
