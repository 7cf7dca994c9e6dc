/*
 * Models a directory that maps card sectors to 16-bit application ids, parsing it from 64-byte
 * sector images and rebuilding those images. AnalyseData checks sizes and CRCs before the private
 * constructor decodes the images, while the public constructor starts an all-zero directory.
 * Directory index i stands for sector i+1 below 15 and i+2 from 15 on, skipping sector 16, whose
 * image Sector10 holds entries 15 to 37.
 */
namespace VellaRio.Mifare;

public class MAD
{
  /// <summary>
  /// Byte 57 carries the multi-application flag (0x40) and the version (low two bits), and byte 17
  /// gives CPS (low six bits). Entries are stored low byte first, so entry 0 is bytes 18 and 19. A
  /// parsed version 0 or 3 still gets 38 entries, with only the first 15 filled.
  /// </summary>
  private MAD(byte[] sector00, byte[] sector10)
  {
    this.IsMultiApplication = ((int) sector00[57] & 64 /*0x40*/) == 64 /*0x40*/;
    this.Version = (byte) ((uint) sector00[57] & 3U);
    this.CPS = (byte) ((uint) sector00[17] & 63U /*0x3F*/);
    // Version 2 covers 38 entries, sectors 1 to 15 then 17 to 39, as sector 0x10 holds the rest of
    // the directory: index 15 is sector 17, read from bytes 2 and 3 of sector 0x10.
    this.Directory = new ushort[(int) this.Version == 1 ? 15 : 38];
    for (int index = 0; index < 15; ++index)
      this.Directory[index] = (ushort) (((int) sector00[index * 2 + 19] << 8) + (int) sector00[index * 2 + 18]);
    if ((int) this.Version != 2 || sector10 == null)
      return;
    for (int index = 15; index < 38; ++index)
      this.Directory[index] = (ushort) (((int) sector10[index * 2 - 27] << 8) + (int) sector10[index * 2 - 28]);
  }

  /// <summary>
  /// Returns null, not an error, when byte 57 equals 105 or lacks bit 0x80. The CRC of sector 0
  /// covers bytes 17 to 47 and sits at byte 16; that of sector 0x10 covers bytes 1 to 47 and sits
  /// at byte 0. sector10 is only required for version 2.
  /// </summary>
  public static MAD? AnalyseData(byte[] sector00, byte[] sector10)
  {
    MAD mad = (MAD) null;
    if (sector00.Length != 64 /*0x40*/)
      throw new RankException("La taille du secteur 00 doit être de 64 octets");
    if (sector10 != null && sector10.Length != 64 /*0x40*/)
      throw new RankException("La taille du secteur 10 doit être de 64 octets");
    if ((int) sector00[57] != 105 && ((int) sector00[57] & 128 /*0x80*/) == 128 /*0x80*/)
    {
      if ((int) sector00[16] != (int) Crc8.GetCrc(sector00, 17, 31))
        throw new FormatException("Erreur CRC secteur 00");
      if (((int) sector00[57] & 3) == 2)
      {
        if (sector10 == null || (int) sector10[57] != 105)
          throw new ArgumentException("Le secteur 0x10 es requis pour la version 2 de la MAD !", nameof (sector10));
        if ((int) sector10[0] != (int) Crc8.GetCrc(sector10, 1, 47))
          throw new FormatException("Erreur CRC secteur 10");
        mad = new MAD(sector00, sector10);
      }
      else
        mad = new MAD(sector00, (byte[]) null);
    }
    return mad;
  }

  public MAD(bool isMultiApplication, byte version, byte cps)
  {
    if ((int) version != 1 && (int) version != 2)
      throw new ArgumentOutOfRangeException(nameof (version), "La version doit être 1 ou 2.");
    if ((int) cps == 16 || (int) cps >= 40)
      throw new ArgumentOutOfRangeException(nameof (cps), "CPS ne peux pas prendre la valeur 0x10 ou une valeur supérieur >= 0x28");
    this.IsMultiApplication = isMultiApplication;
    this.Version = version;
    this.CPS = cps;
    // Version 2 has 38 entries, as when parsed: sectors 1 to 15 and 17 to 39.
    if ((int) version == 1)
      this.Directory = new ushort[15];
    else
      this.Directory = new ushort[38];
  }

  public bool IsMultiApplication { get; private set; }

  public byte Version { get; private set; }

  public byte CPS { get; private set; }

  public ushort[] Directory { get; private set; }

  /// <summary>
  /// Builds a fresh image on each read, zero except for the entries, CPS, CRC and byte 57. For
  /// example, multi-application version 2 gives byte 57 = 0x80|0x40|2 = 0xC2.
  /// </summary>
  public byte[] Sector00
  {
    get
    {
      byte[] crc = new byte[64 /*0x40*/];
      for (int index = 0; index < 15; ++index)
      {
        crc[index * 2 + 19] = (byte) (((int) this.Directory[index] & 65280 /*0xFF00*/) >> 8);
        crc[index * 2 + 18] = (byte) ((int) this.Directory[index] & (int) byte.MaxValue);
      }
      crc[17] = this.CPS;
      crc[16 /*0x10*/] = Crc8.GetCrc(crc, 17, 31);
      crc[57] = (byte) (128 /*0x80*/ | (this.IsMultiApplication ? 64 /*0x40*/ : 0) | (int) this.Version & 3);
      return crc;
    }
  }

  public byte[] Sector10
  {
    get
    {
      byte[] crc = new byte[64 /*0x40*/];
      for (int index = 15; index < 38; ++index)
      {
        crc[index * 2 - 27] = (byte) (((int) this.Directory[index] & 65280 /*0xFF00*/) >> 8);
        crc[index * 2 - 28] = (byte) ((int) this.Directory[index] & (int) byte.MaxValue);
      }
      crc[0] = Crc8.GetCrc(crc, 1, 47);
      return crc;
    }
  }
}
