/*
 * Tests the PC/SC card reader against the virtual reader and simulated cards that CardSession
 * provides. The tests cover reader listing, a failed open, insertion and removal, the validator's
 * effect, and Mifare block access behind loaded keys. One test stops the pcscd service and starts
 * it again, which changes the whole machine, so it waits for the virtual reader to come back
 * before returning. The Mifare tests check the card's answers against the simulated card's Blocks
 * array, so expected indices follow the sector layout.
 */
using VellaRio.Mifare;
using VellaRio.PcSc;

namespace VellaRio.Tests;

public class PcScCardReaderTests
{
    /// <summary>
    /// A validator that rejects every card, so a test can have a card present that is not counted
    /// as valid.
    /// </summary>
    private class Refuse : ICardValidator
    {
        public bool IsValidCard(ICard card) => false;
    }

    [Fact]
    public void InstalledReadersListsTheVirtualReader()
    {
        // Passes only when the virtual reader is set up on the machine and the service is running.
        Assert.Contains(CardSession.ReaderName, PcScCardReader.InstalledReaders);
    }

    [Fact]
    public void InstalledReadersIsNullWithoutThePcScService()
    {
        // The exit code is ignored; the wait below decides when the service is gone.
        Run("pkill", "-x pcscd");
        try
        {
            // Polls every 100 ms, at most 50 times (about 5 s), while pgrep still matches. pgrep
            // exits 0 on a match. -r S,R,D counts only processes in those run states, so a zombie
            // left behind does not keep the loop going.
            for (int i = 0; i < 50 && Run("pgrep", "-r S,R,D -x pcscd") == 0; i++)
                Thread.Sleep(100);
            Assert.Null(PcScCardReader.InstalledReaders);
        }
        finally
        {
            // Restarting in finally gives later tests the service even when the assertion fails.
            Run("pcscd", "");
            // A null list means the service is not up yet; ?. with ?? false treats that as not
            // ready and keeps waiting, up to about 5 s.
            for (int i = 0; i < 50 && !(PcScCardReader.InstalledReaders?.Contains(CardSession.ReaderName) ?? false); i++)
                Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Starts the command directly, not through a shell, blocks until it exits and returns its exit
    /// code. The ! is there because Process.Start can return null.
    /// </summary>
    private static int Run(string command, string arguments)
    {
        using var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(command, arguments) { UseShellExecute = false });
        process!.WaitForExit();
        return process.ExitCode;
    }

    [Fact]
    public void OpenOfAReaderThatIsNotConnectedThrows()
    {
        // The name matches no installed reader, and the provider list is empty.
        var reader = new PcScCardReader("Absent 00 00", []);
        // Assert.Throws needs the exact type, so Open must throw a plain Exception, not a
        // subclass, and must leave the reader closed.
        var ex = Assert.Throws<Exception>(reader.Open);
        Assert.Equal("Le lecteur de carte 'Absent 00 00' n'est pas connecté.", ex.Message);
        Assert.False(reader.IsOpen);
    }

    [Fact]
    public void WaitStatusChangeReportsInsertionAndRemoval()
    {
        var session = new CardSession();
        Assert.True(session.Reader.ValidCardPresent);
        Assert.IsType<MifareCard>(session.Reader.Card);
        Assert.Equal(0x6A, session.Reader.ATR[19]);
        // Stopping the simulated card is a removal; once the reader reports it, Card and ATR are
        // both cleared.
        session.Card.Stop();
        CardSession.Wait(session.Reader, present: false);
        Assert.Null(session.Reader.Card);
        Assert.Null(session.Reader.ATR);
        session.Reader.Close();
    }

    [Fact]
    public void CardInUseByAnotherReaderIsSeen()
    {
        using var session = new CardSession();
        // A second reader on the same name, opened while the session's reader already holds the
        // card, must still see it and build a Mifare card.
        var other = new PcScCardReader(CardSession.ReaderName, [new MifarePcScCardProvider()]);
        other.Open();
        CardSession.Wait(other, present: true);
        Assert.IsType<MifareCard>(other.Card);
        other.Close();
    }

    [Fact]
    public void ValidatorThatRefusesLeavesValidCardPresentFalse()
    {
        // The refusal only clears ValidCardPresent; the card object is still built and kept.
        using var session = new CardSession(validator: new Refuse());
        Assert.False(session.Reader.ValidCardPresent);
        Assert.NotNull(session.Reader.Card);
    }

    [Fact]
    public void MifareCardReadsAndWritesBlocks()
    {
        using var session = new CardSession();
        var card = session.Mifare;
        // SerialNumber is the first four UID bytes in reverse order.
        Assert.Equal(Enumerable.Reverse(session.Card.Uid.Take(4)), card.SerialNumber);

        // Authenticate takes a sector, a key slot and a key type. Slot 1 holds a key the card
        // rejects, and slot 2 holds the one it accepts.
        card.LoadKey(1, [1, 2, 3, 4, 5, 6]);
        card.LoadKey(2, TransportKeys.AltKeyA);
        Assert.False(card.Authenticate(1, 1, MifareKey.KeyA));
        Assert.True(card.Authenticate(1, 2, MifareKey.KeyA));
        Assert.Equal(new byte[16], card.ReadBlock(1, 0));
        byte[] data = [.. Enumerable.Range(1, 16).Select(i => (byte)i)];
        Assert.True(card.UpdateBlock(1, 2, data));
        Assert.Equal(data, card.ReadBlock(1, 2));
        // Outside the sector last authenticated the card refuses.
        Assert.Null(card.ReadBlock(2, 0));
        Assert.False(card.UpdateBlock(2, 0, data));
        // Powered again, the card has forgotten the authentication.
        Assert.True(card.Reset());
        Assert.Null(card.ReadBlock(1, 2));
        Assert.True(card.Authenticate(1, 2, MifareKey.KeyA));

        // In sector 1 (blocks 4 to 7) the trailer is its last block: 1 × 4 + 3 = 7. Once the
        // transport trailer is written, the old key A fails and TransportKeys.KeyB authenticates.
        Assert.True(card.UpdateTrailler(1, TransportKeys.TransportTrailler));
        Assert.Equal(TransportKeys.TransportTrailler.Image, session.Card.Blocks[7]);
        Assert.False(card.Authenticate(1, 2, MifareKey.KeyA));
        card.LoadKey(3, TransportKeys.KeyB);
        Assert.True(card.Authenticate(1, 3, MifareKey.KeyB));
    }

    [Fact]
    public void FourKCardAddressesItsLargeSectors()
    {
        using var session = new CardSession(fourK: true);
        var card = session.Mifare;
        card.LoadKey(1, TransportKeys.AltKeyA);
        byte[] data = [.. Enumerable.Range(1, 16).Select(i => (byte)i)];
        // Sector 33 is blocks 144 to 159, its trailer the last of them.
        Assert.True(card.Authenticate(33, 1, MifareKey.KeyA));
        Assert.True(card.UpdateBlock(33, 14, data));
        Assert.Equal(data, session.Card.Blocks[158]);
        Assert.Equal(data, card.ReadBlock(33, 14));
        Assert.True(card.UpdateTrailler(33, TransportKeys.TransportTrailler));
        Assert.Equal(TransportKeys.TransportTrailler.Image, session.Card.Blocks[159]);
    }

    [Fact]
    public void KeyLoadedAgainUnderItsNumberIsUsed()
    {
        using var session = new CardSession();
        var card = session.Mifare;
        // Loading a new key into slot 0 replaces the old one; authentication uses whatever the
        // slot holds now.
        card.LoadKey(0, TransportKeys.AltKeyA);
        Assert.True(card.Authenticate(1, 0, MifareKey.KeyA));
        card.LoadKey(0, [1, 2, 3, 4, 5, 6]);
        Assert.False(card.Authenticate(1, 0, MifareKey.KeyA));
    }

    [Fact]
    public void UltralightCardGivesItsSevenByteSerialNumber()
    {
        using var session = new CardSession(ultralight: true);
        var card = Assert.IsType<MifareUltraLightCard>(session.Reader.Card);
        // Unlike the Mifare card, the full seven-byte UID is given in its own order.
        Assert.Equal(session.Card.Uid, card.SerialNumber);
    }
}
