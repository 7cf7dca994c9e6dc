using VellaRio.PcSc;
using VirtualCard;

namespace VellaRio.Tests;

/// <summary>
/// A virtual card in "Virtual PCD 00 00" and the PcScCardReader that sees it, as pcscd and vpcd
/// give them (tests/run.sh starts pcscd).
/// </summary>
public sealed class CardSession : IDisposable
{
    public const string ReaderName = "Virtual PCD 00 00";

    public CardSession(bool ultralight = false, ICardValidator? validator = null, bool fourK = false)
    {
        Card = new VirtualMifareCard(VirtualMifareCard.RandomUid(ultralight ? 7 : 4), ultralight, fourK);
        Reader = new PcScCardReader(ReaderName, [fourK ? new FourKProvider() : new MifarePcScCardProvider(), new MifareUltraLightPcScCardProvider()]) { CardValidator = validator };
        Reader.Open();
        Card.Start();
        Wait(Reader, present: true);
    }

    public VirtualMifareCard Card { get; }

    public PcScCardReader Reader { get; }

    public MifareCard Mifare => (MifareCard)Reader.Card;

    /// <summary>
    /// Polls the reader until the card is present (or gone), as a caller of WaitStatusChange does.
    /// </summary>
    public static void Wait(ICardReader reader, bool present)
    {
        var end = DateTime.Now.AddSeconds(10);
        while (reader.CardPresent != present && DateTime.Now < end)
            reader.WaitStatusChange(500);
        Assert.Equal(present, reader.CardPresent);
    }

    /// <summary>
    /// Only an ASK RDR4x7 reader makes a MifareCard of a 4K card; the virtual reader is taken for one.
    /// </summary>
    private sealed class FourKProvider : IPcScCardProvider
    {
        public bool CheckAtr(byte[] atr, string readerName, out GenericCard? card) => new MifarePcScCardProvider().CheckAtr(atr, "ASK RDR4x7", out card);
    }

    public void Dispose()
    {
        Card.Stop();
        // Waits until pcscd has seen the card go, so that the next test finds the reader empty.
        Reader.Open();
        Wait(Reader, present: false);
        Reader.Close();
    }
}
