/*
 * Reads and writes a card layout of up to two faces as XML by reflecting over each object's public
 * read-write, non-indexed properties. Save writes one element per face, named Recto or Verso. Each
 * face element has one child per card element, named after that element's runtime type. Load
 * reverses this by resolving those child names to types in the VellaRio namespace of the
 * ElementCarte assembly. Simple values become invariant-culture attributes and images become
 * base64 PNG child elements, so ToXml and FromXml must handle the same kinds of value.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace VellaRio;

/// <summary>
/// Aspect d'une carte : un recto et un verso facultatif, enregistrés dans un document XML.
/// </summary>
public class AspectCarte
{
    public ImageCarte? Recto { get; set; }

    public ImageCarte? Verso { get; set; }

    /// <summary>
    /// Enregistre l'aspect : chaque face et chaque élément avec leurs propriétés, les images en
    /// PNG base64, les nombres dans la culture invariante.
    /// </summary>
    public void Save(string path)
    {
        var root = new XElement(nameof(AspectCarte));
        // A null face writes nothing, and Load then sets that face back to null.
        foreach (var (face, imageCarte) in new[] { (nameof(Recto), Recto), (nameof(Verso), Verso) })
        {
            if (imageCarte == null)
                continue;
            var faceElement = ToXml(face, imageCarte);
            // Elements are appended in list order after the face's own properties, and Load adds
            // them back in the same order.
            foreach (var elementCarte in imageCarte.ElementsCarte)
                faceElement.Add(ToXml(elementCarte.GetType().Name, elementCarte));
            root.Add(faceElement);
        }
        new XDocument(root).Save(path);
    }

    /// <summary>
    /// Lit un aspect enregistré par Save ; lève une exception si le fichier n'en est pas un.
    /// </summary>
    public void Load(string path)
    {
        var root = XDocument.Load(path).Root!;
        if (root.Name != nameof(AspectCarte))
            throw new FormatException($"Le fichier n'est pas un aspect carte : élément racine '{root.Name}'.");
        ImageCarte? Face(string face)
        {
            var faceElement = root.Element(face);
            if (faceElement == null)
                return null;
            // The Name attribute is read first because the constructor needs it; FromXml then
            // fills in the other properties.
            var imageCarte = new ImageCarte((string)faceElement.Attribute(nameof(ImageCarte.Name))!);
            FromXml(faceElement, imageCarte);
            // Only children whose name ends in ElementCarte are element records. A face's image
            // children, which are named after their property, are skipped here.
            foreach (var element in faceElement.Elements().Where(e => e.Name.LocalName.EndsWith(nameof(ElementCarte))))
            {
                // For example, a child named LabelElementCarte resolves to
                // VellaRio.LabelElementCarte. An unknown name, or a type that does not derive from
                // ElementCarte, is rejected with FormatException.
                var type = typeof(ElementCarte).Assembly.GetType($"{nameof(VellaRio)}.{element.Name.LocalName}");
                if (type == null || !type.IsSubclassOf(typeof(ElementCarte)))
                    throw new FormatException($"Type d'élément inconnu : '{element.Name.LocalName}'.");
                // Each element type needs a constructor that takes only the name string.
                var elementCarte = (ElementCarte)Activator.CreateInstance(type, (string)element.Attribute(nameof(ElementCarte.Name))!);
                FromXml(element, elementCarte);
                imageCarte.ElementsCarte.Add(elementCarte);
            }
            return imageCarte;
        }
        Recto = Face(nameof(Recto));
        Verso = Face(nameof(Verso));
    }

    /// <summary>
    /// Get-only properties and indexers are ignored on both sides, so only properties that can be
    /// both read and set round-trip.
    /// </summary>
    private static IEnumerable<PropertyInfo> Properties(object item)
        => item.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);

    /// <summary>
    /// Les propriétés simples en attributs, les images en éléments enfants.
    /// </summary>
    private static XElement ToXml(string name, object item)
    {
        var element = new XElement(name);
        foreach (var property in Properties(item))
        {
            // Examples: Color.Black is written as FF000000, a Font as family;size;style;unit such
            // as Arial;10;Bold;Point, and floats always use '.' as the decimal separator.
            var value = property.GetValue(item);
            if (value is Image image)
            {
                using var stream = new MemoryStream();
                // The PNG bytes are copied out with ToArray before the stream is disposed at the
                // end of the block.
                image.Save(stream, ImageFormat.Png);
                element.Add(new XElement(property.Name, Convert.ToBase64String(stream.ToArray())));
            }
            else if (value != null)
                element.SetAttributeValue(property.Name, value switch
                {
                    Color color => color.ToArgb().ToString("X8", CultureInfo.InvariantCulture),
                    Font font => string.Join(";", font.FontFamily.Name, font.Size.ToString(CultureInfo.InvariantCulture), font.Style, font.Unit),
                    IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                    _ => value.ToString()
                });
        }
        return element;
    }

    private static void FromXml(XElement element, object item)
    {
        foreach (var property in Properties(item))
        {
            var type = property.PropertyType;
            // Only properties declared exactly as Image are read from child elements. If the child
            // is missing, the property keeps its current value.
            if (type == typeof(Image))
            {
                var image = element.Element(property.Name);
                // The stream is left open because Image.FromStream requires it to stay open for
                // the image's lifetime.
                if (image != null)
                    property.SetValue(item, Image.FromStream(new MemoryStream(Convert.FromBase64String(image.Value))));
                continue;
            }
            var text = (string?)element.Attribute(property.Name);
            // An attribute absent from the file leaves the value set by the constructor.
            if (text == null)
                continue;
            // Unwraps Nullable<T>, so a float? property is parsed as float.
            type = Nullable.GetUnderlyingType(type) ?? type;
            object value;
            // Hex parsing into int wraps around: FF000000 gives -16777216, which FromArgb turns
            // back into opaque black.
            if (type == typeof(Color))
                value = Color.FromArgb(int.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            else if (type == typeof(Font))
            {
                // Expects the four parts written by ToXml. Combined styles appear as "Bold,
                // Italic", which contain no ';', and Enum.Parse accepts that comma form.
                var parts = text.Split(';');
                value = new Font(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]), (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), parts[3]));
            }
            else if (type.IsEnum)
                value = Enum.Parse(type, text);
            else
                value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            property.SetValue(item, value);
        }
    }
}
