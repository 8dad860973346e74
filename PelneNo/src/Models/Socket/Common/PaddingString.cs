/*
 * Fixed-width text field: a value plus a target length and fill character, rendered by
 * right-padding.
 */
namespace PelneNo.Models.Socket.Common;

/// <summary>
/// 固定長度的字串
/// </summary>
public sealed class PaddingString
{
    public PaddingString(string value, int length, char paddingChar = ' ')
    {
        Value = value;
        Length = length;
        PaddingChar = paddingChar;
    }
    
    /// <summary>
    /// 字串值
    /// </summary>
    public string Value { get; private set; }
    
    /// <summary>
    /// 字串長度
    /// </summary>
    public int Length { get; private set; }
    
    /// <summary>
    /// 填充字元
    /// </summary>
    public char PaddingChar { get; private set; }
    
    /// <summary>
    /// 使用填充字元向右填充
    /// </summary>
    public override string ToString()
    {
        // Longer values are rejected rather than truncated, so a rendered field never exceeds its
        // width; a null Value throws here as well.
        if (Value.Length > Length)
        {
            throw new ArgumentException("Invalid string length.");
        }
        
        // Example: value "AB", length 5, fill '0' gives "AB000".
        return Value.PadRight(Length, PaddingChar);
    }
}
