using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.OneD;
using ZXing.PDF417;
using ZXing.QrCode;

namespace VellaRio;

/// <summary>
/// Symbologies dans l'ordre de la liste du formulaire ; 0 : pas de symbologie.
/// </summary>
public enum BarcodeSymbology
{
    None,
    Code39,
    Code39WithCheck,
    Code93,
    Code128,
    Code11,
    Code11WithCheck,
    Ean13,
    Ean8,
    Standard2of5,
    Standard2of5WithCheck,
    Interleaved2of5,
    Interleaved2of5WithCheck,
    Pdf417
}

/// <summary>
/// Code barres : Width est la largeur en mm d'une barre étroite, Height la hauteur des barres.
/// Un texte que la symbologie ne sait pas coder ne dessine rien.
/// </summary>
public class BarcodeElementCarte : ContentElementCarte
{
    private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

    public BarcodeElementCarte(string name) : base(name)
    {
        Width = 0.3f;
        Content = "123456";
    }

    public BarcodeSymbology Symbology { get; set; } = BarcodeSymbology.Code128;

    protected override void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        var modules = Encode(Symbology, Text(values));
        if (modules == null)
            return;
        int rows = modules.GetLength(0), columns = modules.GetLength(1);
        float height = box.Height / rows;
        for (int row = 0; row < rows; row++)
            for (int column = 0; column < columns; column++)
                if (modules[row, column])
                    g.FillRectangle(Brushes.Black, column * box.Width, row * height, box.Width, height);
    }

    /// <summary>
    /// Les modules du code (lignes, colonnes ; une ligne pour un code linéaire), un module étant
    /// une barre ou un espace étroit ; null si le texte ne peut pas être codé.
    /// </summary>
    public static bool[,]? Encode(BarcodeSymbology symbology, string text)
    {
        try
        {
            bool[]? line = symbology switch
            {
                BarcodeSymbology.Code39 => new Code39Writer().encode(text),
                BarcodeSymbology.Code39WithCheck => new Code39Writer().encode(text + Code39Check(text)),
                BarcodeSymbology.Code93 => new Code93Writer().encode(text),
                BarcodeSymbology.Code128 => new Code128Writer().encode(text),
                BarcodeSymbology.Code11 => Code11(text),
                BarcodeSymbology.Code11WithCheck => Code11(text + Code11Check(text)),
                BarcodeSymbology.Ean13 => new EAN13Writer().encode(text),
                BarcodeSymbology.Ean8 => new EAN8Writer().encode(text),
                BarcodeSymbology.Standard2of5 => Standard2of5(text),
                BarcodeSymbology.Standard2of5WithCheck => Standard2of5(text + Mod10Check(text)),
                BarcodeSymbology.Interleaved2of5 => new ITFWriter().encode(text),
                BarcodeSymbology.Interleaved2of5WithCheck => new ITFWriter().encode(text + Mod10Check(text)),
                _ => null
            };
            if (line != null)
            {
                var modules = new bool[1, line.Length];
                for (int i = 0; i < line.Length; i++)
                    modules[0, i] = line[i];
                return modules;
            }
            if (symbology == BarcodeSymbology.Pdf417)
                return Modules(new PDF417Writer().encode(text, BarcodeFormat.PDF_417, 0, 0, new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = 0 }));
        }
        catch (Exception)
        {
        }
        return null;
    }

    internal static bool[,] Modules(BitMatrix matrix)
    {
        var modules = new bool[matrix.Height, matrix.Width];
        for (int y = 0; y < matrix.Height; y++)
            for (int x = 0; x < matrix.Width; x++)
                modules[y, x] = matrix[x, y];
        return modules;
    }

    /// <summary>
    /// Caractère de contrôle modulo 43 du Code 39.
    /// </summary>
    public static char Code39Check(string text)
    {
        int sum = 0;
        foreach (var c in text)
        {
            int value = Code39Chars.IndexOf(c);
            if (value < 0)
                throw new ArgumentException($"Caractère non codable en Code 39 : '{c}'");
            sum += value;
        }
        return Code39Chars[sum % 43];
    }

    /// <summary>
    /// Chiffre de contrôle modulo 10, poids 3 et 1 en partant de la droite.
    /// </summary>
    public static char Mod10Check(string digits)
    {
        if (digits.Length == 0 || !digits.All(char.IsDigit))
            throw new ArgumentException("Seuls des chiffres peuvent être codés");
        int sum = digits.Reverse().Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
        return (char)('0' + (10 - sum % 10) % 10);
    }

    /// <summary>
    /// Chiffre de contrôle C du Code 11 : poids 1 à 10 en partant de la droite, modulo 11.
    /// </summary>
    public static char Code11Check(string text)
    {
        int sum = text.Reverse().Select((c, i) => Code11Value(c) * (i % 10 + 1)).Sum();
        return "0123456789-"[sum % 11];
    }

    private static int Code11Value(char c)
        => c == '-' ? 10 : char.IsDigit(c) ? c - '0' : throw new ArgumentException($"Caractère non codable en Code 11 : '{c}'");

    /// <summary>
    /// Code 11 : cinq éléments par caractère, barre, espace, barre, espace, barre (1 : large),
    /// séparés par un espace étroit, entre les caractères de début et de fin.
    /// </summary>
    private static readonly string[] Code11Patterns = ["00001", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "10000", "00100"];
    private const string Code11StartStop = "00110";

    public static bool[] Code11(string text)
    {
        if (text.Length == 0)
            throw new ArgumentException("Texte vide");
        var patterns = new[] { Code11StartStop }.Concat(text.Select(c => Code11Patterns[Code11Value(c)])).Append(Code11StartStop);
        var modules = new List<bool>();
        foreach (var pattern in patterns)
        {
            if (modules.Count > 0)
                modules.Add(false);
            for (int i = 0; i < pattern.Length; i++)
                modules.AddRange(Enumerable.Repeat(i % 2 == 0, pattern[i] == '1' ? 3 : 1));
        }
        return [.. modules];
    }

    /// <summary>
    /// Standard 2 of 5 : cinq barres par chiffre dont deux larges, espaces étroits ; début barres
    /// large, large, étroite, fin barres large, étroite, large.
    /// </summary>
    private static readonly string[] Standard2of5Patterns = ["00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010"];

    public static bool[] Standard2of5(string digits)
    {
        if (digits.Length == 0 || !digits.All(char.IsDigit))
            throw new ArgumentException("Seuls des chiffres peuvent être codés");
        var bars = "110" + string.Concat(digits.Select(c => Standard2of5Patterns[c - '0'])) + "101";
        var modules = new List<bool>();
        foreach (var bar in bars)
        {
            modules.AddRange(Enumerable.Repeat(true, bar == '1' ? 3 : 1));
            modules.Add(false);
        }
        modules.RemoveAt(modules.Count - 1);
        return [.. modules];
    }
}

/// <summary>
/// QR code : NbPixels est la taille d'un module en points à 300 dpi.
/// </summary>
public class QRcodeElementCarte : ContentElementCarte
{
    public QRcodeElementCarte(string name) : base(name)
    {
        Content = "QRcode";
    }

    public int NbPixels { get; set; } = 4;

    protected override void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        bool[,] modules;
        try
        {
            modules = BarcodeElementCarte.Modules(new QRCodeWriter().encode(Text(values), BarcodeFormat.QR_CODE, 0, 0, new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = 0 }));
        }
        catch (Exception)
        {
            return;
        }
        float width = NbPixels * dpiX / 300, height = NbPixels * dpiY / 300;
        for (int y = 0; y < modules.GetLength(0); y++)
            for (int x = 0; x < modules.GetLength(1); x++)
                if (modules[y, x])
                    g.FillRectangle(Brushes.Black, x * width, y * height, width, height);
    }
}
