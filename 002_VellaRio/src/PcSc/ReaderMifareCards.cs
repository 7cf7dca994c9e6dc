namespace VellaRio.PcSc;

/// <summary>
/// Carte Mifare classique sur lecteur ASK RDR4x7
/// </summary>
public class AskRdr4x7MifareCard : MifareCard
{
}

/// <summary>
/// Carte Mifare classique sur lecteur ASK LoGO
/// </summary>
public class AskLoGOMifareCard : MifareCard
{
}

/// <summary>
/// Carte Mifare classique sur lecteur CrazyWriter
/// </summary>
public class CrazyWriterMifareCard : MifareCard
{
}
