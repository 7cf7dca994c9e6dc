/*
 * Simulates a Mifare card in memory for the MAD logic: keys go into numbered slots, Authenticate
 * opens one sector at a time by comparing a slot's key with that sector's trailer, and reads and
 * writes work only on the open sector. CreateMad passes the work to InternalCreateMAD and keeps
 * its result in Mad, null on failure.
 */
using VellaRio.Mifare;

namespace VellaRio.Tests;

/// <summary>
/// An in-memory IMifareMADCard: a factory card of 40 sectors (of 4 blocks here) whose writes to
/// some sectors fail.
/// </summary>
public class MemoryMadCard : IMifareMADCard
{
    private readonly Dictionary<byte, byte[]> _keys = [];
    private int _sector = -1;

    public MemoryMadCard()
    {
        // 160 blocks make 40 sectors of 4, and block 3 of each is a trailer holding AltKeyA, four
        // access bytes and AltKeyB, so TransportKeys.KeyA alone cannot open a fresh card.
        for (int i = 0; i < 160; i++)
            Blocks[i] = i % 4 == 3 ? [.. TransportKeys.AltKeyA, 0xFF, 0x07, 0x80, 0x69, .. TransportKeys.AltKeyB] : new byte[16];
    }

    public byte[][] Blocks { get; } = new byte[160][];

    public HashSet<byte> FailingSectors { get; } = [];

    public byte? TransportKeyNumber { get; set; }

    public byte? AltTransportKeyNumber { get; set; }

    public byte? UpdateMadKeyNumber { get; set; }

    public MAD? Mad { get; set; }

    public void LoadKey(byte keyNumber, byte[] value) => _keys[keyNumber] = value;

    public bool Authenticate(byte sector, byte keyNumber, MifareKey key)
    {
        var trailer = Blocks[sector * 4 + 3];
        // Key A is the trailer's first 6 bytes and key B the bytes from index 10; a failed attempt
        // resets _sector to -1, which closes any sector opened before.
        _sector = _keys.TryGetValue(keyNumber, out var value) && (key == MifareKey.KeyA ? trailer.Take(6) : trailer.Skip(10)).SequenceEqual(value) ? sector : -1;
        return _sector == sector;
    }

    public byte[] ReadBlock(byte sector, byte block) => sector == _sector ? Blocks[sector * 4 + block] : null!;

    public bool UpdateBlock(byte sector, byte block, byte[] data)
    {
        // A write fails when the sector is not the open one or is listed in FailingSectors.
        if (sector != _sector || FailingSectors.Contains(sector))
            return false;
        Blocks[sector * 4 + block] = data;
        return true;
    }

    public bool UpdateTrailler(byte sector, Trailler trailler) => UpdateBlock(sector, 3, trailler.Image);

    public bool CreateMad(bool isMultiApplication, byte version, byte cps, byte[] keyB)
    {
        Mad = this.InternalCreateMAD(isMultiApplication, version, cps, keyB);
        return Mad != null;
    }
}
