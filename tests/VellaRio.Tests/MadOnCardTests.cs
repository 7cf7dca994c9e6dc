/*
 * Takes a MAD through its whole life on the simulated Mifare card of a CardSession: creation, two
 * application sectors, removal one at a time and by ID, and release back to the transport trailer
 * of the MAD sector.
 */
using VellaRio.Mifare;

namespace VellaRio.Tests;

public class MadOnCardTests
{
    /// <summary>
    /// Key slot numbers used with LoadKey: transport key A, alternate transport key A, the MAD's
    /// key B and the application's key B.
    /// </summary>
    private const byte Transport = 1, Alt = 2, MadKeyB = 3, AppKey = 4;
    private static readonly byte[] MadB = [0x11, 0x22, 0x33, 0x44, 0x55, 0x66];
    private static readonly byte[] AppB = [0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F];
    private static readonly Trailler AppTrailler = new() { KeyA = TransportKeys.KeyA, KeyB = AppB, ACT = 4 };

    [Fact]
    public void MadIsCreatedFilledAndReleasedOnAFactoryCard()
    {
        using var session = new CardSession();
        var card = session.Mifare;
        card.LoadKey(Transport, TransportKeys.KeyA);
        card.LoadKey(Alt, TransportKeys.AltKeyA);
        card.LoadKey(MadKeyB, MadB);
        card.LoadKey(AppKey, AppB);
        card.UpdateMadKeyNumber = MadKeyB;
        // Without TransportKeyNumber set, creation fails even though every key is loaded.
        Assert.False(card.CreateMad(true, 1, 1, MadB));

        card.TransportKeyNumber = Transport;
        card.AltTransportKeyNumber = Alt;
        Assert.Null(card.ReadMAD());
        Assert.True(card.CreateMad(true, 1, 1, MadB));
        // Every other sector was reset to the transport trailer.
        Assert.Equal(TransportKeys.TransportTrailler.Image, session.Card.Blocks[15 * 4 + 3]);
        var mad = card.ReadMAD();
        Assert.NotNull(mad);
        Assert.True(mad!.IsMultiApplication);
        Assert.Equal(1, mad.Version);
        Assert.All(mad.Directory, id => Assert.Equal(0, id));

        // Each append takes the next free sector, 1 then 2, and null data is accepted; [1, 2, 3]
        // is padded with zeros to 16 bytes in sector 1 block 0 (Blocks[4]).
        Assert.Equal(1, card.AppendApplicationSector(0x4242, AppTrailler, AppKey, MifareKey.KeyB, [1, 2, 3]));
        Assert.Equal(2, card.AppendApplicationSector(0x4242, AppTrailler, AppKey, MifareKey.KeyB, null!));
        Assert.Equal(new byte[] { 1, 2, 3 }.Concat(new byte[13]), session.Card.Blocks[4]);
        Assert.Equal(0x4242, card.ReadMAD()!.Directory[0]);
        Assert.Equal(2, card.FindSectorById(0x4242));
        Assert.Equal([1, 2], card.FindSectorsById(0x4242));
        // ReleaseMad refuses while sectors are still listed in the directory.
        Assert.False(card.ReleaseMad(MadKeyB, MifareKey.KeyB));

        // Removing a sector zeroes its data block and drops it from the ID's sectors.
        Assert.True(card.RemoveApplicationSector(1, AppKey, MifareKey.KeyB));
        Assert.Equal([2], card.FindSectorsById(0x4242));
        Assert.Equal(new byte[16], session.Card.Blocks[4]);
        Assert.True(card.RemoveApplicationSectorsById(0x4242, AppKey, MifareKey.KeyB));
        Assert.Empty(card.FindSectorsById(0x4242));
        Assert.Equal(0, card.ReadMAD()!.Directory[1]);

        Assert.True(card.ReleaseMad(MadKeyB, MifareKey.KeyB));
        Assert.Null(card.ReadMAD());
        Assert.Equal(TransportKeys.TransportTraillerMADSector.Image, session.Card.Blocks[3]);
    }
}
