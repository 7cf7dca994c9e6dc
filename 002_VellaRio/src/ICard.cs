namespace VellaRio;

/// <summary>
/// A card that is connected through a reader.
/// </summary>
public interface ICard
{
  public void Disconnect();

  /// <summary>
  /// Wake up card : delfault PowerOn (EEE fail safe feature doesn't work)
  /// </summary>
  public bool Reset();
}
