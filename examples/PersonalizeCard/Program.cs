/*
 * Picks a PC/SC reader and an Evolis printer, from the arguments or else the first installed ones,
 * and has the printer make one card with a blank recto and no verso. ManufactureCard calls
 * TextCardFactory.PersonalizeCard with the card found in the reader. That method loads three keys
 * into reader slots, creates a MAD when needed, appends a sector holding the text in UTF-8 under
 * ApplicationId, and draws the serial number on the recto. The exit code is 0 when the card was
 * made, 1 when it was not, and 2 when no reader or printer was found.
 */
using System.Drawing;
using System.Text;
using VellaRio;
using VellaRio.EvolisSdkV3;
using VellaRio.Mifare;
using VellaRio.PcSc;

namespace PersonalizeCard;

/// <summary>
/// Personalizes and prints one card: PersonalizeCard [reader] [printer] [text].
/// The card gets a MAD (created on a factory card) and one application sector holding the text;
/// its serial number is printed on the recto.
/// </summary>
public static class Program
{
    public const ushort ApplicationId = 0x4242;

    public static int Main(string[] args)
    {
        // The null-conditional means a missing reader list gives a null reader, which ends the
        // program with code 2.
        string? reader = args.Length > 0 ? args[0] : PcScCardReader.InstalledReaders?.FirstOrDefault();
        string? printer = args.Length > 1 ? args[1] : EvolisSdkV3CardPrinter.InstalledPrinters.FirstOrDefault();
        string text = args.Length > 2 ? args[2] : "Bonjour";
        if (reader == null || printer == null)
        {
            Console.WriteLine($"Lecteur : {reader ?? "aucun"}, imprimante : {printer ?? "aucune"}");
            return 2;
        }
        Console.WriteLine($"Lecteur : {reader}, imprimante : {printer}");

        var cardReader = new PcScCardReader(reader, [new MifarePcScCardProvider(), new MifareUltraLightPcScCardProvider()]);
        var cardPrinter = new EvolisSdkV3CardPrinter(printer, true, cardReader);
        bool made = false;
        if (cardPrinter.Open())
        {
            // The recto is blank white at the printer's own size, so only what the factory draws
            // appears on it; it is disposed after ManufactureCard returns.
            using var recto = new Bitmap(cardPrinter.Width, cardPrinter.Height);
            using (var g = Graphics.FromImage(recto))
                g.Clear(Color.White);
            // With a null verso, ManufactureCard prints the recto only.
            made = cardPrinter.ManufactureCard(recto, null, new PersonalizeCardOptions(), new TextCardFactory(text));
            // Close runs only after a successful Open; it also closes the card reader if it is
            // open.
            cardPrinter.Close();
        }
        // LastError comes from ManufactureCard, or from DoOpen when Open failed, since Open clears
        // it first.
        Console.WriteLine(made ? "Carte faite." : $"Carte non faite : {cardPrinter.LastError}");
        return made ? 0 : 1;
    }

    /// <summary>
    /// Writes the text in a new application sector of a Mifare Classic card, the MAD being created
    /// when the card has none, and draws the card's serial number on the recto.
    /// </summary>
    private class TextCardFactory(string text) : ICardFactory
    {
        private const byte TransportKey = 1, AltTransportKey = 2, MadKey = 3;

        public bool PersonalizeCard(ICard card, ref Bitmap recto, ref Bitmap verso, ref PersonalizeCardOptions options)
        {
            // Cards from the UltraLight provider land here too; returning false makes
            // ManufactureCard fail with "Erreur de personnalisation de la carte".
            if (card is not MifareCard mifare)
            {
                Console.WriteLine($"Carte non Mifare Classic : {card.GetType().Name}");
                return false;
            }
            // A null serial number becomes an empty array rather than throwing; bytes show as
            // dashed hex pairs, so {0x04, 0xA1} gives "04-A1".
            var serialNumber = BitConverter.ToString(mifare.SerialNumber ?? []);
            Console.WriteLine($"Carte {serialNumber}");
            mifare.LoadKey(TransportKey, TransportKeys.KeyA);
            mifare.LoadKey(AltTransportKey, TransportKeys.AltKeyA);
            mifare.LoadKey(MadKey, TransportKeys.KeyB);
            // These numbers refer to the reader slots filled just above, so the keys must be
            // loaded first.
            mifare.TransportKeyNumber = TransportKey;
            mifare.AltTransportKeyNumber = AltTransportKey;
            mifare.UpdateMadKeyNumber = MadKey;
            if (mifare.Mad == null)
            {
                if (!mifare.CreateMad(true, 1, 1, TransportKeys.KeyB))
                {
                    Console.WriteLine("Création de la MAD impossible");
                    return false;
                }
                Console.WriteLine("MAD créée");
            }
            byte sector = mifare.AppendApplicationSector(ApplicationId, TransportKeys.TransportTrailler, TransportKey, MifareKey.KeyA, Encoding.UTF8.GetBytes(text));
            // AppendApplicationSector reports failure as sector 0.
            if (sector == 0)
            {
                Console.WriteLine("Écriture du secteur impossible");
                return false;
            }
            Console.WriteLine($"Texte écrit dans le secteur {sector}");
            // Recto is passed by ref, so this drawing reaches the bitmap ManufactureCard prints
            // only when personalization runs before printing (WriteCardBeforePrint).
            using (var g = Graphics.FromImage(recto))
                g.DrawString(serialNumber, new Font(FontFamily.GenericSansSerif, 14), Brushes.Black, 50, 50);
            return true;
        }
    }
}
