/*
 * Checks the Evolis SDK card printer wrapper against a VirtualPrinter that each test assigns to
 * Evolis.Evolis.Printer. A test tunes the virtual printer's info, ribbon, state and failing calls,
 * then opens an EvolisSdkV3CardPrinter by that printer's name. It then reads back what the virtual
 * printer recorded: the layers of the last card, the eject, reject and print counters, the trays
 * and the commands, along with the wrapper's French LastError text. The contactless tests add a
 * reader and an ICardFactory that must see the card before it is printed.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Evolis;
using VellaRio.EvolisSdkV3;
using VellaRio.PcSc;

namespace VellaRio.Tests;

public class EvolisPrinterTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test replaces the printer left by the
    /// one before and starts from fresh counters and settings.
    /// </summary>
    private readonly VirtualPrinter _printer = Evolis.Evolis.Printer = new VirtualPrinter();

    private string Name => _printer.Info.name;

    /// <summary>
    /// A face with a black, a dark grey (4,4,4), a grey (5,5,5) and a red area.
    /// </summary>
    private static Bitmap Face()
    {
        // Four 10-pixel columns on a 40×10 bitmap: black at x 0–9, (4,4,4) at 10–19, (5,5,5) at
        // 20–29 and red at 30–39; the layer checks sample x = 5, 15, 25 and 35, one point per
        // column.
        var face = new Bitmap(40, 10);
        using var g = Graphics.FromImage(face);
        g.Clear(Color.Red);
        g.FillRectangle(Brushes.Black, 0, 0, 10, 10);
        using (var dark = new SolidBrush(Color.FromArgb(4, 4, 4)))
            g.FillRectangle(dark, 10, 0, 10, 10);
        using (var grey = new SolidBrush(Color.FromArgb(5, 5, 5)))
            g.FillRectangle(grey, 20, 0, 10, 10);
        return face;
    }

    /// <summary>
    /// Decodes the bytes recorded for one face and layer of the last card; the dictionary lookup
    /// throws if that layer was never sent.
    /// </summary>
    private Bitmap Layer(CardFace face, string layer) => new(new MemoryStream(_printer.LastCard[(face, layer)]));

    private EvolisSdkV3CardPrinter OpenPrinter(bool contactless = false, ICardReader? reader = null)
    {
        // The reader stays null unless a contactless test passes one; LastError is used as the
        // assertion message, so a failed open shows the wrapper's own reason.
        var printer = new EvolisSdkV3CardPrinter(Name, contactless, reader!);
        Assert.True(printer.Open(), printer.LastError);
        return printer;
    }

    [Fact]
    public void InstalledPrintersListTheStandIn()
    {
        // The virtual printer is the only installed printer, and IsExists matches its name but no
        // other.
        Assert.Equal([Name], EvolisSdkV3CardPrinter.InstalledPrinters);
        Assert.True(EvolisSdkV3CardPrinter.IsExists(Name));
        Assert.False(EvolisSdkV3CardPrinter.IsExists("Autre"));
    }

    [Fact]
    public void OpenReadsCapabilitiesAndSetsTrays()
    {
        var printer = OpenPrinter();
        // With the default virtual capabilities, back eject and verso printing are both available,
        // and Open sets the input tray to Il1, the output tray to Ol1 and the error tray to El3.
        Assert.True(printer.CanBackEject && printer.CanPrintVerso);
        Assert.Equal((InputTray.Il1, OutputTray.Ol1, OutputTray.El3), (_printer.InputTray, _printer.OutputTray, _printer.ErrorTray));

        // Without ejection capabilities or a flip module, both flags become false and the error
        // tray falls back to El1.
        _printer.Info.ejectionCaps = 0;
        _printer.Info.hasFlip = false;
        printer = OpenPrinter();
        Assert.False(printer.CanBackEject || printer.CanPrintVerso);
        Assert.Equal(OutputTray.El1, _printer.ErrorTray);

        // A failing SetOutputTray makes Open fail, and the printer's stored error code comes back
        // as its French text.
        _printer.Failing.Add("SetOutputTray");
        _printer.LastError = ReturnCode.ReturnCodePrinterBusy;
        Assert.False(printer.Open());
        Assert.Equal("L’imprimante est occupée.", printer.LastError);
    }

    [Fact]
    public void OpenRefusesAPrinterThatIsNotReady()
    {
        // A warning state blocks Open, and the message joins the French texts of the major and
        // minor states.
        _printer.State = new State(State.MajorState.WARNING, State.MinorState.NO_RIBBON);
        var printer = new EvolisSdkV3CardPrinter(Name, false, null!);
        Assert.False(printer.Open());
        Assert.Equal("Avertissement imprimante – Ruban absent", printer.LastError);

        // In a ready state, Open reports the printer's stored error code; when GetState itself
        // fails, the same code's text comes back.
        _printer.State = new State(State.MajorState.READY, State.MinorState.SUPERVISED);
        _printer.LastError = ReturnCode.ReturnCodeCardLoadFailure;
        Assert.False(printer.Open());
        Assert.Equal("Une erreur est survenue lors de l’insertion de la carte.", printer.LastError);

        _printer.Failing.Add("GetState");
        Assert.False(printer.Open());
        Assert.Equal("Une erreur est survenue lors de l’insertion de la carte.", printer.LastError);
    }

    [Theory]
    [InlineData(RibbonType.Ymcko315, "Image,Overlay", "Image,Overlay")]
    [InlineData(RibbonType.KoK, "Black,Overlay", "Black,Overlay")]
    [InlineData(RibbonType.KrK, "Image,Overlay", "Black")]
    [InlineData(RibbonType.K, "Image,Overlay", "Black")]
    [InlineData(RibbonType.IdCarteKo, "Black", "Black")]
    [InlineData(RibbonType.Obverse1, "Image", "Image")]
    [InlineData(RibbonType.IdCarteKoColor, "Black", "Black")]
    public void EachRibbonGetsItsLayers(RibbonType ribbon, string recto, string verso)
    {
        _printer.Ribbon.type = ribbon;
        var printer = OpenPrinter();
        Assert.True(printer.ManufactureCard(Face(), Face(), new PersonalizeCardOptions()), printer.LastError);
        // One card ends up ejected, and 299 is the ribbon count read back after it.
        Assert.Equal(1, _printer.Ejected);
        Assert.Equal(299, printer.AutonomieRuban());
        var layers = _printer.LastCard.Keys.ToList();
        // Expected keys are built from the recto and verso columns, and both sides are sorted by
        // their string form, so the test does not depend on the order in which layers were sent.
        Assert.Equal(recto.Split(',').Select(l => (CardFace.Recto, l)).Concat(verso.Split(',').Select(l => (CardFace.Verso, l))).OrderBy(k => k.ToString()), layers.OrderBy(k => k.ToString()));
        foreach (var (face, layer) in layers)
        {
            using var bmp = Layer(face, layer);
            // Every layer is sent as 24-bit RGB, and the overlay is a full 1016×648 black image
            // whatever the face contains.
            Assert.Equal(PixelFormat.Format24bppRgb, bmp.PixelFormat);
            if (layer == "Overlay")
                Assert.Equal((1016, 648, Color.Black.ToArgb()), (bmp.Width, bmp.Height, bmp.GetPixel(500, 300).ToArgb()));
            else
                // Near-black pixels only on a black resin face: (4,4,4) is kept, (5,5,5) and red are not.
                Assert.Equal((layer == "Black" ? [Color.Black, Color.Black, Color.White, Color.White] : new[] { Color.Black, Color.FromArgb(4, 4, 4), Color.FromArgb(5, 5, 5), Color.Red }).Select(c => c.ToArgb()),
                    new[] { 5, 15, 25, 35 }.Select(x => bmp.GetPixel(x, 5).ToArgb()));
        }
    }

    [Fact]
    public void VersoIsLeftOutWithoutFlip()
    {
        // Without a flip module the verso is dropped, so only the recto Image layer is sent even
        // though a verso was given.
        _printer.Ribbon.type = RibbonType.Obverse1;
        _printer.Info.hasFlip = false;
        var printer = OpenPrinter();
        Assert.True(printer.ManufactureCard(Face(), Face(), new PersonalizeCardOptions()));
        Assert.Equal([(CardFace.Recto, "Image")], _printer.LastCard.Keys);
    }

    [Fact]
    public void UnsupportedRibbonIsRefused()
    {
        // Ymcko, unlike Ymcko315, is refused before anything is printed, and the error names the
        // ribbon type.
        _printer.Ribbon.type = RibbonType.Ymcko;
        var printer = OpenPrinter();
        Assert.False(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions()));
        Assert.Equal("Type de ruban non supporté : Ymcko", printer.LastError);
        Assert.Equal(0, _printer.Printed);
    }

    [Theory]
    [InlineData("SetImage", 8u, "Erreur de chargement de l'image recto", 1, 0)]
    [InlineData("SetOverlay", 0u, "Erreur de chargement de l'image recto", 0, 1)]
    [InlineData("GetRibbonInfo", 8u, "Erreur de fabrication de la carte", 0, 0)]
    public void FailingStepRejectsTheCard(string failing, uint ejectionCaps, string error, int rejected, int ejected)
    {
        // The ejection capability value decides the outcome: with 8, a failing SetImage rejects
        // the card; with 0, a failing SetOverlay ejects it; a failing GetRibbonInfo moves no card.
        // No row prints anything.
        _printer.Info.ejectionCaps = ejectionCaps;
        var printer = OpenPrinter();
        // The failure is added after Open, so opening succeeds and only the manufacturing step
        // breaks.
        _printer.Failing.Add(failing);
        Assert.False(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions()));
        Assert.Equal(error, printer.LastError);
        Assert.Equal((rejected, ejected, 0), (_printer.Rejected, _printer.Ejected, _printer.Printed));
    }

    [Fact]
    public void PrintErrorIsReportedInFrench()
    {
        var printer = OpenPrinter();
        // The print call's return code becomes its French text, and the card is rejected.
        _printer.PrintResult = ReturnCode.ReturnCodeCardMoveFailure;
        Assert.False(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions()));
        Assert.Equal("Une erreur est survenue lors du déplacement de la carte.", printer.LastError);
        Assert.Equal(1, _printer.Rejected);
    }

    /// <summary>
    /// Records the card it is handed, the number of cards already printed and where the card sat at
    /// that moment, then returns a 20×10 recto so the test can check that the factory's image is
    /// the one printed.
    /// </summary>
    private class Factory(EvolisPrinterTests test) : ICardFactory
    {
        public ICard? Card;
        public int PrintedBefore = -1;
        public CardPos? Position;

        public bool PersonalizeCard(ICard card, ref Bitmap recto, ref Bitmap verso, ref PersonalizeCardOptions options)
        {
            (Card, PrintedBefore, Position) = (card, test._printer.Printed, test._printer.CardPosition);
            recto = new Bitmap(20, 10);
            // Uses the card: one that is no longer connected fails.
            return ((GenericCard)card).Reset();
        }
    }

    [Fact]
    public void ContactlessFactoryGetsTheCardBeforeThePrint()
    {
        // CardSession provides a reader holding a Mifare card, and the factory must be called
        // while the card is at the encoder and before any print (Printed still 0).
        using var session = new CardSession();
        var printer = OpenPrinter(contactless: true, session.Reader);
        var factory = new Factory(this);
        Assert.True(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions(), factory), printer.LastError);
        Assert.IsType<MifareCard>(factory.Card);
        Assert.Equal((0, CardPos.Encoder), (factory.PrintedBefore, factory.Position));
        // The recto that the factory gave is the one printed.
        Assert.Equal(20, Layer(CardFace.Recto, "Image").Width);
        // Closing the printer also closes its contactless reader.
        printer.Close();
        Assert.False(session.Reader.IsOpen);
        // A second session on the same objects gets the card in the reader, not the one seen before.
        Assert.True(printer.Open(), printer.LastError);
        Assert.True(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions(), factory), printer.LastError);
        printer.Close();
    }

    [Theory]
    [InlineData(false, true, "L'imprimante n'est pas équipée de lecteur sans contact")]
    [InlineData(true, false, "L'imprimante n'est pas équipée de lecteur de carte")]
    public void ContactlessNeedsBothEncoders(bool contactLess, bool smart, string error)
    {
        (_printer.Info.hasContactLessEnc, _printer.Info.hasSmartEnc) = (contactLess, smart);
        // Each missing encoder flag gives its own message, and the check stops the card before
        // printing.
        var printer = OpenPrinter(contactless: true, new PcScCardReader(CardSession.ReaderName, []));
        Assert.False(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions(), new Factory(this)));
        Assert.Equal(error, printer.LastError);
        Assert.Equal(0, _printer.Printed);
    }

    [Fact]
    public void NoCardInTheReaderStopsAfterTheWait()
    {
        var reader = new PcScCardReader(CardSession.ReaderName, []);
        // No CardSession is opened here, so the reader finds no valid card, and the wait ends
        // after CardTimeout.
        var printer = OpenPrinter(contactless: true, reader);
        printer.CardTimeout = 1000;
        Assert.False(printer.ManufactureCard(Face(), null, new PersonalizeCardOptions(), new Factory(this)));
        Assert.Equal("Aucune carte valide dans le lecteur", printer.LastError);
        printer.Close();
    }

    [Fact]
    public void TestCardSendsStt()
    {
        // A test card sends exactly one command, Stt, to the printer.
        OpenPrinter().PrintTestCard();
        Assert.Equal(["Stt"], _printer.Commands);
    }

    [Fact]
    public void FrenchTextsHaveFallbacks()
    {
        // Unknown return codes and states fall back to texts that carry the raw number; a null
        // State still yields a text instead of throwing, because GetFrenchStatus is an extension
        // method.
        Assert.Equal("Aucune carte à puce détectée.", ReturnCode.ReturnCodePcscNoCard.ToFrenchMessage());
        Assert.Equal("Code d’erreur inconnu (12345).", ((ReturnCode)12345).ToFrenchMessage());
        Assert.Equal("Erreur imprimante – Bac plein", new State(State.MajorState.ERROR, State.MinorState.AVANSYA_RECEPTACLE_FULL).GetFrenchStatus());
        Assert.Equal("État imprimante inconnu – État non documenté (999)", new State((State.MajorState)9, (State.MinorState)999).GetFrenchStatus());
        Assert.Equal("État imprimante indisponible", ((State)null!).GetFrenchStatus());
    }
}
