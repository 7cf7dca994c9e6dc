/*
 * Tests card printing through the Evolis virtual printer. PrintForm makes one card per data row of
 * an Excel file, or the set quantity when there is no data, and CardManufactureDialog shows why a
 * card cannot be made. The constructor points EVOLIS_PRINT_DIR at a fresh temporary folder and
 * selects the virtual printer in the settings; Dispose clears the variable and deletes the folder.
 * The assertions read the BMP files in that folder and the printer's Printed counter and LastCard.
 */
using System.Drawing;
using System.Windows.Forms;
using Dice.AspectCarte.Tool;
using Dice.AspectCarte.Tool.Properties;
using Evolis;
using MiniExcelLibs;

namespace VellaRio.Tests;

public class PrintingTests : IDisposable
{
    /// <summary>
    /// A GUID folder name keeps each test instance's output apart.
    /// </summary>
    private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    /// <summary>
    /// Assigning the shared Evolis.Printer static is what makes the code under test print to this
    /// instance.
    /// </summary>
    private readonly VirtualPrinter _printer = Evolis.Evolis.Printer = new VirtualPrinter();

    public PrintingTests()
    {
        Environment.SetEnvironmentVariable("EVOLIS_PRINT_DIR", _folder);
        // The setting holds a printer name; setting it to the virtual printer's name lets the
        // printer checks pass.
        Settings.Default.Imprimante = _printer.Info.name;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("EVOLIS_PRINT_DIR", null);
        // The folder is deleted recursively, together with every card image written into it.
        Directory.Delete(_folder, true);
    }

    private static string Message(Form dialog) => Ui.Control<Label>(dialog, "labelMessage").Text;

    /// <summary>
    /// Takes the reason the card dialog shows, once it shows one, and cancels it.
    /// </summary>
    private static Func<Form, bool> Reason(Action<string> take) => form =>
    {
        // Returning false leaves the answer pending for a later tick. Other dialogs, and the card
        // dialog while it only shows the in-progress text, are not taken as a reason.
        if (form is not CardManufactureDialog || Message(form) == "Impression de la carte en cours...")
            return false;
        take(Message(form));
        // Setting DialogResult on a modal form closes it.
        form.DialogResult = DialogResult.Cancel;
        return true;
    };

    [Fact]
    public void PrintFormPrintsOneCardACopyADataRow()
    {
        var aspect = AspectCarteTests.Sample();
        // The verso label shows the row's "nom", so each row gives different verso content.
        aspect.Verso!.ElementsCarte.Add(new LabelElementCarte("Verso") { Content = "{0}", ContentArgKeys = "nom", Width = 80, Height = 20 });
        var data = Path.Combine(_folder, "donnees.xlsx");
        // The middle row is all null; only two cards are expected, so an empty row makes no card.
        MiniExcel.SaveAs(data, new[]
        {
            new Dictionary<string, object?> { ["prenom"] = "Jean", ["nom"] = "DUPONT", ["id"] = 1 },
            new Dictionary<string, object?> { ["prenom"] = null, ["nom"] = null, ["id"] = null },
            new Dictionary<string, object?> { ["prenom"] = "Marie", ["nom"] = "MARTIN", ["id"] = 2 },
        });
        var printForm = new PrintForm(aspect);
        Ui.Get<TextBox>(printForm, "textBoxDataSource").Text = data;
        Ui.Call(printForm, "okButton_Click");
        Assert.Equal(2, _printer.Printed);
        // Two cards, each with its row's values, recto and verso.
        var files = Directory.GetFiles(_folder, "carte*.bmp").Select(Path.GetFileName).OrderBy(f => f).ToList();
        // Cards are numbered from 001, and each face gives an Image and an Overlay file.
        Assert.Equal(["carte001_Recto_Image.bmp", "carte001_Recto_Overlay.bmp", "carte001_Verso_Image.bmp", "carte001_Verso_Overlay.bmp",
            "carte002_Recto_Image.bmp", "carte002_Recto_Overlay.bmp", "carte002_Verso_Image.bmp", "carte002_Verso_Overlay.bmp"], files);
        Assert.NotEqual(File.ReadAllBytes(Path.Combine(_folder, "carte001_Recto_Image.bmp")), File.ReadAllBytes(Path.Combine(_folder, "carte002_Recto_Image.bmp")));
        using var recto = new Bitmap(Path.Combine(_folder, "carte001_Recto_Image.bmp"));
        Assert.Equal((1011, 637), (recto.Width, recto.Height));
        // The background is not printed unless asked.
        Assert.Equal(Color.White.ToArgb(), recto.GetPixel(300, 300).ToArgb());

        // A value under a header cell left empty is not taken; the row still makes its card.
        var header = Path.Combine(_folder, "entete.xlsx");
        // With printHeader false, the first row is read as the header. Column A is "nom" and B is
        // empty, so the "x" under B is dropped, and the row still adds one card: Printed goes from
        // 2 to 3.
        MiniExcel.SaveAs(header, new[] { new Dictionary<string, object?> { ["A"] = "nom", ["B"] = null }, new Dictionary<string, object?> { ["A"] = "DURAND", ["B"] = "x" } }, printHeader: false);
        Ui.Get<TextBox>(printForm, "textBoxDataSource").Text = header;
        Ui.Call(printForm, "okButton_Click");
        Assert.Equal(3, _printer.Printed);

        // Without data, the quantity alone; stopped at the first card that is not made.
        Ui.Get<TextBox>(printForm, "textBoxDataSource").Text = "";
        Ui.Get<NumericUpDown>(printForm, "numericUpDownPrintQte").Value = 3;
        // An unsupported ribbon makes the first of the three copies fail; printing stops there, so
        // Printed stays at 3.
        _printer.Ribbon.type = RibbonType.Ymcko;
        string? message = null;
        Ui.Answering(() => Ui.Call(printForm, "okButton_Click"), Reason(m => message = m));
        Assert.Equal("Type de ruban non supporté : Ymcko", message);
        Assert.Equal(3, _printer.Printed);
    }

    [Fact]
    public void CardDialogSaysWhyNoCardIsMade()
    {
        var aspect = AspectCarteTests.Sample();
        // An empty printer name and an uninstalled one each end the dialog with Cancel and their
        // own message.
        foreach (var (printer, expected) in new[] { ("", "Aucune imprimante n'est choisie (Outils › Options)."), ("Autre", "L'imprimante 'Autre' n'est pas installée.") })
        {
            Settings.Default.Imprimante = printer;
            string? message = null;
            DialogResult result = DialogResult.None;
            Ui.Answering(() => result = new CardManufactureDialog(aspect).ShowDialog(), Reason(m => message = m));
            Assert.Equal((DialogResult.Cancel, expected), (result, message));
        }
        Settings.Default.Imprimante = _printer.Info.name;
        // The printer's error state is shown as a readable message in the dialog.
        _printer.State = new State(State.MajorState.ERROR, State.MinorState.NO_CARD);
        string? error = null;
        Ui.Answering(() => new CardManufactureDialog(aspect).ShowDialog(), Reason(m => error = m));
        Assert.Equal("Erreur imprimante – Chargeur de cartes vide", error);

        _printer.State = new State(State.MajorState.READY, State.MinorState.SUPERVISED);
        // With no verso and the background asked for, only the recto's two layers are sent, and
        // the background colour shows in the image.
        aspect.Verso = null;
        aspect.Recto!.ImprimeFondCarte = true;
        Assert.Equal(DialogResult.OK, new CardManufactureDialog(aspect, new Dictionary<string, object> { ["nom"] = "X" }).ShowDialog());
        // Ordered by layer name, so Image comes before Overlay.
        Assert.Equal([(CardFace.Recto, "Image"), (CardFace.Recto, "Overlay")], _printer.LastCard.Keys.OrderBy(k => k.Item2));
        using var recto = new Bitmap(new MemoryStream(_printer.LastCard[(CardFace.Recto, "Image")]));
        Assert.Equal(Color.FromArgb(200, 230, 255).ToArgb(), recto.GetPixel(300, 300).ToArgb());
    }
}
