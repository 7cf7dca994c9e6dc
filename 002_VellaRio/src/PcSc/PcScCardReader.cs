/*
 * Watches one named PC/SC reader and turns its state changes into a card object. Open establishes
 * a user-scope context and checks that the reader exists. WaitStatusChange is then called
 * repeatedly: each call waits for a change, resets a mute or, with ForceRepower, an unpowered
 * card, and builds or drops _card, with CardValidator deciding ValidCardPresent. Close disposes
 * the context and clears the reader state.
 */
namespace VellaRio.PcSc;

public class PcScCardReader : ICardReader
{
  private readonly string _readerName;
  /// <summary>
  /// These are PC/SC reader state bits; WaitStatusChange tests the same values written as the
  /// literals 32, 256, 512 and 1024.
  /// </summary>
  private const nint STATE_UNAWARE = 0;
  private const nint STATE_PRESENT = 32;
  private const nint STATE_MUTE = 512;
  private const nint STATE_UNPOWERED = 1024;
  private const nint STATE_INUSE = 256;
  private PCSC.ISCardContext _context;
  private PCSC.SCardReaderState _readerState;
  private GenericCard _card;
  private static readonly Serilog.ILogger _log = Serilog.Log.ForContext<PcScCardReader>();

  public PcScCardReader(string readerName, IPcScCardProvider[] pcScCardProviders)
  {
    this._readerName = readerName;
    PcScCardProviders = pcScCardProviders;
  }

  /// <summary>
  /// Uses a short-lived context of its own, so it works without Open, and returns null after
  /// logging any exception.
  /// </summary>
  public static string[] InstalledReaders
  {
    get
    {
      try
      {
        using (PCSC.ISCardContext iscardContext = PCSC.ContextFactory.Instance.Establish(PCSC.SCardScope.User))
          return iscardContext.GetReaders();
      }
      catch (Exception ex)
      {
        PcScCardReader._log.Error<string>(ex, "Exception InstalledReaders : {Exception}", ex.Message);
        return (string[]) null;
      }
    }
  }

  public IPcScCardProvider[] PcScCardProviders { get; set; }

  public ICardValidator CardValidator { get; set; }

  public void Open()
  {
    if (this.IsOpen)
      return;
    this._context = PCSC.ContextFactory.Instance.Establish(PCSC.SCardScope.User);
    if (!(this._context.GetReaders().Contains(this._readerName)))
    {
      this._context.Dispose();
      this._context = (PCSC.ISCardContext) null;
      throw new Exception("Le lecteur de carte '" + this._readerName + "' n'est pas connecté.");
    }
    // Starting from current and event state 0 makes the first WaitStatusChange report the reader's
    // present state instead of waiting for a change.
    this._readerState = new PCSC.SCardReaderState()
    {
      ReaderName = this._readerName,
      CurrentStateValue = (nint) 0,
      EventStateValue = (nint) 0
    };
    this.IsOpen = true;
    this._card = (GenericCard) null;
  }

  public void Close()
  {
    if (!this.IsOpen)
      return;
    try
    {
      this._card?.Disconnect();
      this._context?.Dispose();
      this._context = (PCSC.ISCardContext) null;
      // WaitStatusChange then polls nothing until the next Open.
      this._readerState = (PCSC.SCardReaderState) null;
      this.IsOpen = false;
    }
    catch (Exception ex)
    {
      PcScCardReader._log.Error<string>(ex, "Exception Close : {Exception}", ex.Message);
    }
  }

  public bool IsOpen { get; private set; }

  public bool ForceRepower { get; set; }

  public byte[] ATR { get; private set; }

  /// <summary>
  /// A timeout of 0 waits 500 ms. Returns true when no card object remained after the reset and
  /// drop steps, or when a removed card was dropped. Returns false on timeout, cancel, no real
  /// change, or a change while the card object stays attached.
  /// </summary>
  public bool WaitStatusChange(int timeout)
  {
    bool flag = false;
    if (this._readerState != null)
    {
      PCSC.SCardError scardError = this._context.GetStatusChange((nint) (timeout == 0 ? 500 : timeout), new PCSC.SCardReaderState[1]
      {
        this._readerState
      });
      if (scardError == PCSC.SCardError.Timeout || scardError == PCSC.SCardError.Cancelled)
        return false;
      // Only the low 16 bits are compared, and states differing only in bit 256 (in use) count as
      // no change, for example current 0x22 and event 0x122.
      uint num1 = (uint) ((long) this._readerState.CurrentStateValue & (long) ushort.MaxValue);
      nint num2 = (nint) ((long) this._readerState.EventStateValue & (long) ushort.MaxValue);
      if ((long) num1 == (long) num2 || ((long) num1 ^ (long) num2) == 256L)
      {
        this.ATR = this.Card == null ? (byte[]) null : this._readerState.Atr;
        return false;
      }
      PcScCardReader._log.Debug<nint>("nEventState={EventState:x8}", num2);
      bool repowered = false;
      if (((ulong) num1 & 0UL) == 0UL && ((long) num2 & 32L) == 32L)
      {
        // A mute card, or an unpowered one when ForceRepower is set, is reset through a shared
        // connection closed with Reset. The state is then read again with a 1 ms timeout.
        if (((long) num2 & 512L) != 0L || ((long) num2 & 1024L) != 0L && this.ForceRepower)
        {
          try
          {
            using (PCSC.Iso7816.IsoReader isoReader = new PCSC.Iso7816.IsoReader(this._context, this._readerName, PCSC.SCardShareMode.Shared, PCSC.SCardProtocol.Any, false))
            {
              isoReader.Disconnect(PCSC.SCardReaderDisposition.Reset);
              PcScCardReader._log.Debug("ResetCard");
            }
          }
          catch (Exception ex)
          {
            PcScCardReader._log.Error<string>(ex, "Exception reset carte : {Exception}", ex.Message);
          }
          this._readerState.CurrentStateValue = num2;
          this._context.GetStatusChange((nint) 1, new PCSC.SCardReaderState[1]
          {
            this._readerState
          });
          num2 = (nint) ((long) this._readerState.EventStateValue & (long) ushort.MaxValue);
          repowered = true;
        }
      }
      // A card that stays present and powered across a change, without a reset here, has its
      // object disposed so it is rebuilt below from the current ATR.
      if (!repowered && ((ulong) num1 & 32UL) == 32UL && ((long) num2 & 32L) == 32L && ((long) num2 & 1024L) == 0L && this._card != null)
      {
        try
        {
          this.CardPresent = false;
          this.ValidCardPresent = false;
          this.Card = (ICard) null;
          this._card.Dispose();
          this._card = (GenericCard) null;
        }
        catch (Exception ex)
        {
          PcScCardReader._log.Error<string>(ex, "Exception reset objet carte : {Exception}", ex.Message);
        }
      }
      // Taking the event state as current makes the next call wait for a change from this point.
      this._readerState.CurrentStateValue = num2;
      if (this._card == null)
      {
        flag = true;
        if (((long) num2 & 32L) == 32L)
        {
          if (((long) num2 & 512L) == 512L)
            PcScCardReader._log.Warning("Mute");
          else if ((num2 & 1024L) == 1024L)
          {
            PcScCardReader._log.Warning("Unpowered");
          }
          else
          {
            // A present card without an ATR counts as present but invalid, with no object.
            byte[] atr = this._readerState.Atr;
            if (atr == null || atr.Length == 0)
            {
              PcScCardReader._log.Warning("ATR == null");
              this.CardPresent = true;
              this.ValidCardPresent = false;
              this.Card = (ICard) null;
              this.ATR = (byte[]) null;
            }
            else
            {
              PcScCardReader._log.Debug<string>("ATR : {Atr}", string.Join(" ", atr.Select(b => b.ToString("X2"))));
              if (this.PcScCardProviders != null)
              {
                // Providers are asked in array order, and the first CheckAtr returning true
                // supplies the card.
                foreach (IPcScCardProvider scCardProvider in this.PcScCardProviders)
                {
                  GenericCard card;
                  if (scCardProvider.CheckAtr(atr, this._readerName, out card))
                  {
                    this._card = card;
                    break;
                  }
                }
              }
              if (this._card == null)
                this._card = new GenericCard();
              try
              {
                this._card.AttachReader(new PCSC.Iso7816.IsoReader(this._context, this._readerName, PCSC.SCardShareMode.Shared, PCSC.SCardProtocol.Any, false), this._readerName);
                PcScCardReader._log.Debug<string, string>("Lecteur : {Reader} => Card Class : {CardClass}", this._readerName, this._card.GetType().Name);
                PcScCardReader._log.Debug<PCSC.SCardProtocol>("Protocol: {Protocol}", this._card.ActiveProtocol);
                this.CardPresent = true;
                // With no CardValidator, every connected card counts as valid.
                this.ValidCardPresent = this.CardValidator == null || this.CardValidator.IsValidCard((ICard) this._card);
                this.Card = (ICard) this._card;
              }
              catch (Exception ex)
              {
                // A failed connection leaves CardPresent true with no card object, so a later
                // change retries the connection.
                PcScCardReader._log.Error<string>(ex, "Erreur Connect : {Exception}", ex.Message);
                this.CardPresent = true;
                this._card.Dispose();
                this._card = (GenericCard) null;
              }
            }
          }
        }
        else
        {
          this.CardPresent = false;
          this.ValidCardPresent = false;
          this.Card = (ICard) null;
        }
      }
      else if ((num2 & 32L) != 32L)
      {
        this.CardPresent = false;
        this.ValidCardPresent = false;
        this.Card = (ICard) null;
        this._card.Dispose();
        this._card = (GenericCard) null;
        flag = true;
      }
      this.ATR = this.Card == null ? (byte[]) null : this._readerState.Atr;
    }
    return flag;
  }

  public bool CardPresent { get; private set; }

  public bool ValidCardPresent { get; private set; }

  public ICard Card { get; private set; }
}
