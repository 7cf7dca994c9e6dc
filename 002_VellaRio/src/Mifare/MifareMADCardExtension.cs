/*
 * Reads, creates and edits a card's sector directory through IMifareMADCard authentication, block
 * writes and trailer writes. ReadMAD and InternalCreateMAD produce a MAD. The other methods work
 * on card.Mad and return null, 0 or false without it; UpdateMAD keeps card.Mad and the card in
 * step. AppendApplicationSector claims entries equal to 0 and marks failed ones 1, while
 * RemoveApplicationSector sets entries back to 0. Failures are logged rather than thrown.
 */
namespace VellaRio.Mifare;

public static class MifareMADCardExtension
{
  private static readonly Serilog.ILogger _log = Serilog.Log.ForContext<IMifareMADCard>();

  /// <summary>
  /// Reads the four blocks of sector 0 under transport key A, and a null block read leaves zeros.
  /// For version 2, sector 0x10 is read only if it authenticates; otherwise AnalyseData throws,
  /// which is caught and logged. In that case, and when no key number is set or authentication
  /// fails, the result is null.
  /// </summary>
  public static MAD? ReadMAD(this IMifareMADCard card)
  {
    MAD madCard = (MAD) null;
    byte[] sector00 = new byte[64 /*0x40*/];
    if (card.TransportKeyNumber.HasValue && card.Authenticate((byte) 0, card.TransportKeyNumber.Value, MifareKey.KeyA))
    {
      try
      {
        card.ReadBlock((byte) 0, (byte) 0)?.CopyTo((Array) sector00, 0);
        card.ReadBlock((byte) 0, (byte) 1)?.CopyTo((Array) sector00, 16 /*0x10*/);
        card.ReadBlock((byte) 0, (byte) 2)?.CopyTo((Array) sector00, 32 /*0x20*/);
        card.ReadBlock((byte) 0, (byte) 3)?.CopyTo((Array) sector00, 48 /*0x30*/);
        // Version 2 keeps the entries of sectors 17 and above in sector 0x10.
        byte[]? sector10 = null;
        if (((int) sector00[57] & 3) == 2 && card.Authenticate((byte) 16, card.TransportKeyNumber.Value, MifareKey.KeyA))
        {
          sector10 = new byte[64 /*0x40*/];
          for (byte block = 0; block < (byte) 4; ++block)
            card.ReadBlock((byte) 16, block)?.CopyTo((Array) sector10, block * 16);
        }
        madCard = MAD.AnalyseData(sector00, sector10);
      }
      catch
      {
        MifareMADCardExtension._log.Error("Échec lecture MAD");
      }
    }
    return madCard;
  }

  /// <summary>
  /// Authenticates sector 0 with the transport key, else with the alternate one. On the alternate
  /// path, each sector from 1 to 15 (39 for version 2) that authenticates gets the transport
  /// trailer, then sector 0 is authenticated again before its writes. Returns the new, empty MAD
  /// only when every write succeeded.
  /// </summary>
  public static MAD? InternalCreateMAD(
    this IMifareMADCard card,
    bool isMultiApplication,
    byte version,
    byte cps,
    byte[] keyB)
  {
    int num = 0;
    MAD data = new MAD(isMultiApplication, version, cps);
    if (card.TransportKeyNumber.HasValue)
    {
      num = card.Authenticate((byte) 0, card.TransportKeyNumber.Value, MifareKey.KeyA) ? 1 : 0;
      if (num == 0 && card.AltTransportKeyNumber.HasValue)
      {
        int num1 = card.Authenticate((byte) 0, card.AltTransportKeyNumber.Value, MifareKey.KeyA) ? 1 : 0;
        num = num1;
        if (num1 != 0)
        {
          for (byte block = 1; block < (version == (byte) 2 ? (byte) 40 : (byte) 16 /*0x10*/); ++block)
          {
            if (card.Authenticate(block, card.AltTransportKeyNumber.Value, MifareKey.KeyA))
              card.UpdateTrailler(block, TransportKeys.TransportTrailler);
          }
          card.Authenticate((byte) 0, card.AltTransportKeyNumber.Value, MifareKey.KeyA);
        }
      }
    }
    // num becomes nonzero only inside the HasValue branch, so TransportKeyNumber.Value is set when
    // sector 0x10 is authenticated below.
    if (num != 0)
    {
      // Sector 0 gets transport key A, the caller's key B, access values 0, 1 and 1 for the data
      // blocks and 6 for the trailer, with the MAD's byte 57 as GPB.
      Trailler keys = new Trailler()
      {
        KeyA = TransportKeys.KeyA,
        KeyB = keyB,
        AC0 = (byte) 0,
        AC1 = (byte) 1,
        AC2 = (byte) 1,
        ACT = (byte) 6,
        GPB = data.Sector00[57]
      };
      byte[] data1 = new byte[16 /*0x10*/];
      Array.Copy((Array) data.Sector00, 16 /*0x10*/, (Array) data1, 0, 16 /*0x10*/);
      byte[] data2 = new byte[16 /*0x10*/];
      Array.Copy((Array) data.Sector00, 32 /*0x20*/, (Array) data2, 0, 16 /*0x10*/);
      // Blocks 1 and 2 carry bytes 16 to 47 of the image (CRC, CPS and the 15 entries) and are
      // written before the trailer changes the sector's keys.
      num = card.UpdateBlock((byte) 0, (byte) 1, data1) && card.UpdateBlock((byte) 0, (byte) 2, data2) && card.UpdateTrailler((byte) 0, keys) ? 1 : 0;
      // Version 2 writes the rest of the directory to sector 0x10 under the same keys, with the
      // GPB 105 that AnalyseData checks there.
      if (num != 0 && version == (byte) 2)
      {
        keys.GPB = (byte) 105;
        num = card.Authenticate((byte) 16, card.TransportKeyNumber.Value, MifareKey.KeyA) && card.UpdateSector10(data) && card.UpdateTrailler((byte) 16, keys) ? 1 : 0;
      }
      if (num == 0)
        MifareMADCardExtension._log.Error("Échec mise à jour MAD");
    }
    else
      MifareMADCardExtension._log.Error("Échec authentification secteur 0");
    return num == 0 ? (MAD) null : data;
  }

  /// <summary>
  /// Lists, in directory order, the sectors whose entry equals id; a match at index 15 gives sector
  /// 17. Returns null when card.Mad is null and an empty list when nothing matches.
  /// </summary>
  public static List<byte>? FindSectorsById(this IMifareMADCard card, ushort id)
  {
    if (card.Mad == null)
      return (List<byte>) null;
    List<byte> sectorsById = new List<byte>();
    for (int index = 0; index < card.Mad.Directory.Length; ++index)
    {
      if ((int) card.Mad.Directory[index] == (int) id)
        sectorsById.Add((byte) (index < 15 ? index + 1 : index + 2));
    }
    return sectorsById;
  }

  /// <summary>
  /// Returns the last matching sector, or 0 when nothing matches or card.Mad is null. Every index
  /// maps to sector 1 or above, so 0 is never a match.
  /// </summary>
  public static byte FindSectorById(this IMifareMADCard card, ushort id)
  {
    if (card.Mad == null)
      return 0;
    byte sectorById = 0;
    for (int index = 0; index < card.Mad.Directory.Length; ++index)
    {
      if ((int) card.Mad.Directory[index] == (int) id)
        sectorById = (byte) (index < 15 ? index + 1 : index + 2);
    }
    return sectorById;
  }

  /// <summary>
  /// Writes blocks 0 to 2 of sector 0x10, the version 2 part of the directory; the sector must be
  /// authenticated.
  /// </summary>
  private static bool UpdateSector10(this IMifareMADCard card, MAD mad)
  {
    byte[] sector10 = mad.Sector10;
    return card.UpdateBlock((byte) 16, (byte) 0, sector10.Take(16).ToArray()) && card.UpdateBlock((byte) 16, (byte) 1, sector10.Skip(16).Take(16).ToArray()) && card.UpdateBlock((byte) 16, (byte) 2, sector10.Skip(32).Take(16).ToArray());
  }

  /// <summary>
  /// The entry changes in card.Mad first and stays changed even if the card writes fail. Sector 0
  /// is authenticated with key B under UpdateMadKeyNumber, and the Sector00 getter recomputes the
  /// CRC in block 1. Returns false when card.Mad is null.
  /// </summary>
  private static bool UpdateMAD(this IMifareMADCard card, byte sector, ushort id)
  {
    bool flag = false;
    if (card.Mad != null)
    {
      card.Mad.Directory[(int) sector < 16 /*0x10*/ ? (int) sector - 1 : (int) sector - 2] = id;
      if (card.UpdateMadKeyNumber.HasValue && card.Authenticate((byte) 0, card.UpdateMadKeyNumber.Value, MifareKey.KeyB))
      {
        byte[] data1 = new byte[16 /*0x10*/];
        Array.Copy((Array) card.Mad.Sector00, 16 /*0x10*/, (Array) data1, 0, 16 /*0x10*/);
        byte[] data2 = new byte[16 /*0x10*/];
        Array.Copy((Array) card.Mad.Sector00, 32 /*0x20*/, (Array) data2, 0, 16 /*0x10*/);
        flag = card.UpdateBlock((byte) 0, (byte) 1, data1) && card.UpdateBlock((byte) 0, (byte) 2, data2);
        // The entries of sectors 17 and above are kept in sector 0x10.
        if (flag && sector > (byte) 16)
          flag = card.Authenticate((byte) 16, card.UpdateMadKeyNumber.Value, MifareKey.KeyB) && card.UpdateSector10(card.Mad);
        if (!flag)
          MifareMADCardExtension._log.Error("Échec mise à jour MAD");
      }
      else
        MifareMADCardExtension._log.Error("Échec authentification secteur 0");
    }
    return flag;
  }

  /// <summary>
  /// Claims the first free sector: authenticates it with transport key A, writes the given trailer,
  /// authenticates with keyNumber and key, writes 48 bytes to blocks 0 to 2, then records id.
  /// Returns that sector, or 0 when none was written and recorded.
  /// </summary>
  public static byte AppendApplicationSector(
    this IMifareMADCard card,
    ushort id,
    Trailler trailler,
    byte keyNumber,
    MifareKey key,
    byte[] data)
  {
    byte num = 0;
    try
    {
      // data is padded with zeros to 48 bytes, and only the first 48 bytes of a longer array are
      // written.
      if (data == null)
        data = new byte[48 /*0x30*/];
      else if (data.Length < 48 /*0x30*/)
      {
        byte[] destinationArray = new byte[48 /*0x30*/];
        data.CopyTo((Array) destinationArray, 0);
        data = destinationArray;
      }
      List<byte>? sectorsById = card.FindSectorsById((ushort) 0);
      if (sectorsById != null && sectorsById.Count > 0 && card.TransportKeyNumber.HasValue)
      {
        do
        {
          byte sector = sectorsById[0];
          if (card.Authenticate(sector, card.TransportKeyNumber.Value, MifareKey.KeyA))
          {
            if (card.UpdateTrailler(sector, trailler))
            {
              if (card.Authenticate(sector, keyNumber, key))
              {
                byte[] data1 = new byte[16 /*0x10*/];
                Array.Copy((Array) data, 0, (Array) data1, 0, 16 /*0x10*/);
                byte[] data2 = new byte[16 /*0x10*/];
                Array.Copy((Array) data, 16 /*0x10*/, (Array) data2, 0, 16 /*0x10*/);
                byte[] data3 = new byte[16 /*0x10*/];
                Array.Copy((Array) data, 32 /*0x20*/, (Array) data3, 0, 16 /*0x10*/);
                if (card.UpdateBlock(sector, (byte) 0, data1) && card.UpdateBlock(sector, (byte) 1, data2) && card.UpdateBlock(sector, (byte) 2, data3))
                {
                  if (card.UpdateMAD(sector, id))
                    num = sector;
                  break;
                }
                // Each failure marks the sector with entry 1 so the next search for free sectors
                // skips it. For example, if sector 3 fails authentication it becomes 1 and sector
                // 4 is tried next. The loop stops if that marking fails.
                MifareMADCardExtension._log.Error<byte>("Écriture secteur {Sector} impossible", sector);
                if (!card.UpdateMAD(sector, (ushort) 1))
                  break;
              }
              else
              {
                MifareMADCardExtension._log.Error<byte>("Échec authentification après mise à jour du secteur {Sector}", sector);
                if (!card.UpdateMAD(sector, (ushort) 1))
                  break;
              }
            }
            else
            {
              MifareMADCardExtension._log.Error<byte>("Impossible de modifier le trailer du secteur {Sector}", sector);
              if (!card.UpdateMAD(sector, (ushort) 1))
                break;
            }
          }
          else
          {
            MifareMADCardExtension._log.Error<byte>("Échec authentification avant mise à jour du secteur {Sector}", sector);
            if (!card.UpdateMAD(sector, (ushort) 1))
              break;
          }
          // UpdateMAD changed card.Mad, so the search is run again rather than taking the next
          // list item.
          sectorsById = card.FindSectorsById((ushort) 0);
        }
        while (sectorsById != null && sectorsById.Count > 0);
      }
      else
        MifareMADCardExtension._log.Error("Plus de secteur libre");
    }
    catch (Exception ex)
    {
      MifareMADCardExtension._log.Error<Exception>("Exception dans AppendApplicationSector", ex);
    }
    return num;
  }

  /// <summary>
  /// Frees a sector whose entry is not 0, 1 or 5: restores the transport trailer, sets the entry to
  /// 0, then zeroes blocks 0 to 2. An entry of 0 returns true without touching the card, while
  /// other entries are refused and logged when TransportKeyNumber is missing.
  /// </summary>
  public static bool RemoveApplicationSector(
    this IMifareMADCard card,
    byte sector,
    byte keyNumber,
    MifareKey key)
  {
    bool flag = false;
    try
    {
      if (card.Mad != null)
      {
        ushort num = card.Mad.Directory[(int) sector < 16 /*0x10*/ ? (int) sector - 1 : (int) sector - 2];
        if (card.TransportKeyNumber.HasValue && (int) num != 0 && (int) num != 1 && (int) num != 5)
        {
          if (card.Authenticate(sector, keyNumber, key))
          {
            // If the trailer write fails, a successful authentication with transport key A lets
            // the removal go on instead.
            int num1 = !card.UpdateTrailler(sector, TransportKeys.TransportTrailler) ? 0 : 1;
            if (num1 == 0)
              num1 = !card.Authenticate(sector, card.TransportKeyNumber.Value, MifareKey.KeyA) ? 0 : 1;
            if (num1 != 0)
            {
              if (card.UpdateMAD(sector, (ushort) 0))
              {
                // UpdateMAD authenticated sector 0, so this sector is authenticated again, now
                // with the transport trailer's key A, before its blocks are zeroed.
                if (card.Authenticate(sector, card.TransportKeyNumber.Value, MifareKey.KeyA))
                {
                  byte[] data = new byte[16 /*0x10*/];
                  flag = card.UpdateBlock(sector, (byte) 0, data) && card.UpdateBlock(sector, (byte) 1, data) && card.UpdateBlock(sector, (byte) 2, data);
                  if (!flag)
                    MifareMADCardExtension._log.Error<byte>("Échec effacement du secteur {Sector}", sector);
                }
                else
                  MifareMADCardExtension._log.Error<byte>("Échec authentification après libération du secteur {Sector}", sector);
              }
            }
            else
              MifareMADCardExtension._log.Error<byte>("Impossible de modifier le trailer du secteur {Sector}", sector);
          }
          else
            MifareMADCardExtension._log.Error<byte>("Échec authentification avant libération du secteur {Sector}", sector);
        }
        else if ((int) num == 0)
          flag = true;
        else
          MifareMADCardExtension._log.Error<byte, ushort>("Impossible de libérer le secteur {Sector} : AID = {AID}", sector, num);
      }
    }
    catch (Exception ex)
    {
      MifareMADCardExtension._log.Error<Exception>("Exception dans RemoveApplicationSector", ex);
    }
    return flag;
  }

  /// <summary>
  /// Removes the first sector carrying id again and again until none is left or a removal fails.
  /// Removal through UpdateMAD sets the entry to 0 in card.Mad, so the next search moves on.
  /// Returns true when no sector carries id, including when card.Mad is null.
  /// </summary>
  public static bool RemoveApplicationSectorsById(
    this IMifareMADCard card,
    ushort id,
    byte keyNumber,
    MifareKey key)
  {
    List<byte> sectorsById;
    bool flag = true;
    do
    {
      sectorsById = card.FindSectorsById(id);
      if (sectorsById != null && sectorsById.Count > 0)
        flag = card.RemoveApplicationSector(sectorsById[0], keyNumber, key);
    }
    while (flag && sectorsById != null && sectorsById.Count != 0);
    return flag;
  }

  /// <summary>
  /// Releases the directory only when every entry is 0 or 1. It zeroes blocks 1 and 2 of sector 0
  /// under the given key, then writes a trailer whose GPB of 105 makes a later AnalyseData return
  /// null. If that trailer write fails, the result is whether transport key A authenticates sector
  /// 0.
  /// </summary>
  public static bool ReleaseMad(this IMifareMADCard card, byte keyNumber, MifareKey key)
  {
    bool data = false;
    if (card.Mad != null)
    {
      data = ((IEnumerable<ushort>) card.Mad.Directory).All<ushort>((Func<ushort, bool>) (a => (int) a == 0 || (int) a == 1));
      if (data)
      {
        byte[] numArray = new byte[16 /*0x10*/];
        data = card.Authenticate((byte) 0, keyNumber, key) && card.UpdateBlock((byte) 0, (byte) 1, numArray) && card.UpdateBlock((byte) 0, (byte) 2, numArray);
        if (data)
        {
          data = card.UpdateTrailler((byte) 0, TransportKeys.TransportTraillerMADSector);
          if (!data)
          {
            if (card.TransportKeyNumber.HasValue)
              data = card.Authenticate((byte) 0, card.TransportKeyNumber.Value, MifareKey.KeyA);
          }
        }
      }
      else
        MifareMADCardExtension._log.Error<int>("Impossible de libérer la MAD car {Count} secteurs sont utilisé", ((IEnumerable<ushort>) card.Mad.Directory).Count<ushort>((Func<ushort, bool>) (c => (int) c != 0 && (int) c != 1)));
    }
    return data;
  }
}
