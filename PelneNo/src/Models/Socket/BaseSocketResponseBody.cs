/*
 * Base for incoming socket bodies: FromBytes builds a subclass with its parameterless constructor
 * and then lets it parse the raw bytes, while ToString renders the runtime type, not this base, as
 * indented JSON.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace PelneNo.Models.Socket;

public abstract class BaseSocketResponseBody
{
    /// <summary>
    /// Shared by every ToString call; Basic Latin and CJK ideographs are written unescaped.
    /// </summary>
    private static JsonSerializerOptions options = new()
    {
        Encoder = JavaScriptEncoder.Create(
            UnicodeRanges.BasicLatin,
            UnicodeRanges.CjkUnifiedIdeographs),
        WriteIndented = true
    };

    protected abstract void Deserialize(byte[] bytes);

    public static T FromBytes<T>(byte[] bytes) where T : BaseSocketResponseBody, new()
    {
        var instance = new T();
        instance.Deserialize(bytes);
        return instance;
    }

    public override string ToString()
    {
        return JsonSerializer.Serialize(this, GetType(), options);
    }
}
