/*
 * Judges whether a given card is valid, answering with a plain true or false.
 */
namespace VellaRio;

public interface ICardValidator
{
    bool IsValidCard(ICard card)   ;
}
