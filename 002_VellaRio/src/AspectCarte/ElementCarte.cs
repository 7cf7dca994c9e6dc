using System.Drawing;
using System.Globalization;

namespace VellaRio;

public enum HorizontalContentAlignment { Left, Center, Right }

public enum VerticalContentAlignment { Top, Center, Bottom }

/// <summary>
/// Élément d'une face : position et taille en mm, rotation en degrés autour du coin haut gauche.
/// </summary>
public abstract class ElementCarte(string name)
{
    public string Name { get; set; } = name;

    public bool Visible { get; set; } = true;

    public float Left { get; set; }

    public float Top { get; set; }

    public float Width { get; set; } = 20;

    public float Height { get; set; } = 10;

    public float Rotation { get; set; }

    internal static float Pixels(float mm, float dpi) => mm * dpi / 25.4f;

    public void Draw(Graphics g, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        var state = g.Save();
        g.TranslateTransform(Pixels(Left, dpiX), Pixels(Top, dpiY));
        g.RotateTransform(Rotation);
        DrawContent(g, new RectangleF(0, 0, Pixels(Width, dpiX), Pixels(Height, dpiY)), dpiX, dpiY, values);
        g.Restore(state);
    }

    /// <summary>
    /// Dessine l'élément dans sa boîte, placée à l'origine.
    /// </summary>
    protected abstract void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values);
}

/// <summary>
/// Élément dont le texte est un format composite : {0}, {1}… sont les valeurs des champs.
/// </summary>
public abstract class ContentElementCarte(string name) : ElementCarte(name)
{
    public string? Content { get; set; }

    /// <summary>
    /// Champs séparés par des virgules.
    /// </summary>
    public string? ContentArgKeys { get; set; }

    /// <summary>
    /// Valeurs exemple séparées par des virgules, dans l'ordre des champs.
    /// </summary>
    public string? ContentArgSamples { get; set; }

    /// <summary>
    /// Le texte avec les valeurs des champs (vide pour un champ absent) ; un format invalide
    /// reste tel quel.
    /// </summary>
    public string Text(Dictionary<string, object>? values)
    {
        var content = Content ?? "";
        if (string.IsNullOrEmpty(ContentArgKeys))
            return content;
        var args = ContentArgKeys!.Split(',').Select(key => values != null && values.TryGetValue(key, out var value) ? value ?? "" : "").ToArray();
        try
        {
            return string.Format(CultureInfo.CurrentCulture, content, args);
        }
        catch (FormatException)
        {
            return content;
        }
    }
}

public class LabelElementCarte : ContentElementCarte
{
    public LabelElementCarte(string name) : base(name)
    {
        Content = name;
    }

    public Color Color { get; set; } = Color.Black;

    public bool IsBackGroundColor { get; set; }

    public Color BackGroundColor { get; set; } = Color.White;

    public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 10);

    public HorizontalContentAlignment HorizontalAlignment { get; set; }

    public VerticalContentAlignment VerticalAlignment { get; set; }

    /// <summary>
    /// La police est réduite jusqu'à ce que le texte tienne dans la boîte.
    /// </summary>
    public bool Adaptation { get; set; }

    protected override void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        if (IsBackGroundColor)
        {
            using var background = new SolidBrush(BackGroundColor);
            g.FillRectangle(background, box);
        }
        var text = Text(values);
        using var format = new StringFormat
        {
            Alignment = (StringAlignment)HorizontalAlignment,
            LineAlignment = (StringAlignment)VerticalAlignment
        };
        // En pixels pour dpiY : libgdiplus dessine les tailles en points à 96 dpi, quelle que soit
        // la résolution de l'image.
        var font = new Font(Font.FontFamily, Font.SizeInPoints * dpiY / 72, Font.Style, GraphicsUnit.Pixel);
        while (Adaptation && font.Size > 1 && !Fits(g.MeasureString(text, font, (int)box.Width, format), box))
            font = new Font(font.FontFamily, Math.Max(1, font.Size - 0.5f), font.Style, font.Unit);
        using var brush = new SolidBrush(Color);
        g.DrawString(text, font, brush, box, format);
    }

    private static bool Fits(SizeF size, RectangleF box) => size.Width <= box.Width && size.Height <= box.Height;
}

public class ImageElementCarte(string name) : ElementCarte(name)
{
    public Image? Image { get; set; }

    /// <summary>
    /// L'image est dessinée à sa taille en pixels lue à 300 dpi.
    /// </summary>
    public bool TailleOrigine { get; set; }

    /// <summary>
    /// Champ dont la valeur remplace l'image : chemin d'un fichier image ou octets de l'image.
    /// </summary>
    public string? ContentArgKey { get; set; }

    protected override void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        var image = Image;
        if (!string.IsNullOrEmpty(ContentArgKey) && values != null && values.TryGetValue(ContentArgKey!, out var value))
        {
            if (value is byte[] bytes)
                image = Image.FromStream(new MemoryStream(bytes));
            else if (value is string path && File.Exists(path))
                image = Image.FromFile(path);
        }
        if (image == null)
            return;
        if (TailleOrigine)
            box.Size = new SizeF(image.Width * dpiX / 300, image.Height * dpiY / 300);
        g.DrawImage(image, box);
    }
}

public class RectangleElementCarte(string name) : ElementCarte(name)
{
    public Color Color { get; set; } = Color.Black;

    protected override void DrawContent(Graphics g, RectangleF box, float dpiX, float dpiY, Dictionary<string, object> values)
    {
        using var brush = new SolidBrush(Color);
        g.FillRectangle(brush, box);
    }
}
