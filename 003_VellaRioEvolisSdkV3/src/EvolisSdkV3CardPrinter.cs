/*
 * Drives an Evolis card printer through the SDK v3 inside the CardManufacture workflow: open,
 * prepare, load each face, print, then eject or reject the card. One static Evolis.Connection is
 * shared by all instances and is replaced only when it reports a different printer name. DoOpen
 * reads capabilities and sets trays. DoBeforePrint reads the installed ribbon and opens a
 * PrintSession. DoPrintRecto and DoPrintVerso load face images into that session, and DoPrintEnd
 * prints them, so the session must exist first or those calls return false. Failures surface
 * through LastError as French text, mostly built by UpdateLastError from the printer state.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace VellaRio.EvolisSdkV3;

public class EvolisSdkV3CardPrinter : CardManufacture
{
    #region Members

    private readonly string printer;
    /// <summary>
    /// When true, DoBeforePersonalizeCard requires the encoder flags read in DoOpen and moves the
    /// card to the encoder position instead of the printing position.
    /// </summary>
    private readonly bool contactless;
    private bool hasContactLessEnc;
    private bool hasSmartEnc;
    private static readonly Serilog.ILogger _log = Serilog.Log.ForContext<EvolisSdkV3CardPrinter>();

    /// <summary>
    /// Records compare by value, so the repeated IdCarteKoColor entry collapses into one set
    /// member, which keeps the SingleOrDefault lookup in DoBeforePrint from throwing on that type.
    /// </summary>
    private static readonly HashSet<RibbonDefinition> ribbonDefinitions =
    [
        new RibbonDefinition(Evolis.RibbonType.Ymcko315, false, true, false, true),
        new RibbonDefinition(Evolis.RibbonType.KoK, true, true, true, true),
        new RibbonDefinition(Evolis.RibbonType.KrK, false, true, true, false),
        new RibbonDefinition(Evolis.RibbonType.K, false, true, true, false),
        new RibbonDefinition(Evolis.RibbonType.IdCarteKo, true, false, true, false),
        new RibbonDefinition(Evolis.RibbonType.Obverse1, false, false, false, false),
        new RibbonDefinition(Evolis.RibbonType.IdCarteKoColor, true, false, true, false),
        new RibbonDefinition(Evolis.RibbonType.IdCarteKoColor, true, false, true, false),
    ];

    /// <summary>
    /// Each flag decides how a face is sent: a true Noir flag sends that face as a thresholded
    /// black layer through SetBlack instead of a colour image, and a true Overlay flag adds a
    /// full-card overlay on that face.
    /// </summary>
    private record RibbonDefinition(Evolis.RibbonType Type, bool IsRectoNoir, bool IsRectoOverlay, bool IsVersoNoir, bool IsVersOverlay);

    /// <summary>
    /// Set by DoBeforePrint from the ribbon the printer reports; stays null when the ribbon type is
    /// absent from the table, and printing then stops before a session is opened.
    /// </summary>
    private RibbonDefinition? ribbonDefinition;

    /// <summary>
    /// Static, so every instance and every printer name share one handle; the constructor drops it
    /// when it belongs to another printer.
    /// </summary>
    private static Evolis.Connection? connection = null;
    private Evolis.PrintSession? printSession;

    #endregion

    /// <summary>
    /// Names come straight from the SDK device list; IsExists compares them with ordinal,
    /// case-sensitive string equality.
    /// </summary>
    public static string[] InstalledPrinters
        => [.. Evolis.Evolis.GetDevices().Select(it => it.name)];

    public static bool IsExists(string printerName)
        => InstalledPrinters.Contains(printerName);

    /// <summary>
    /// Defaults to contactless encoding, so the printer must report both encoders before
    /// personalization can start.
    /// </summary>
    public EvolisSdkV3CardPrinter(string printerName, ICardReader cardReader)
        : this(printerName, true, cardReader)
    {
    }

    public override bool WriteCardBeforePrint { get; protected set; } = true;
    public override float DpiX { get; protected set; } = 300;
    public override float DpiY { get; protected set; } = 300;


    /// <summary>
    /// A reused connection whose GetInfo fails is kept as is, with the failure recorded in
    /// LastError; only a name mismatch or no connection at all leads to opening a new one.
    /// </summary>
    public EvolisSdkV3CardPrinter(string printerName, bool contactless, ICardReader cardReader)
        : base(cardReader)
    {
        this.contactless = contactless;
        this.printer = printerName;
        if (connection != null)
        {
            if (connection.GetInfo(out var printerInfo))
            {
                if (printerInfo.name != printer)
                    connection = null;
                LastError = null;
            }
            else
                UpdateLastError();
        }
        if (connection == null)
            connection = new Evolis.Connection(printer, Evolis.OpenMode.None);
    }

    public override bool CanBackEject { get; protected set; }
    public override bool CanPrintVerso { get; protected set; }
    /// <summary>
    /// At 300 dpi, 1016 px is about 86 mm and 648 px about 55 mm; the overlay layers are built at
    /// exactly this size.
    /// </summary>
    public override int Width => 1016;
    public override int Height => 648;

    protected override bool DoOpen()
    {
        bool rc = false;
        // UpdateLastError must return true here, meaning the printer state is READY and the last
        // SDK call succeeded; otherwise opening fails with LastError already set.
        if (connection != null && UpdateLastError())
        {
            rc = connection.GetInfo(out var printerInfo);
            if (!rc)
                UpdateLastError();
            if (rc)
            {
                // Back ejection is enabled when bit value 8 of ejectionCaps is set; this also
                // picks error tray El3 instead of El1 below and makes DoFailure reject rather than
                // eject.
                CanBackEject = (printerInfo.ejectionCaps & 8u) != 0;
                CanPrintVerso = printerInfo.hasFlip;
                rc = connection.SetInputTray(Evolis.InputTray.Il1)
                    && connection.SetOutputTray(Evolis.OutputTray.Ol1)
                    && connection.SetErrorTray(CanBackEject ? Evolis.OutputTray.El3 : Evolis.OutputTray.El1);
                if (!rc)
                    UpdateLastError();
                // The encoder flags are stored even when the tray setup failed, as long as GetInfo
                // itself succeeded.
                hasContactLessEnc = printerInfo.hasContactLessEnc;
                hasSmartEnc = printerInfo.hasSmartEnc;
            }
        }
        return rc;
    }

    protected override void DoClose()
    {
        // Dropping the session makes every later face, print, success and failure call return
        // false until DoBeforePrint runs again.
        printSession = null;
        connection?.RejectCard();
    }

    protected override bool DoBeforePrint()
    {
        bool rc = false;
        try
        {
            rc = connection != null;
            if (rc)
            {
                if (connection!.GetRibbonInfo(out var ribbonInfo))
                {
                    // Only the reported ribbon type is matched; a type absent from the table
                    // yields null and the unsupported-ribbon message.
                    ribbonDefinition = ribbonDefinitions.SingleOrDefault(it => it.Type == ribbonInfo.type);
                    if (ribbonDefinition == null)
                    {
                        LastError = $"Type de ruban non supporté : {ribbonInfo.type}";
                        _log.Error(LastError);
                        rc = false;
                    }
                }
                else
                {
                    UpdateLastError();
                    rc = false;
                }
            }
            if (rc)
            {
                printSession = new Evolis.PrintSession(ref connection, ribbonDefinition!.Type);
                // Auto-eject is off so the card stays in the printer after Print; DoSucces or
                // DoFailure then choose between ejecting and rejecting.
                printSession.SetAutoEject(false);
            }

        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception lors du debut d'impression : {0}", ex.Message);
            LastError = $"Erreur lors du debut d'impression.";
            rc = false;
        }
        return rc;
    }

    /// <summary>
    /// The session is already opened in DoBeforePrint, so this step has nothing to do and always
    /// succeeds.
    /// </summary>
    protected override bool DoPrintBegin(bool withVerso)
    {
        return true;
    }

    protected override bool DoPrintRecto(Bitmap recto, PersonalizeCardOptions options)
    {
        _log.Information("Begin");
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // A black-capable face loses all colour: only pixels darker than 5 on every channel
            // reach the resin layer, for example (4,4,4) prints and (5,0,0) does not.
            if (ribbonDefinition?.IsRectoNoir == true)
            {
                using var layer = ExtractBlackPixel(recto);
                if (rc && !printSession!.SetBlack(Evolis.CardFace.Recto, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement du résine recto";
                    _log.Error(LastError);
                    rc = false;
                }
            }
            else
            {
                // The colour path flattens the bitmap onto white at 24 bpp before encoding it as
                // BMP bytes.
                using var layer = ConvertTo24bpp(recto);
                if (!printSession!.SetImage(Evolis.CardFace.Recto, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement de l'image recto";
                    _log.Error(LastError);
                    rc = false;
                }
            }
        }
        if (rc)
        {
            if (ribbonDefinition?.IsRectoOverlay ?? false)
            {
                // An all-black card-size bitmap thresholded by ExtractBlackPixel stays all black,
                // so the overlay covers the whole face.
                using var black = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(black))
                {
                    using (var brushBlack = new SolidBrush(Color.Black))
                        g.FillRectangle(brushBlack, 0, 0, Width, Height);
                }
                using var layer = ExtractBlackPixel(black);
                if (rc && !printSession!.SetOverlay(Evolis.CardFace.Recto, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement de l'image recto";
                    _log.Error(LastError);
                    rc = false;
                }
            }
        }
        _log.Information($"End : {rc}");
        return rc;
    }

    protected override bool DoPrintVerso(Bitmap verso, PersonalizeCardOptions options)
    {
        _log.Information("Begin");
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // Same steps as DoPrintRecto, driven by the verso flags of the ribbon definition and
            // aimed at CardFace.Verso.
            if (ribbonDefinition?.IsVersoNoir == true)
            {
                using var layer = ExtractBlackPixel(verso);
                if (rc && !printSession!.SetBlack(Evolis.CardFace.Verso, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement du résine verso";
                    _log.Error(LastError);
                    rc = false;
                }
            }
            else
            {
                using var layer = ConvertTo24bpp(verso);
                if (!printSession!.SetImage(Evolis.CardFace.Verso, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement de l'image verso";
                    _log.Error(LastError);
                    rc = false;
                }
            }
        }
        if (rc)
        {
            if (ribbonDefinition?.IsVersOverlay ?? false)
            {
                using var black = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(black))
                {
                    using (var brushBlack = new SolidBrush(Color.Black))
                        g.FillRectangle(brushBlack, 0, 0, Width, Height);
                }
                using var layer = ExtractBlackPixel(black);
                if (rc && !printSession!.SetOverlay(Evolis.CardFace.Verso, Bmp2ByteArray(layer)))
                {
                    LastError = "Erreur de chargement de l'image verso";
                    _log.Error(LastError);
                    rc = false;
                }
            }
        }
        _log.Information($"End : {rc}");
        return rc;
    }

    protected override bool DoPrintEnd()
    {
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // Print sends every layer loaded so far; any code other than success becomes the
            // French message from ToFrenchMessage.
            var code = printSession!.Print();
            if (code != Evolis.ReturnCode.ReturnCodeSuccess)
            {
                LastError = code.ToFrenchMessage();
                _log.Error(LastError);
                rc = false;
            }
        }
        return rc;
    }

    protected override bool DoSucces()
    {
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // The result reflects only the eject call; UpdateLastError refreshes LastError but
            // does not change the return value.
            rc = connection!.EjectCard();
            UpdateLastError();
        }
        return rc;
    }

    protected override bool DoFailure()
    {
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // With back ejection the failed card goes to the reject path; without it, it leaves
            // through the normal output like a good card.
            rc = CanBackEject ? connection!.RejectCard() : connection!.EjectCard();
            UpdateLastError();
        }
        return rc;
    }

    protected override bool DoBeforePersonalizeCard()
    {
        bool rc = connection != null && printSession != null;
        if (rc)
        {
            // Each check only applies in contactless mode; without it, the card simply moves to
            // the printing position.
            if (contactless && !hasContactLessEnc)
            {
                LastError = "L'imprimante n'est pas équipée de lecteur sans contact";
                rc = false;
            }
            else if (contactless && !hasSmartEnc)
            {
                LastError = "L'imprimante n'est pas équipée de lecteur de carte";
                rc = false;
            }
            else
            {
                rc = connection!.SetCardPos(contactless ? Evolis.CardPos.Encoder : Evolis.CardPos.Printing);
                if (!rc)
                    UpdateLastError();
            }
        }
        return rc;
    }

    protected override bool DoAfterPersonalizeCard() => true;

    #region Private

    /// <summary>
    /// Clearing to white first means transparent source pixels come out white rather than black;
    /// the caller owns and must dispose the returned bitmap.
    /// </summary>
    private static Bitmap ConvertTo24bpp(Bitmap source)
    {
        Bitmap bmp24 = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
        using (var g = Graphics.FromImage(bmp24))
        {
            g.Clear(Color.White);
            g.DrawImage(source, 0, 0, source.Width, source.Height);
        }
        return bmp24;
    }

    /// <summary>
    /// Saving as ImageFormat.Bmp produces a complete BMP file, headers included, which is the byte
    /// form handed to the SDK layer setters.
    /// </summary>
    private static byte[] Bmp2ByteArray(Bitmap bitmap)
    {
        var ms = new MemoryStream();

        bitmap.Save(ms, ImageFormat.Bmp);
        return ms.ToArray();
    }

    /// <summary>
    /// Works pixel by pixel with GetPixel and SetPixel, so a full card of 1016 by 648 means 658,368
    /// reads and writes per call; the result holds only pure black and pure white.
    /// </summary>
    private static Bitmap ExtractBlackPixel(Bitmap source)
    {
        using Bitmap bmp24 = ConvertTo24bpp(source);
        Bitmap blackOnly = new Bitmap(bmp24.Width, bmp24.Height, PixelFormat.Format24bppRgb);

        for (int y = 0; y < bmp24.Height; y++)
        {
            for (int x = 0; x < bmp24.Width; x++)
            {
                Color pixel = bmp24.GetPixel(x, y);

                // Near-black → keep it
                if (pixel.R < 5 && pixel.G < 5 && pixel.B < 5)
                    blackOnly.SetPixel(x, y, Color.Black);
                else
                    blackOnly.SetPixel(x, y, Color.White);
            }
        }

        return blackOnly;
    }

    #endregion

    #region System info

    /// <summary>
    /// Mets a jour LastError avec le message du dernier code retourné par l'imprimante
    /// </summary>
    /// <returns>True si on n'a pas d'erreur</returns>        
    private bool UpdateLastError()
    {
        // With no connection the method returns false and leaves LastError untouched.
        if (connection != null)
        {
            if (!connection.GetState(out var state))
            {
                LastError = connection.GetLastError().ToFrenchMessage();
                _log.Error(LastError);
            }
            else
            {
                // A readable state that is not READY wins over the last return code, so the status
                // text is what the user sees.
                if (state.GetMajorState() != Evolis.State.MajorState.READY)
                {
                    LastError = state.GetFrenchStatus();
                    _log.Error(LastError);
                }
                else
                {
                    var code = connection.GetLastError();
                    if (code != Evolis.ReturnCode.ReturnCodeSuccess)
                    {
                        LastError = code.ToFrenchMessage();
                        _log.Error(LastError);
                    }
                    else
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the remaining count reported for the ribbon, or 0 when there is no connection or the
    /// query fails, so 0 alone cannot tell an empty ribbon from an error.
    /// </summary>
    public int AutonomieRuban()
    {
        int rc = 0;
        if (connection != null)
        {
            if (!connection.GetRibbonInfo(out var ribbonInfo))
                UpdateLastError();
            else
                rc = ribbonInfo.remaining;
        }
        return rc;
    }


    /// <summary>
    /// Demander la production d'une carte test
    /// </summary>
    public void PrintTestCard()
    {
        try
        {
            // The test command is sent only when the printer is READY with no pending error;
            // otherwise LastError already holds the reason.
            if (UpdateLastError())
            {
                // The first timeout is 5 s and the second is 30 s. Nothing is thrown to the caller,
                // so LastError is the only feedback.
                if (connection!.SendCommand("Stt", 5000, 30000) == "OK")
                    UpdateLastError();
                else
                {
                    LastError = "Erreur lors de la carte test.";
                    _log.Error(LastError);
                }
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception lors de la carte test : {0}", ex.Message);
            LastError = "Erreur lors de la carte test.";
        }
    }

    #endregion
}
