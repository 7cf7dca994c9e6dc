/*
 * Tests the Mifare building blocks without a reader: the CRC, the trailer's byte image, MAD
 * encoding and parsing with its error cases, how providers choose a card class from the ATR and
 * reader name, and the MAD operations on a MemoryMadCard whose failing sectors refuse writes.
 */
using System.Text;
using VellaRio.Mifare;
using VellaRio.PcSc;

namespace VellaRio.Tests;

public class MifareRulesTests
{
    private static readonly byte[] ClassicAtr = [0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A];

    /// <summary>
    /// Builds a 20-byte ATR from ClassicAtr with indexes 13 and 14 replaced by the value, high byte
    /// first: Atr(0xFFA0) puts 0xFF and then 0xA0 there.
    /// </summary>
    private static byte[] Atr(int standard) => [.. ClassicAtr.Take(13), (byte)(standard >> 8), (byte)standard, .. ClassicAtr.Skip(15)];

    [Fact]
    public void Crc8IsTheMadCrc()
    {
        Assert.Equal(0x99, Crc8.GetCrc(Encoding.ASCII.GetBytes("123456789")));
        // The offset and length overload over "123456789" inside "x…y" (offset 1, length 9) gives
        // the same value as the whole string.
        Assert.Equal(0x99, Crc8.GetCrc(Encoding.ASCII.GetBytes("x123456789y"), 1, 9));
        Assert.Equal(Crc8.GetCrc([1, 2, 3], 0, 3, 0xC7), Crc8.GetCrc([1, 2, 3, 4], 3));
    }

    private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");

    [Fact]
    public void TraillerImagePacksTheAccessBits()
    {
        // The 16-byte image is key A, three access bytes, the GPB and key B; the second trailer
        // shows how AC0–AC2, ACT and GPB change the middle four bytes.
        Assert.Equal("A0A1A2A3A4A5FF078000B0B1B2B3B4B5", Hex(TransportKeys.TransportTrailler.Image));
        var mad = new Trailler { KeyA = TransportKeys.KeyA, KeyB = TransportKeys.KeyB, AC0 = 0, AC1 = 1, AC2 = 1, ACT = 6, GPB = 0xC1 };
        Assert.Equal("A0A1A2A3A4A5796788C1B0B1B2B3B4B5", Hex(mad.Image));
    }

    [Fact]
    public void MadSectorsAreAnalysedBack()
    {
        // Encoding and then parsing a version 1 MAD keeps the multi-application flag, the version,
        // the CPS and every directory entry.
        var mad = new MAD(true, 1, 0x05);
        mad.Directory[0] = 0x4242;
        mad.Directory[14] = 0x0001;
        var sector00 = mad.Sector00;
        var read = MAD.AnalyseData(sector00, null!)!;
        Assert.Equal((true, 1, 5), (read.IsMultiApplication, read.Version, read.CPS));
        Assert.Equal(mad.Directory, read.Directory);

        // Version 2 keeps entries such as index 37 in Sector10; parsing throws ArgumentException
        // when that sector is missing and FormatException once a byte of it is flipped.
        var v2 = new MAD(false, 2, 0x01);
        v2.Directory[37] = 0x1234;
        var sector10 = v2.Sector10;
        sector10[57] = 105;
        Assert.Equal(0x1234, MAD.AnalyseData(v2.Sector00, sector10)!.Directory[37]);
        Assert.Throws<ArgumentException>(() => MAD.AnalyseData(v2.Sector00, null!));
        sector10[5] ^= 1;
        Assert.Throws<FormatException>(() => MAD.AnalyseData(v2.Sector00, sector10));

        // A flipped byte in sector 0 raises FormatException; two other values at index 57 make
        // AnalyseData return null instead, and a 48-byte zero buffer raises RankException.
        sector00[20] ^= 1;
        Assert.Throws<FormatException>(() => MAD.AnalyseData(sector00, null!));
        sector00[57] = 105;
        Assert.Null(MAD.AnalyseData(sector00, null!));
        sector00[57] = 0x41;
        Assert.Null(MAD.AnalyseData(sector00, null!));
        Assert.Throws<RankException>(() => MAD.AnalyseData(new byte[48], null!));
        // The constructor rejects version 3 and a CPS of 0x10.
        Assert.Throws<ArgumentOutOfRangeException>(() => new MAD(true, 3, 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => new MAD(true, 1, 0x10));
    }

    [Fact]
    public void ProvidersChooseTheCardClassFromTheAtrAndReader()
    {
        var mifare = new MifarePcScCardProvider();
        // The class depends on both the ATR and the reader name: Atr(2) is accepted from an ASK
        // RDR4x7 reader but refused from the virtual one.
        Assert.True(mifare.CheckAtr(Atr(1), "Virtual PCD 00 00", out var card));
        Assert.IsType<MifareCard>(card);
        Assert.True(mifare.CheckAtr(Atr(2), "ASK RDR4x7 0", out card));
        Assert.IsType<AskRdr4x7MifareCard>(card);
        Assert.True(mifare.CheckAtr(Atr(0), "ASK LoGO 0", out card));
        Assert.IsType<AskLoGOMifareCard>(card);
        Assert.True(mifare.CheckAtr(Atr(0xFFA0), "SpringCard CrazyWriter", out card));
        Assert.IsType<CrazyWriterMifareCard>(card);
        Assert.True(mifare.CheckAtr(Atr(0xFF88), "ACS ACR122U", out card));
        Assert.IsType<MifareCard>(card);
        Assert.False(mifare.CheckAtr(Atr(2), "Virtual PCD 00 00", out card));
        Assert.False(mifare.CheckAtr(Atr(3), "Virtual PCD 00 00", out card));
        // An ATR that is one byte short or long, or has a changed byte at index 8, is refused and
        // card comes back null.
        Assert.False(mifare.CheckAtr([.. Atr(1).Take(19)], "Virtual PCD 00 00", out card));
        Assert.False(mifare.CheckAtr([.. Atr(1), 0], "Virtual PCD 00 00", out card));
        var badRid = Atr(1);
        badRid[8] = 1;
        Assert.False(mifare.CheckAtr(badRid, "Virtual PCD 00 00", out card));
        Assert.Null(card);

        // Atr(3) belongs to the Ultralight provider, which refuses Atr(1) and a null ATR.
        var ultralight = new MifareUltraLightPcScCardProvider();
        Assert.True(ultralight.CheckAtr(Atr(3), "ASK LoGO 0", out card));
        Assert.IsType<MifareUltraLightCard>(card);
        Assert.False(ultralight.CheckAtr(Atr(1), "Virtual PCD 00 00", out card));
        Assert.False(ultralight.CheckAtr(null!, "Virtual PCD 00 00", out card));
    }

    private static MemoryMadCard CardWithMad()
    {
        // Slots 1 and 2 hold the transport keys and slot 3 holds KeyB for MAD updates; the version
        // 1 MAD is written with KeyB as its key B.
        var card = new MemoryMadCard { TransportKeyNumber = 1, AltTransportKeyNumber = 2, UpdateMadKeyNumber = 3 };
        card.LoadKey(1, TransportKeys.KeyA);
        card.LoadKey(2, TransportKeys.AltKeyA);
        card.LoadKey(3, TransportKeys.KeyB);
        Assert.True(card.CreateMad(true, 1, 1, TransportKeys.KeyB));
        return card;
    }

    [Fact]
    public void MadCreationFailsWithoutAKeyOrAWrite()
    {
        // Only key A is loaded, and it does not match the fresh card's AltKeyA trailers, so
        // creation fails and no MAD can be read; with both keys loaded, a failing sector 0 still
        // makes creation fail.
        var card = new MemoryMadCard { TransportKeyNumber = 1 };
        card.LoadKey(1, TransportKeys.KeyA);
        Assert.False(card.CreateMad(true, 1, 1, TransportKeys.KeyB));
        Assert.Null(card.ReadMAD());
        card = new MemoryMadCard { TransportKeyNumber = 1, AltTransportKeyNumber = 2 };
        card.LoadKey(1, TransportKeys.KeyA);
        card.LoadKey(2, TransportKeys.AltKeyA);
        card.FailingSectors.Add(0);
        Assert.False(card.CreateMad(true, 1, 1, TransportKeys.KeyB));
    }

    [Fact]
    public void AppendSkipsASectorThatCannotBeWritten()
    {
        var card = CardWithMad();
        // Sector 1 refuses writes, so the append moves on to sector 2 and marks sector 1 with ID 1
        // in Directory[0]; Directory[i] is the entry for sector i + 1.
        card.FailingSectors.Add(1);
        var trailler = new Trailler { KeyA = TransportKeys.KeyA, KeyB = TransportKeys.KeyB, ACT = 4 };
        Assert.Equal(2, card.AppendApplicationSector(0x4242, trailler, 1, MifareKey.KeyA, new byte[60]));
        Assert.Equal(1, card.Mad!.Directory[0]);
        Assert.Equal(0x4242, card.Mad.Directory[1]);
        // Sector 1 is marked 1, never freed nor counted as used by ReleaseMad.
        Assert.False(card.RemoveApplicationSector(1, 1, MifareKey.KeyA));
        Assert.True(card.RemoveApplicationSector(3, 1, MifareKey.KeyA));

        // With every entry set to ID 5, no free sector is left and append returns 0; removing ID 5
        // and releasing the MAD both return false.
        for (int i = 0; i < card.Mad.Directory.Length; i++)
            card.Mad.Directory[i] = 5;
        Assert.Equal(0, card.AppendApplicationSector(0x4242, trailler, 1, MifareKey.KeyA, null!));
        Assert.False(card.RemoveApplicationSectorsById(5, 1, MifareKey.KeyA));
        Assert.False(card.ReleaseMad(3, MifareKey.KeyB));
    }

    [Fact]
    public void VersionTwoKeepsSectorsAbove16InSector10()
    {
        byte[] madB = [0x11, 0x22, 0x33, 0x44, 0x55, 0x66];
        var card = new MemoryMadCard { TransportKeyNumber = 1, AltTransportKeyNumber = 2, UpdateMadKeyNumber = 3 };
        card.LoadKey(1, TransportKeys.KeyA);
        card.LoadKey(2, TransportKeys.AltKeyA);
        card.LoadKey(3, madB);
        Assert.True(card.CreateMad(true, 2, 1, madB));
        // Version 2 gives a 38-entry directory on this 40-sector card.
        Assert.Equal(38, card.Mad!.Directory.Length);
        for (byte sector = 1; sector < 16; sector++)
            card.FailingSectors.Add(sector);
        var trailler = new Trailler { KeyA = TransportKeys.KeyA, KeyB = TransportKeys.KeyB, ACT = 4 };
        // Sectors 1 to 15 cannot be written, so the application gets sector 17, past sector 0x10.
        Assert.Equal(17, card.AppendApplicationSector(0x4242, trailler, 1, MifareKey.KeyA, null!));
        // Creating the MAD reset the trailer of the last sector, 39, to the transport image.
        Assert.Equal(TransportKeys.TransportTrailler.Image, card.Blocks[39 * 4 + 3]);

        // Reloading the MAD from the card checks what was written rather than the copy in memory:
        // sector 17 for the application, 15 sectors marked 1, and sector 39 among the free ones.
        card.Mad = card.ReadMAD();
        Assert.Equal([17], card.FindSectorsById(0x4242));
        Assert.Equal(15, card.FindSectorsById(1)!.Count);
        Assert.Equal(39, card.FindSectorsById(0)!.Last());
    }

    [Fact]
    public void MadUpdateFailsWithoutTheMadKey()
    {
        // Nothing is released when sector 0 does not open with the key given.
        Assert.False(CardWithMad().ReleaseMad(2, MifareKey.KeyB));
        // Slot 2 holds AltKeyA, which does not open sector 0 under the MAD's key B, so the
        // directory update fails and append returns 0.
        var card = CardWithMad();
        card.UpdateMadKeyNumber = 2;
        var trailler = new Trailler { KeyA = TransportKeys.KeyA, KeyB = TransportKeys.KeyB, ACT = 4 };
        Assert.Equal(0, card.AppendApplicationSector(0x4242, trailler, 1, MifareKey.KeyA, null!));
        // The directory in memory keeps the entry that could not be written.
        Assert.Equal(0x4242, card.Mad!.Directory[0]);
    }
}
