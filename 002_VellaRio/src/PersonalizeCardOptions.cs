namespace VellaRio;

/// <summary>
/// Options de personnalisation passées d'une étape à l'autre de la fabrication d'une carte.
/// </summary>
public class PersonalizeCardOptions
{
}
