/*
 * Holds fixed six-byte keys and two preset trailers that return sectors to transport keys; both
 * trailers share KeyA, KeyB, data access values 0 and trailer access value 4. The arrays and
 * trailers are shared static instances, so changing one affects every user.
 */
namespace VellaRio.Mifare;

public static class TransportKeys
{
  public static readonly byte[] KeyA = new byte[6]
  {
    (byte) 160 /*0xA0*/,
    (byte) 161,
    (byte) 162,
    (byte) 163,
    (byte) 164,
    (byte) 165
  };
  public static readonly byte[] KeyB = new byte[6]
  {
    (byte) 176 /*0xB0*/,
    (byte) 177,
    (byte) 178,
    (byte) 179,
    (byte) 180,
    (byte) 181
  };
  public static readonly byte[] AltKeyA = new byte[6]
  {
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue
  };
  public static readonly byte[] AltKeyB = new byte[6]
  {
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue,
    byte.MaxValue
  };
  public static readonly Trailler TransportTrailler = new Trailler()
  {
    KeyA = TransportKeys.KeyA,
    KeyB = TransportKeys.KeyB,
    AC0 = (byte) 0,
    AC1 = (byte) 0,
    AC2 = (byte) 0,
    ACT = (byte) 4,
    GPB = (byte) 0
  };
  /// <summary>
  /// Differs from TransportTrailler only in its GPB of 105, which AnalyseData treats as no
  /// directory, so ReadMAD returns null after ReleaseMad writes it.
  /// </summary>
  public static readonly Trailler TransportTraillerMADSector = new Trailler()
  {
    KeyA = TransportKeys.KeyA,
    KeyB = TransportKeys.KeyB,
    AC0 = (byte) 0,
    AC1 = (byte) 0,
    AC2 = (byte) 0,
    ACT = (byte) 4,
    GPB = (byte) 105
  };
}
