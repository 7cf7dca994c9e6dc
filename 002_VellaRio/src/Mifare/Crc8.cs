/*
 * Computes an 8-bit CRC with a register starting at 199 unless a start value is given: each byte
 * is XORed in, then eight left shifts XOR 29 in whenever the top bit was set.
 */
namespace VellaRio.Mifare;

public static class Crc8
{
  /// <summary>
  /// Example: data {0x80} from start 0 gives 0x1D after the first shift and 0x26 after the eighth.
  /// </summary>
  public static byte GetCrc(byte[] data, int offset, int length, byte value)
  {
    byte num = value;
    for (int index = offset; index < offset + length; ++index)
    {
      num ^= data[index];
      for (int Count = 0; Count < 8; ++Count)
      {
        if (((int) num & 128) != 0)
        {
          num <<= 1;
          num ^= (byte) 29;
        }
        else
          num <<= 1;
      }
    }
    return num;
  }

  public static byte GetCrc(byte[] data) => Crc8.GetCrc(data, 0, data.Length, (byte) 199);

  public static byte GetCrc(byte[] data, int length)
  {
    return Crc8.GetCrc(data, 0, length, (byte) 199);
  }

  public static byte GetCrc(byte[] data, int offset, int length)
  {
    return Crc8.GetCrc(data, offset, length, (byte) 199);
  }

  public static byte GetCrc(byte[] data, byte value) => Crc8.GetCrc(data, 0, data.Length, value);
}
