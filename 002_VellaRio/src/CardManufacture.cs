using System.Drawing;

namespace VellaRio;

/// <summary>
/// Fabrication d'une carte : les étapes sont celles d'une imprimante, la classe les enchaîne.
/// Open (DoOpen), puis pour chaque carte DoBeforePrint, la personnalisation par un ICardFactory
/// avant ou après l'impression selon WriteCardBeforePrint (DoBeforePersonalizeCard, attente
/// d'une carte valide dans le lecteur, PersonalizeCard, DoAfterPersonalizeCard), l'impression
/// (DoPrintBegin, DoPrintRecto, DoPrintVerso, DoPrintEnd), enfin DoSucces, ou DoFailure dès
/// qu'une étape échoue ; Close (DoClose).
/// </summary>
public abstract class CardManufacture
{
    private static readonly Serilog.ILogger _log = Serilog.Log.ForContext<CardManufacture>();

    protected CardManufacture(ICardReader cardReader)
    {
        CardReader = cardReader;
    }

    public ICardReader CardReader { get; }

    /// <summary>
    /// Temps d'attente maximal d'une carte valide dans le lecteur (ms)
    /// </summary>
    public int CardTimeout { get; set; } = 10000;

    public string? LastError { get; protected set; }

    public abstract bool WriteCardBeforePrint { get; protected set; }
    public abstract float DpiX { get; protected set; }
    public abstract float DpiY { get; protected set; }
    public abstract bool CanBackEject { get; protected set; }
    public abstract bool CanPrintVerso { get; protected set; }
    public abstract int Width { get; }
    public abstract int Height { get; }

    protected abstract bool DoOpen();
    protected abstract void DoClose();
    protected abstract bool DoBeforePrint();
    protected abstract bool DoPrintBegin(bool withVerso);
    protected abstract bool DoPrintRecto(Bitmap recto, PersonalizeCardOptions options);
    protected abstract bool DoPrintVerso(Bitmap verso, PersonalizeCardOptions options);
    protected abstract bool DoPrintEnd();
    protected abstract bool DoSucces();
    protected abstract bool DoFailure();
    protected abstract bool DoBeforePersonalizeCard();
    protected abstract bool DoAfterPersonalizeCard();

    public bool Open()
    {
        LastError = null;
        return DoOpen();
    }

    public void Close()
    {
        DoClose();
        if (CardReader?.IsOpen == true)
            CardReader.Close();
    }

    /// <summary>
    /// Fabrique une carte ; false si elle n'a pas été faite, LastError dit pourquoi.
    /// </summary>
    public bool ManufactureCard(Bitmap recto, Bitmap? verso, PersonalizeCardOptions options, ICardFactory? cardFactory = null)
    {
        LastError = null;
        bool rc = DoBeforePrint();
        if (rc && cardFactory != null && WriteCardBeforePrint)
            rc = PersonalizeCard(cardFactory, ref recto, ref verso, ref options);
        if (rc)
        {
            bool withVerso = verso != null && CanPrintVerso;
            rc = DoPrintBegin(withVerso)
                && DoPrintRecto(recto, options)
                && (!withVerso || DoPrintVerso(verso!, options))
                && DoPrintEnd();
        }
        if (rc && cardFactory != null && !WriteCardBeforePrint)
            rc = PersonalizeCard(cardFactory, ref recto, ref verso, ref options);
        if (rc)
            rc = DoSucces();
        else
        {
            LastError ??= "Erreur de fabrication de la carte";
            _log.Error("Échec fabrication carte : {Error}", LastError);
            DoFailure();
        }
        return rc;
    }

    private bool PersonalizeCard(ICardFactory cardFactory, ref Bitmap recto, ref Bitmap? verso, ref PersonalizeCardOptions options)
    {
        if (!DoBeforePersonalizeCard())
            return false;
        try
        {
            if (!CardReader.IsOpen)
                CardReader.Open();
            // The reader is looked at once at least: the card it saw last may have gone.
            var end = DateTime.Now.AddMilliseconds(CardTimeout);
            do
                CardReader.WaitStatusChange(500);
            while (!CardReader.ValidCardPresent && DateTime.Now < end);
            if (!CardReader.ValidCardPresent)
            {
                LastError = "Aucune carte valide dans le lecteur";
                return false;
            }
            if (!cardFactory.PersonalizeCard(CardReader.Card, ref recto, ref verso!, ref options))
            {
                LastError = "Erreur de personnalisation de la carte";
                return false;
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Exception personnalisation : {Exception}", ex.Message);
            LastError = ex.Message;
            return false;
        }
        return DoAfterPersonalizeCard();
    }
}
