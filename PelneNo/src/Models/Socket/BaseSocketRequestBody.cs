/*
 * Base for outgoing socket bodies; each subclass encodes itself to bytes.
 */
namespace PelneNo.Models.Socket;

public abstract class BaseSocketRequestBody
{
    public abstract byte[] ToBytes();
}
