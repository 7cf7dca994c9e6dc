/*
 * Tests card faces: saving and reloading a layout, rejecting files that are not layouts, drawing a
 * face to a bitmap at a given resolution with sample or row values, and encoding barcodes with
 * their check characters. Sample builds a recto holding one element of each kind, which several
 * tests draw or round-trip. Rendering assertions read single pixels or count dark pixels inside
 * boxes given in mm, which Mm converts to pixels at 300 dpi. Because one layout feeds several
 * tests, moving an element in Sample shifts the pixel positions those tests probe.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace VellaRio.Tests;

public class AspectCarteTests
{
    /// <summary>
    /// A bitmap filled with one colour; it serves as a background, as photos and, through Png, as a
    /// photo value given as bytes.
    /// </summary>
    private static Bitmap Plain(int width, int height, Color color)
    {
        var bitmap = new Bitmap(width, height);
        using var g = Graphics.FromImage(bitmap);
        g.Clear(color);
        return bitmap;
    }

    /// <summary>
    /// PNG bytes let images be compared by content and also stand for a photo value in a row.
    /// </summary>
    private static byte[] Png(Image image)
    {
        using var stream = new MemoryStream();
        image.Save(stream, ImageFormat.Png);
        return stream.ToArray();
    }

    /// <summary>
    /// A recto with every kind of element, each in its own place (mm), and a background.
    /// </summary>
    public static AspectCarte Sample()
    {
        // The background is shown on screen but not printed; the print bitmap at the end of
        // FaceIsDrawnAsItsElementsSay checks that it comes out white.
        var recto = new ImageCarte("recto") { HalfPanel = true, HalfPanelOffset = 42.5f, FondCarte = true, ImprimeFondCarte = false, ImageFondCarte = Plain(20, 10, Color.FromArgb(200, 230, 255)) };
        recto.ElementsCarte.Add(new LabelElementCarte("Nom")
        {
            Left = 2, Top = 2, Width = 40, Height = 8, Content = "{0} {1}", ContentArgKeys = "prenom,nom", ContentArgSamples = "Jean,DUPONT",
            Color = Color.FromArgb(255, 0, 0, 128), IsBackGroundColor = true, BackGroundColor = Color.Yellow, Font = new Font(FontFamily.GenericSansSerif, 12.5f, FontStyle.Bold),
            HorizontalAlignment = HorizontalContentAlignment.Center, VerticalAlignment = VerticalContentAlignment.Bottom, Adaptation = true
        });
        // The 30 by 30 green image is stretched over a 20 by 25 mm box.
        recto.ElementsCarte.Add(new ImageElementCarte("Photo") { Left = 60, Top = 2, Width = 20, Height = 25, Image = Plain(30, 30, Color.Green), ContentArgKey = "photo" });
        // Turned by 90°, this 10 by 20 mm rectangle ends up lying across the box from 40 to 60 mm
        // wide and 30 to 40 mm high that the drawing test probes.
        recto.ElementsCarte.Add(new RectangleElementCarte("Bande") { Left = 50, Top = 30, Width = 10, Height = 20, Rotation = 90, Color = Color.Blue });
        recto.ElementsCarte.Add(new QRcodeElementCarte("QR") { Left = 60, Top = 30, NbPixels = 5, Content = "https://exemple/{0}", ContentArgKeys = "id", ContentArgSamples = "42" });
        // A module 0.254 mm wide is 1/100 in, which is 3 dots at 300 dpi.
        recto.ElementsCarte.Add(new BarcodeElementCarte("Code") { Left = 2, Top = 40, Width = 0.254f, Height = 8, Symbology = BarcodeSymbology.Code128, Content = "N{0}", ContentArgKeys = "id", ContentArgSamples = "42", Visible = true });
        // Its red box covers the point (300, 300) used to check the background, so drawing it
        // would break that assertion too.
        recto.ElementsCarte.Add(new LabelElementCarte("Caché") { Visible = false, Left = 2, Top = 20, Width = 30, Height = 10, IsBackGroundColor = true, BackGroundColor = Color.Red });
        return new AspectCarte { Recto = recto, Verso = new ImageCarte("verso") };
    }

    /// <summary>
    /// Counts pixels whose red and green are both below 128: black text and pure blue count, while
    /// yellow, green (G = 128), red and the pale background do not.
    /// </summary>
    private static int Dark(Bitmap bitmap, Rectangle box)
        => Enumerable.Range(box.Left, box.Width).SelectMany(x => Enumerable.Range(box.Top, box.Height).Select(y => bitmap.GetPixel(x, y))).Count(c => c.R < 128 && c.G < 128);

    /// <summary>
    /// Pixels of a box in mm at 300 dpi.
    /// </summary>
    private static Rectangle Mm(float left, float top, float width, float height)
        => Rectangle.FromLTRB((int)(left * 300 / 25.4), (int)(top * 300 / 25.4), (int)((left + width) * 300 / 25.4), (int)((top + height) * 300 / 25.4));

    /// <summary>
    /// Compares every writable property of the two objects; read-only ones are skipped.
    /// </summary>
    private static void AssertSameProperties(object expected, object actual)
    {
        // Images are compared as PNG bytes, fonts by name, size and style, and colours by ARGB,
        // since Color equality also compares the colour's name.
        Assert.Equal(expected.GetType(), actual.GetType());
        foreach (var property in expected.GetType().GetProperties().Where(p => p.CanWrite))
        {
            object? e = property.GetValue(expected), a = property.GetValue(actual);
            if (e is Image image)
                Assert.Equal(Png(image), Png((Image)a!));
            else if (e is Font font)
                Assert.Equal((font.Name, font.Size, font.Style), (((Font)a!).Name, ((Font)a).Size, ((Font)a).Style));
            else if (e is Color color)
                Assert.Equal(color.ToArgb(), ((Color)a!).ToArgb());
            else
                Assert.Equal(e, a);
        }
    }

    [Fact]
    public void SaveThenLoadGivesTheSameAspect()
    {
        var aspect = Sample();
        // GetTempFileName creates an empty file, which Save then overwrites.
        var path = Path.GetTempFileName();
        aspect.Save(path);
        var loaded = new AspectCarte();
        loaded.Load(path);
        AssertSameProperties(aspect.Recto!, loaded.Recto!);
        Assert.Equal(aspect.Recto!.ElementsCarte.Count, loaded.Recto!.ElementsCarte.Count);
        for (int i = 0; i < aspect.Recto.ElementsCarte.Count; i++)
            AssertSameProperties(aspect.Recto.ElementsCarte[i], loaded.Recto.ElementsCarte[i]);
        Assert.Equal("verso", loaded.Verso!.Name);
        Assert.Empty(loaded.Verso.ElementsCarte);

        // Loading into the same object that already holds a verso must give null, so Load replaces
        // what was there.
        aspect.Verso = null;
        aspect.Save(path);
        loaded.Load(path);
        Assert.Null(loaded.Verso);
        File.Delete(path);
    }

    [Fact]
    public void LoadOfAnotherFileThrows()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, "<autre/>");
        // Well-formed XML with another root, or an unknown element kind inside a face, gives
        // FormatException; text that is not XML gives an XmlException or a subclass of it.
        Assert.Throws<FormatException>(() => new AspectCarte().Load(path));
        File.WriteAllText(path, "pas du XML");
        Assert.ThrowsAny<System.Xml.XmlException>(() => new AspectCarte().Load(path));
        File.WriteAllText(path, "<AspectCarte><Recto Name='recto'><InconnuElementCarte Name='x'/></Recto></AspectCarte>");
        Assert.Throws<FormatException>(() => new AspectCarte().Load(path));
        File.Delete(path);
    }

    [Fact]
    public void FaceIsDrawnAsItsElementsSay()
    {
        var recto = Sample().Recto!;
        // The samples of all elements are merged by key: "id" comes from both the QR code and the
        // barcode with the same sample, and "photo" has none, so it is absent.
        Assert.Equal(new Dictionary<string, object> { ["prenom"] = "Jean", ["nom"] = "DUPONT", ["id"] = "42" }, recto.SampleValues);
        using var bitmap = recto.Bitmap(300, 300, recto.SampleValues);
        // At 300 dpi, 1011 by 637 pixels is about 85.6 by 54 mm.
        Assert.Equal((1011, 637), (bitmap.Width, bitmap.Height));
        // Background, then the half panel line.
        Assert.Equal(Color.FromArgb(200, 230, 255).ToArgb(), bitmap.GetPixel(300, 300).ToArgb());
        // The half panel at 42.5 mm falls at 42.5 × 300 / 25.4 = 501.97 pixels, so either column
        // 501 or 502 may hold the line.
        Assert.Contains(Enumerable.Range(0, 30), y => bitmap.GetPixel(501, y).R < 180 || bitmap.GetPixel(502, y).R < 180);
        // Label: yellow background and dark blue text.
        Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(30, 30).ToArgb());
        // Between 100 and 10000 dark pixels means text was drawn without filling the 40 by 8 mm
        // box (about 472 by 94 pixels).
        Assert.InRange(Dark(bitmap, Mm(2, 2, 40, 8)), 100, 10000);
        // Image stretched to its box; rectangle turned by 90° about its top left corner.
        Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(Mm(60, 2, 20, 25).Right - 30, Mm(60, 2, 20, 25).Bottom - 30).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(Mm(40, 30, 20, 10).Left + 3, Mm(40, 30, 20, 10).Top + 3).ToArgb());
        // This point lies where the rectangle's unturned bottom left would be.
        Assert.NotEqual(Color.Blue.ToArgb(), bitmap.GetPixel(Mm(50, 30, 10, 20).Left + 30, Mm(50, 30, 10, 20).Bottom - 3).ToArgb());
        // QR code: 5 dots a module, its finder pattern at the top left corner.
        var qr = Mm(60, 30, 1, 1).Location;
        // Pixel 2 lies in module 0, the black outer ring of the finder pattern; pixel 7 lies in
        // module 1, its light ring.
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(qr.X + 2, qr.Y + 2).ToArgb());
        Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(qr.X + 7, qr.Y + 7).ToArgb());
        // Barcode: one module is 1/100 in, so 3 dots at 300 dpi.
        var modules = BarcodeElementCarte.Encode(BarcodeSymbology.Code128, "N42")!;
        var code = Mm(2, 40, 0, 8).Location;
        // Each module is sampled at its middle dot (offset 1 of 3), 20 pixels below the top, and
        // compared with row 0 of the encoded modules; "N{0}" with id 42 gives "N42".
        var line = Enumerable.Range(0, modules.GetLength(1)).Select(i => bitmap.GetPixel(code.X + i * 3 + 1, code.Y + 20).ToArgb() == Color.Black.ToArgb());
        Assert.Equal(Enumerable.Range(0, modules.GetLength(1)).Select(i => modules[0, i]), line);
        // The hidden label is not drawn.
        Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(Mm(2, 20, 30, 10).Left + 5, Mm(2, 20, 30, 10).Top + 5).ToArgb());

        // Printing leaves out the unprinted background and the half panel line.
        using var print = recto.Bitmap(300, 300, recto.SampleValues, impression: true);
        Assert.Equal(Color.White.ToArgb(), print.GetPixel(300, 300).ToArgb());
        Assert.DoesNotContain(Enumerable.Range(0, 30), y => print.GetPixel(501, y).R < 180 || print.GetPixel(502, y).R < 180);
    }

    [Fact]
    public void LabelHasTheSameSizeInMmAtEveryResolution()
    {
        var face = new ImageCarte("recto");
        face.ElementsCarte.Add(new LabelElementCarte("Titulaire : Dupont Alice") { Left = 2, Top = 2, Width = 60 });
        // The width from the first to the last column holding any pixel with red below 128.
        int InkedWidth(float dpi)
        {
            using var bitmap = face.Bitmap(dpi, dpi, face.SampleValues);
            var inked = Enumerable.Range(0, bitmap.Width).Where(x => Enumerable.Range(0, bitmap.Height).Any(y => bitmap.GetPixel(x, y).R < 128)).ToList();
            return inked.Last() - inked.First() + 1;
        }
        // The ratio must stay within 10% of 300 / 96 = 3.125, so the text keeps its size in mm.
        Assert.InRange(InkedWidth(300) / (double)InkedWidth(96), 300 / 96.0 * 0.9, 300 / 96.0 * 1.1);
    }

    [Fact]
    public void RowValuesReplaceTheSamples()
    {
        var recto = Sample().Recto!;
        // id is an int here, formatted as 4242, and the photo is given as PNG bytes.
        var row = new Dictionary<string, object> { ["prenom"] = "Marie-Hélène", ["nom"] = "DE LA FONTAINE", ["id"] = 4242, ["photo"] = Png(Plain(5, 5, Color.Black)) };
        using var sample = recto.Bitmap(300, 300, recto.SampleValues);
        using var bitmap = recto.Bitmap(300, 300, row);
        Assert.NotEqual(Dark(sample, Mm(2, 2, 40, 8)), Dark(bitmap, Mm(2, 2, 40, 8)));
        // 100 pixels into the photo box, the black row photo replaces the green sample.
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(Mm(60, 2, 20, 25).Left + 100, Mm(60, 2, 20, 25).Top + 100).ToArgb());
        var modules = BarcodeElementCarte.Encode(BarcodeSymbology.Code128, "N4242")!;
        var code = Mm(2, 40, 0, 8).Location;
        Assert.Equal(Enumerable.Range(0, modules.GetLength(1)).Select(i => modules[0, i]),
            Enumerable.Range(0, modules.GetLength(1)).Select(i => bitmap.GetPixel(code.X + i * 3 + 1, code.Y + 20).ToArgb() == Color.Black.ToArgb()));

        var path = Path.GetTempFileName();
        // A photo value that is a string is taken as the path of an image file.
        Plain(5, 5, Color.Red).Save(path, ImageFormat.Png);
        row["photo"] = path;
        using var fromFile = recto.Bitmap(300, 300, row);
        Assert.Equal(Color.Red.ToArgb(), fromFile.GetPixel(Mm(60, 2, 20, 25).Left + 100, Mm(60, 2, 20, 25).Top + 100).ToArgb());
    }

    [Fact]
    public void EachSymbologyIsDrawn()
    {
        // Texts sized to what each symbology accepts: 12 digits for EAN-13, 7 for EAN-8, an even
        // count for Interleaved 2 of 5, and 3 digits there with the check so the total becomes
        // even; the others get "12345".
        var texts = new Dictionary<BarcodeSymbology, string>
        {
            [BarcodeSymbology.Ean13] = "400638133393", [BarcodeSymbology.Ean8] = "9638507",
            [BarcodeSymbology.Interleaved2of5] = "1234", [BarcodeSymbology.Interleaved2of5WithCheck] = "123",
        };
        foreach (BarcodeSymbology symbology in Enum.GetValues(typeof(BarcodeSymbology)))
        {
            if (symbology == BarcodeSymbology.None)
                continue;
            var face = new ImageCarte("recto");
            face.ElementsCarte.Add(new BarcodeElementCarte("Code") { Symbology = symbology, Content = texts.TryGetValue(symbology, out var text) ? text : "12345", Left = 5, Top = 5, Height = 20, Width = 0.25f });
            using var bitmap = face.Bitmap(300, 300, face.SampleValues);
            Assert.True(Dark(bitmap, Mm(5, 5, 75, 20)) > 500, symbology.ToString());
        }
    }

    [Fact]
    public void NewElementsShowWithinTheFormLimits()
    {
        var face = new ImageCarte("recto");
        face.ElementsCarte.AddRange([new LabelElementCarte("Nouveau texte"), new ImageElementCarte("Nouvelle image"), new BarcodeElementCarte("Nouveau code barres"), new QRcodeElementCarte("Nouveau QRcode"), new RectangleElementCarte("Nouveau rectangle")]);
        foreach (var element in face.ElementsCarte)
        {
            // New elements must fit the 86 by 54 mm form.
            Assert.InRange(element.Left + element.Width, 0, 86);
            Assert.InRange(element.Top + element.Height, 0, 54);
            Assert.InRange(element.Rotation, 0, 360);
            Assert.True(element.Visible);
        }
        Assert.InRange(((QRcodeElementCarte)face.ElementsCarte[3]).NbPixels, 1, 360);
        // Image elements are left out of the drawing check.
        foreach (var element in face.ElementsCarte.Where(e => e is not ImageElementCarte))
        {
            var single = new ImageCarte("recto");
            single.ElementsCarte.Add(element);
            using var bitmap = single.Bitmap(96, 96, single.SampleValues);
            // At 96 dpi the face is 323 by 204 pixels, the same mm size as 1011 by 637 at 300 dpi.
            Assert.Equal((323, 204), (bitmap.Width, bitmap.Height));
            Assert.True(Dark(bitmap, new Rectangle(0, 0, 323, 204)) > 10, element.Name);
        }
    }

    [Fact]
    public void ContentFormatsTheValuesOfItsKeys()
    {
        var label = new LabelElementCarte("x") { Content = "{0} {1}!", ContentArgKeys = "a,b" };
        Assert.Equal("1 deux!", label.Text(new() { ["a"] = 1, ["b"] = "deux" }));
        // A missing key formats as an empty string, and a null dictionary empties every argument.
        Assert.Equal("1 !", label.Text(new() { ["a"] = 1 }));
        Assert.Equal(" !", label.Text(null));
        label.Content = "{0} {2";
        // A malformed format or an index past the keys leaves Content as it is.
        Assert.Equal("{0} {2", label.Text(new() { ["a"] = 1 }));
        label.Content = "{3}";
        Assert.Equal("{3}", label.Text(new() { ["a"] = 1 }));
        label.ContentArgKeys = "";
        Assert.Equal("{3}", label.Text(new() { ["a"] = 1 }));
    }

    [Fact]
    public void CheckCharactersAndDigits()
    {
        // With C 12, O 24, D 13, E 14, 3 and 9, the sum is 75 and 75 mod 43 = 32, which is W; for
        // Mod10, weights 3 and 1 from the left give 3 × 14 + 16 = 58, and 2 makes 60; for Code 11,
        // weights 1 to 6 from the right on 123-45, with - as 10, give 71, and 71 mod 11 = 5.
        Assert.Equal('W', BarcodeElementCarte.Code39Check("CODE39"));
        Assert.Equal('2', BarcodeElementCarte.Mod10Check("03600029145"));
        Assert.Equal('5', BarcodeElementCarte.Code11Check("123-45"));
        // Each WithCheck symbology must encode exactly like its plain form with the check
        // character appended.
        Assert.Equal(BarcodeElementCarte.Encode(BarcodeSymbology.Code39, "CODE39W"), BarcodeElementCarte.Encode(BarcodeSymbology.Code39WithCheck, "CODE39"));
        Assert.Equal(BarcodeElementCarte.Encode(BarcodeSymbology.Interleaved2of5, "036000291452"), BarcodeElementCarte.Encode(BarcodeSymbology.Interleaved2of5WithCheck, "03600029145"));
        Assert.Equal(BarcodeElementCarte.Encode(BarcodeSymbology.Standard2of5, "036000291452"), BarcodeElementCarte.Encode(BarcodeSymbology.Standard2of5WithCheck, "03600029145"));
        Assert.Equal(BarcodeElementCarte.Encode(BarcodeSymbology.Code11, "123-455"), BarcodeElementCarte.Encode(BarcodeSymbology.Code11WithCheck, "123-45"));
    }

    private static string Bits(bool[] modules) => string.Concat(modules.Select(m => m ? '1' : '0'));

    [Fact]
    public void Code11AndStandard2of5Patterns()
    {
        // Start/stop n n W W n, "1" W n n n W; wide is three modules, a narrow space between characters.
        Assert.Equal("101110001" + "0" + "111010111" + "0" + "101110001", Bits(BarcodeElementCarte.Code11("1")));
        // Start bars W W n, "0" n n W W n, stop W n W; narrow spaces.
        Assert.Equal("1110111010" + "1010111011101" + "0" + "111010111", Bits(BarcodeElementCarte.Standard2of5("0")));
    }

    [Fact]
    public void TextsThatASymbologyCannotEncodeDrawNothing()
    {
        // Too short, a non-digit, an odd length, a letter, empty text, lower case, a non-ASCII
        // character and no symbology all give null.
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Ean13, "12345"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Ean8, "12A4567"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Interleaved2of5, "123"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Code11, "12A"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Standard2of5WithCheck, ""));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Code39WithCheck, "abc"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.Code128, "é"));
        Assert.Null(BarcodeElementCarte.Encode(BarcodeSymbology.None, "123"));
        var face = new ImageCarte("recto");
        face.ElementsCarte.Add(new BarcodeElementCarte("Code") { Symbology = BarcodeSymbology.Ean8, Content = "abc" });
        face.ElementsCarte.Add(new QRcodeElementCarte("QR") { Content = "" });
        using var bitmap = face.Bitmap(96, 96, face.SampleValues);
        // A barcode that cannot be encoded and an empty QR code leave no dark pixel anywhere on
        // the face.
        Assert.Equal(0, Dark(bitmap, new Rectangle(0, 0, 323, 204)));
    }
}
