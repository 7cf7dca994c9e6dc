/*
 * Exposes a card's serial number as a raw byte array.
 */
namespace VellaRio;

public interface ICardSerialNumber
{
    byte[] SerialNumber { get; }
}
