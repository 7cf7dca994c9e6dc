namespace VellaRio;

public interface ICardReader
{
  /// <summary>
  /// Ouverture du lecteur
  /// </summary>
  public void Open();

  /// <summary>
  /// Fermeture du lecteur
  /// </summary>
  public void Close();

  public bool IsOpen { get; }

  public ICardValidator CardValidator { get; set; }

  public bool ForceRepower { get; set; }

  public byte[] ATR { get; }

  /// <summary>
  /// Waits up to timeout milliseconds for a reader event; true when the card state was
  /// re-evaluated.
  /// </summary>
  public bool WaitStatusChange(int timeout);

  public bool CardPresent { get; }

  public bool ValidCardPresent { get; }

  public ICard Card { get; }
}
