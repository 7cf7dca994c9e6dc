/*
 * Holds one value string, required at initialization, paired with a Type property.
 */
namespace VellaRio.Mifare;

public class CardHolderInformationItem
{
  public Type Type { get; set; }

  public required string Value { get; set; }
}
