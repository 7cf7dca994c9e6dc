/*
 * Declares card personalization from recto and verso bitmaps and options, all passed by reference.
 */
using System.Drawing;

namespace VellaRio;

public interface ICardFactory
{
  bool PersonalizeCard(
    ICard card,
    ref System.Drawing.Bitmap recto,
    ref System.Drawing.Bitmap verso,
    ref PersonalizeCardOptions options);
}
