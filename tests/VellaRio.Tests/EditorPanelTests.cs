/*
 * Drives the card editor form that EditorTest opens, reaching its controls by name and calling its
 * click and Validated handlers directly, with Ui.Answering supplying the file and dialog answers
 * those handlers ask for. The tree's selected node decides which face or element the next handler
 * acts on, so each step depends on the selection made before it. Changes wraps an edit and asserts
 * that the preview picture was replaced. Edits are then checked against the face and element
 * objects held by the form, and files written by the form are read back from the test folder.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dice.AspectCarte.Tool;

namespace VellaRio.Tests;

public class EditorPanelTests : EditorTest
{
    /// <summary>
    /// Looks up a control of the form by its name, so a renamed control makes the lookup fail here
    /// rather than in the assertion that uses it.
    /// </summary>
    private T Control<T>(string name) where T : System.Windows.Forms.Control => Ui.Get<T>(_form, name);

    /// <summary>
    /// The change reaches the preview.
    /// </summary>
    private void Changes(Action change)
    {
        // The check compares Image references, not pixels: the handler must give the preview a new
        // Image, so an edit that only drew into the existing bitmap would fail this test.
        var before = Control<PictureBox>("pictureBox").Image;
        change();
        Assert.NotSame(before, Control<PictureBox>("pictureBox").Image);
    }

    private string Png(string name, int width, int height, Color color)
    {
        // Writes a solid-colour PNG of the given pixel size into the test's temporary folder and
        // returns its path; SetResolution stamps 300 dpi on it, which the image loader later reads
        // to turn pixels into millimetres.
        var path = Path.Combine(_folder, name);
        using var bitmap = new Bitmap(width, height);
        using (var g = Graphics.FromImage(bitmap))
            g.Clear(color);
        bitmap.SetResolution(300, 300);
        bitmap.Save(path, ImageFormat.Png);
        return path;
    }

    [Fact]
    public void FacePanelEditsTheFace()
    {
        var recto = Aspect.Recto!;
        // Node 1 is the verso of the new document, and selecting it makes it the face that
        // removeVersoButton_Click removes.
        Tree.SelectedNode = Tree.Nodes[1];
        Ui.Call(_form, "removeVersoButton_Click");
        Assert.Null(Aspect.Verso);
        Assert.Single(Tree.Nodes);
        // The recto is selected again, so a face button adds to it.
        Ui.Call(_form, "newLabelButton_Click");
        Assert.Equal("Nouveau texte", recto.ElementsCarte.Single().Name);
        // With no verso, the add button is shown; adding one creates a face named "verso" and
        // selects its node, whose Tag is the face object itself.
        Assert.True(Control<Button>("addVersoButton").Visible);
        Ui.Call(_form, "addVersoButton_Click");
        Assert.Equal("verso", Aspect.Verso!.Name);
        Assert.Same(Aspect.Verso, Tree.SelectedNode.Tag);

        // Back on the recto, each face setting must redraw the preview; the background loader's
        // file dialog is answered with a 20×10 orange PNG.
        Tree.SelectedNode = Tree.Nodes[0];
        Changes(() => Control<CheckBox>("halfPanelCheckBox").Checked = true);
        Changes(() => Control<NumericUpDown>("halfPanelOffsetNumericUpDown").Value = 40.5m);
        Changes(() => Control<CheckBox>("fondCarteCheckBox").Checked = true);
        Changes(() => Ui.Answering(() => Ui.Call(_form, "chargerFondButton_Click"), Ui.File(Png("fond.png", 20, 10, Color.Orange))));
        Changes(() => Control<CheckBox>("imprimeFondCarteCheckBox").Checked = true);
        Assert.Equal((true, 40.5f, true, true), (recto.HalfPanel, recto.HalfPanelOffset, recto.FondCarte, recto.ImprimeFondCarte));
        // The loaded background keeps the file's pixels, and extracting it writes the same
        // 20-pixel-wide image back out.
        Assert.Equal(Color.Orange.ToArgb(), ((Bitmap)recto.ImageFondCarte!).GetPixel(5, 5).ToArgb());
        var extracted = Path.Combine(_folder, "extrait.png");
        Ui.Answering(() => Ui.Call(_form, "extraireFondButton_Click"), Ui.File(extracted));
        Assert.Equal(20, Image.FromFile(extracted).Width);

        // Each add button appends one element to the selected face and one child node whose text
        // is the element's name followed by its type in parentheses, in the order the elements
        // were added.
        foreach (var button in new[] { "newImageButton_Click", "newBarcodeButton_Click", "newQRcodeButton_Click", "newRectangleButton_Click" })
            Ui.Call(_form, button);
        Assert.Equal(["Nouveau texte (Label)", "Nouvelle image (Image)", "Nouveau code barres (Barcode)", "Nouveau QRcode (QRcode)", "Nouveau rectangle (Rectangle)"], Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal(5, recto.ElementsCarte.Count);

        // Sample images: recto then verso, at 300 dpi.
        string rectoBmp = Path.Combine(_folder, "recto.bmp"), versoBmp = Path.Combine(_folder, "verso.bmp");
        Ui.Answering(() => Ui.Call(_form, "enregisterExempleSousToolStripMenuItem_Click"), Ui.File(rectoBmp), Ui.File(versoBmp));
        // The verso added above is saved as well, at the same pixel size as the recto.
        Assert.Equal(new Size(1011, 637), Image.FromFile(rectoBmp).Size);
        Assert.Equal(new Size(1011, 637), Image.FromFile(versoBmp).Size);
    }

    [Fact]
    public void ElementPanelEditsTheElements()
    {
        Tree.SelectedNode = Tree.Nodes[0];
        // One element of each kind is added, so nodes[0] to nodes[4] line up with elements[0] to
        // elements[4] as Label, Image, Barcode, QRcode and Rectangle.
        foreach (var button in new[] { "newLabelButton_Click", "newImageButton_Click", "newBarcodeButton_Click", "newQRcodeButton_Click", "newRectangleButton_Click" })
            Ui.Call(_form, button);
        var elements = Aspect.Recto!.ElementsCarte;
        var nodes = Tree.Nodes[0].Nodes;

        // Label: every field of the panel, each change drawn.
        Tree.SelectedNode = nodes[0];
        var label = (LabelElementCarte)elements[0];
        Assert.Equal("Nouveau texte", Control<TextBox>("nameTextBox").Text);
        // Text boxes commit only in their Validated handler, so setting Text alone leaves the
        // element unchanged until that handler is called.
        Control<TextBox>("nameTextBox").Text = "Titre";
        Changes(() => Ui.Call(_form, "nameTextBox_Validated"));
        Assert.Equal("Titre (Label)", nodes[0].Text);
        Changes(() => Control<NumericUpDown>("leftNumericUpDown").Value = 70);
        // Moving the left edge to 70 lowers the width spinner's maximum to 16, so the width of 12
        // set next has to stay under it.
        Assert.Equal(16, Control<NumericUpDown>("widthNumericUpDown").Maximum);
        Changes(() => Control<NumericUpDown>("topNumericUpDown").Value = 5);
        Changes(() => Control<NumericUpDown>("widthNumericUpDown").Value = 12);
        Changes(() => Control<NumericUpDown>("heightNumericUpDown").Value = 6);
        Changes(() => Control<NumericUpDown>("rotationNumericUpDown").Value = 10);
        Control<TextBox>("contentTextBox").Text = "{0}-{1}";
        Changes(() => Ui.Call(_form, "contentTextBox_Validated"));
        // Lines are stored as one comma-joined string: ["a", "b"] becomes "a,b", as the assertion
        // below checks.
        Control<TextBox>("contentArgKeysTextBox").Lines = ["a", "b"];
        Changes(() => Ui.Call(_form, "contentArgKeysTextBox_Validated"));
        Control<TextBox>("contentArgSamplesTextBox").Lines = ["1", "2"];
        Changes(() => Ui.Call(_form, "contentArgSamplesTextBox_Validated"));
        // The handler opens the form's shared colorDialog; the answer sets that dialog's Color and
        // closes it with OK, so the handler reads Red back from it.
        Changes(() => Ui.Answering(() => Ui.Call(_form, "colorButton_Click"), Ui.On<Form>(f => Ui.Get<ColorDialog>(_form, "colorDialog").Color = Color.Red, DialogResult.OK)));
        Changes(() => Control<CheckBox>("backgroundColorCheckBox").Checked = true);
        Changes(() => Ui.Answering(() => Ui.Call(_form, "backgroundColorButton_Click"), Ui.On<Form>(f => Ui.Get<ColorDialog>(_form, "colorDialog").Color = Color.Yellow, DialogResult.OK)));
        Changes(() => Ui.Answering(() => Ui.Call(_form, "fontButton_Click"), Ui.On<Form>(f => Ui.Get<FontDialog>(_form, "fontDialog").Font = new Font(FontFamily.GenericSerif, 14), DialogResult.OK)));
        // Combo indexes map to enum values: horizontal index 2 gives Right, and vertical index 1
        // gives Center.
        Changes(() => Control<ComboBox>("horizontalAlignmentComboBox").SelectedIndex = 2);
        Changes(() => Control<ComboBox>("verticalAlignmentComboBox").SelectedIndex = 1);
        Changes(() => Control<CheckBox>("adaptationCheckBox").Checked = true);
        // Hiding the element still counts as a change, so the preview is redrawn without it.
        Changes(() => Control<CheckBox>("visibleCheckBox").Checked = false);
        Assert.Equal(("Titre", 70f, 5f, 12f, 6f, 10f, "{0}-{1}", "a,b", "1,2"), (label.Name, label.Left, label.Top, label.Width, label.Height, label.Rotation, label.Content, label.ContentArgKeys, label.ContentArgSamples));
        Assert.Equal((Color.Red.ToArgb(), true, Color.Yellow.ToArgb(), 14f, HorizontalContentAlignment.Right, VerticalContentAlignment.Center, true, false),
            (label.Color.ToArgb(), label.IsBackGroundColor, label.BackGroundColor.ToArgb(), label.Font.Size, label.HorizontalAlignment, label.VerticalAlignment, label.Adaptation, label.Visible));

        // Image: loaded with the size question, key, original size, extracted.
        Tree.SelectedNode = nodes[1];
        var image = (ImageElementCarte)elements[1];
        // The file dialog gets a 120×150 green PNG, and the question that follows is answered Yes,
        // after which the element's width and height are taken from the image.
        Changes(() => Ui.Answering(() => Ui.Call(_form, "imageLoadButton_Click"), Ui.File(Png("photo.png", 120, 150, Color.Green)), Ui.Result(DialogResult.Yes)));
        // The spinners take the image's size in mm at its own resolution, within their limits.
        Assert.Equal((float)Math.Min(Math.Round(120 * 25.4 / image.Image!.HorizontalResolution, 1), 86), image.Width);
        Assert.Equal((float)Math.Min(Math.Round(150 * 25.4 / image.Image.VerticalResolution, 1), 54), image.Height);
        Control<TextBox>("contentArgKeyTextBox").Text = "photo";
        Changes(() => Ui.Call(_form, "contentArgKeyTextBox_Validated"));
        Changes(() => Control<CheckBox>("tailleOriginaleCheckBox").Checked = true);
        Assert.Equal(("photo", true), (image.ContentArgKey, image.TailleOrigine));
        var extracted = Path.Combine(_folder, "photo-extraite.png");
        Ui.Answering(() => Ui.Call(_form, "imageSaveButton_Click"), Ui.File(extracted));
        // Saving writes the stored image at its own pixel width of 120, not at the element's size
        // in millimetres.
        Assert.Equal(120, Image.FromFile(extracted).Width);

        // Barcode format, QR size, rectangle colour.
        Tree.SelectedNode = nodes[2];
        // Selecting a barcode relabels the width field as the width of a single bar.
        Assert.Equal("Largeur d'une barre (mm) :", Control<Label>("widthLabel").Text);
        // Symbology index 7 in the combo maps to Ean8.
        Changes(() => Control<ComboBox>("symbologyComboBox").SelectedIndex = 7);
        Assert.Equal(BarcodeSymbology.Ean8, ((BarcodeElementCarte)elements[2]).Symbology);
        Tree.SelectedNode = nodes[3];
        Changes(() => Control<NumericUpDown>("nbPixelsQRcodeUpDown").Value = 6);
        Assert.Equal(6, ((QRcodeElementCarte)elements[3]).NbPixels);
        Tree.SelectedNode = nodes[4];
        Changes(() => Ui.Answering(() => Ui.Call(_form, "colorButton_Click"), Ui.On<Form>(f => Ui.Get<ColorDialog>(_form, "colorDialog").Color = Color.Blue, DialogResult.OK)));
        Assert.Equal(Color.Blue.ToArgb(), ((RectangleElementCarte)elements[4]).Color.ToArgb());

        // Up, down and delete keep the list and the tree in step.
        Changes(() => Ui.Call(_form, "upBbutton_Click"));
        Assert.IsType<RectangleElementCarte>(elements[3]);
        Assert.Equal("Nouveau rectangle (Rectangle)", nodes[3].Text);
        Tree.SelectedNode = nodes[0];
        // Down moves the label from index 0 to 1, and its node moves with it.
        Changes(() => Ui.Call(_form, "downButton_Click"));
        Assert.IsType<LabelElementCarte>(elements[1]);
        Assert.Equal("Titre (Label)", nodes[1].Text);
        Tree.SelectedNode = nodes[1];
        // The label, now at index 1, is deleted from the list and its node from the tree, which
        // leaves four of each.
        Ui.Call(_form, "deleteButton_Click");
        Assert.Equal(4, elements.Count);
        Assert.DoesNotContain(elements, e => e is LabelElementCarte);
        Assert.Equal(4, nodes.Count);
    }
}
