using System.Drawing;
using System.Drawing.Drawing2D;

namespace VellaRio;

/// <summary>
/// Une face de la carte ("recto" ou "verso") : un fond et une liste d'éléments dessinés dans
/// l'ordre.
/// </summary>
public class ImageCarte(string name)
{
    /// <summary>
    /// Format de carte ID-1 (mm)
    /// </summary>
    public const float LargeurCarte = 85.6f;
    public const float HauteurCarte = 53.98f;

    public string Name { get; set; } = name;

    public List<ElementCarte> ElementsCarte { get; } = [];

    /// <summary>
    /// Demi panneau couleur : limite à HalfPanelOffset mm du bord gauche.
    /// </summary>
    public bool HalfPanel { get; set; }

    public float HalfPanelOffset { get; set; }

    public bool FondCarte { get; set; }

    /// <summary>
    /// Le fond de carte est aussi imprimé sur la carte.
    /// </summary>
    public bool ImprimeFondCarte { get; set; }

    public Image? ImageFondCarte { get; set; }

    /// <summary>
    /// Valeurs exemple par champ : chaque champ d'un élément avec la valeur de même rang.
    /// </summary>
    public Dictionary<string, object> SampleValues
    {
        get
        {
            var values = new Dictionary<string, object>();
            foreach (var element in ElementsCarte.OfType<ContentElementCarte>())
            {
                if (string.IsNullOrEmpty(element.ContentArgKeys))
                    continue;
                var samples = element.ContentArgSamples?.Split(',') ?? [];
                var keys = element.ContentArgKeys!.Split(',');
                for (int i = 0; i < keys.Length && i < samples.Length; i++)
                    values[keys[i]] = samples[i];
            }
            return values;
        }
    }

    public Bitmap Bitmap(Graphics graphics, Dictionary<string, object> values) => Bitmap(graphics.DpiX, graphics.DpiY, values);

    /// <summary>
    /// Dessine la face à cette résolution ; pour l'impression, le fond de carte n'est dessiné que
    /// s'il doit être imprimé, et le repère du demi panneau ne l'est pas.
    /// </summary>
    public Bitmap Bitmap(float dpiX, float dpiY, Dictionary<string, object> values, bool impression = false)
    {
        var bitmap = new Bitmap((int)(LargeurCarte * dpiX / 25.4), (int)(HauteurCarte * dpiY / 25.4));
        bitmap.SetResolution(dpiX, dpiY);
        using var g = Graphics.FromImage(bitmap);
        g.Clear(Color.White);
        if (FondCarte && ImageFondCarte != null && (!impression || ImprimeFondCarte))
            g.DrawImage(ImageFondCarte, 0, 0, bitmap.Width, bitmap.Height);
        if (HalfPanel && !impression)
        {
            using var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash };
            var x = HalfPanelOffset * dpiX / 25.4f;
            g.DrawLine(pen, x, 0, x, bitmap.Height);
        }
        foreach (var element in ElementsCarte.Where(e => e.Visible))
            element.Draw(g, dpiX, dpiY, values);
        return bitmap;
    }
}
