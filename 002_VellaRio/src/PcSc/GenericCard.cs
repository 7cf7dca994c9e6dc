using PCSC;
using PCSC.Iso7816;
using Serilog;

namespace VellaRio.PcSc;

/// <summary>
/// Carte connectée à un lecteur PC/SC : base des cartes reconnues par les fournisseurs, et carte
/// par défaut pour un ATR inconnu.
/// </summary>
public class GenericCard : ICard, IDisposable
{
    private static readonly ILogger _log = Log.ForContext<GenericCard>();

    private IsoReader? _reader;

    public GenericCard()
    {
    }

    /// <summary>
    /// Nom du lecteur connecté
    /// </summary>
    public string? ConnectedReader { get; private set; }

    public SCardProtocol ActiveProtocol => _reader?.ActiveProtocol ?? SCardProtocol.Unset;

    public void AttachReader(IsoReader reader, string readerName)
    {
        _reader = reader;
        ConnectedReader = readerName;
    }

    /// <summary>
    /// Envoie une commande et trace la commande et la réponse ; null si l'échange échoue.
    /// </summary>
    public Response? SendCommandWithTrace(CommandApdu command)
    {
        _log.Debug("{Reader} > {Command}", ConnectedReader, command);
        try
        {
            var response = _reader?.Transmit(command);
            _log.Debug("{Reader} < {Response}", ConnectedReader, response);
            return response;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Erreur échange carte : {Exception}", ex.Message);
            return null;
        }
    }

    public void Disconnect()
    {
        try
        {
            _reader?.Disconnect(SCardReaderDisposition.Leave);
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Erreur déconnexion : {Exception}", ex.Message);
        }
    }

    public bool Reset()
    {
        try
        {
            _reader?.Reconnect(SCardReaderDisposition.Unpower);
            return _reader != null;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Erreur reset carte : {Exception}", ex.Message);
            return false;
        }
    }

    public void Dispose()
    {
        _reader?.Dispose();
        _reader = null;
    }
}
