/*
 * Tests the editor program. It launches the built executable under mono with no argument, an
 * existing file and a missing file. It drives opening, drag and drop, saving, saving as and
 * closing documents through the form's private handlers, and checks the prompts on New and exit
 * and the Print, Options and About menus. Each modal dialog a handler opens is answered by
 * Ui.Answering in the order it appears, and saved files are loaded again to count their elements.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Dice.AspectCarte.Tool;
using Dice.AspectCarte.Tool.Properties;

namespace VellaRio.Tests;

public class ProgramTests : EditorTest
{
    /// <summary>
    /// Builds a path inside the test's own folder.
    /// </summary>
    private string Path_(string name) => Path.Combine(_folder, name);

    [Fact]
    public void ProgramStartsWithAFileOrWithout()
    {
        // The program as built in its own folder, beside its configuration file.
        var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
        // Five Parent steps climb from the test output folder to the folder holding both projects.
        // The program is then looked for under its bin folder, using the same last two folder
        // names as the test output.
        var exe = Path.Combine(output.Parent!.Parent!.Parent!.Parent!.Parent!.FullName, "001_DiceAspectCarteTool", "bin", output.Parent.Name, output.Name, "Dice.AspectCarte.Tool.exe");
        AspectCarteTests.Sample().Save(Path_("carte.xml"));
        foreach (var arguments in new[] { "", $"\"{Path_("carte.xml")}\"", $"\"{Path_("absent.xml")}\"" })
        {
            using var process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {arguments}") { UseShellExecute = false });
            // Still running after 4 s counts as a good start, even for a missing file; the process
            // is then killed.
            Assert.False(process!.WaitForExit(4000));
            process.Kill();
        }
    }

    [Fact]
    public void DocumentsAreOpenedSavedAndClosed()
    {
        var carte = Path_("carte.xml");
        AspectCarteTests.Sample().Save(carte);

        // The open file dialog is answered by typing the path and pressing Open.
        Ui.Answering(() => Ui.Call(_form, "openToolStripMenuItem_Click"), Ui.File(carte));
        Assert.EndsWith(" - carte.xml", _form.Text);
        // The tree has one top node per face, and each element is shown as its name with its type
        // in brackets.
        Assert.Equal(["Recto", "Verso"], Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
        Assert.Equal("Nom (Label)", Tree.Nodes[0].Nodes[0].Text);
        Assert.Equal(6, Aspect.Recto!.ElementsCarte.Count);

        // A missing file: the message, then a new document.
        Ui.Answering(() => Ui.Call(_form, "OpenDocument", Path_("absent.xml")), Ui.Result(DialogResult.OK));
        Assert.EndsWith(" - Nouveau", _form.Text);

        // Drag and drop of one file opens it.
        var data = new DataObject();
        data.SetFileDropList(new StringCollection { carte });
        var drop = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
        Ui.Call(_form, "AspectCarteForm_DragEnter", _form, drop);
        // DragEnter must accept the file list with Move before DragDrop opens it.
        Assert.Equal(DragDropEffects.Move, drop.Effect);
        Ui.Call(_form, "AspectCarteForm_DragDrop", _form, drop);
        Assert.EndsWith(" - carte.xml", _form.Text);

        // Save: written, with the timed confirmation.
        Tree.SelectedNode = Tree.Nodes[0];
        // One rectangle is added to the recto: 6 + 1 = 7 elements in the saved file.
        Ui.Call(_form, "newRectangleButton_Click");
        Ui.Call(_form, "saveToolStripMenuItem_Click");
        var saved = new VellaRio.AspectCarte();
        saved.Load(carte);
        Assert.Equal(7, saved.Recto!.ElementsCarte.Count);
        Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is FormMessageBoxTempo);
        // The confirmation closes by itself; Until pumps messages for at most 4 s while waiting
        // for it.
        Ui.Until(() => !Application.OpenForms.Cast<Form>().Any(f => f is FormMessageBoxTempo), 4000);

        // Save as.
        Ui.Answering(() => Ui.Call(_form, "saveAsToolStripMenuItem_Click"), Ui.File(Path_("copie.xml")));
        Assert.EndsWith(" - copie.xml", _form.Text);
        Assert.True(File.Exists(Path_("copie.xml")));

        // Closing with changes: Annuler stays, Oui saves and closes.
        Ui.Call(_form, "newRectangleButton_Click");
        // Cancel keeps the form open with the change. Yes saves to copie.xml, now the current
        // document, and closes: 7 + 1 = 8 elements.
        Ui.Answering(() => Ui.Call(_form, "exitToolStripMenuItem_Click"), Ui.Result(DialogResult.Cancel));
        Assert.True(_form.Visible);
        Ui.Answering(() => Ui.Call(_form, "exitToolStripMenuItem_Click"), Ui.Result(DialogResult.Yes));
        Assert.False(_form.Visible);
        saved.Load(Path_("copie.xml"));
        Assert.Equal(8, saved.Recto!.ElementsCarte.Count);
    }

    [Fact]
    public void NewDiscardsAndNonCloses()
    {
        Tree.SelectedNode = Tree.Nodes[0];
        Ui.Call(_form, "newLabelButton_Click");
        // A fresh document starts with an empty recto, so one label gives a single element.
        Assert.Single(Aspect.Recto!.ElementsCarte);
        // New asks about the unsaved change first: Annuler keeps it, Non discards it.
        Ui.Answering(() => Ui.Call(_form, "newToolStripMenuItem_Click"), Ui.Result(DialogResult.Cancel));
        Assert.Single(Aspect.Recto!.ElementsCarte);
        Ui.Answering(() => Ui.Call(_form, "newToolStripMenuItem_Click"), Ui.Result(DialogResult.No));
        Assert.Empty(Aspect.Recto!.ElementsCarte);
        Tree.SelectedNode = Tree.Nodes[0];
        Ui.Call(_form, "newLabelButton_Click");
        // No closes without saving.
        Ui.Answering(() => Ui.Call(_form, "exitToolStripMenuItem_Click"), Ui.Result(DialogResult.No));
        Assert.False(_form.Visible);
    }

    [Fact]
    public void MenusOpenPrintOptionsAndAbout()
    {
        // A fresh virtual printer is the only one installed, so the options list shows just its
        // name.
        var printer = Evolis.Evolis.Printer = new Evolis.VirtualPrinter();
        PrintForm? printForm = null;
        Ui.Answering(() => Ui.Call(_form, "printToolStripMenuItem_Click"), Ui.On<PrintForm>(f => printForm = f, DialogResult.Cancel));
        Assert.NotNull(printForm);

        // Options: OK stores the printer chosen, Annuler leaves the setting.
        Settings.Default.Imprimante = "";
        Ui.Answering(() => Ui.Call(_form, "optionsToolStripMenuItem_Click"), Ui.On<OptionsForm>(f =>
        {
            var printers = Ui.Control<ComboBox>(f, "comboBoxImprimante");
            Assert.Equal([printer.Info.name], printers.Items.Cast<string>());
            printers.SelectedIndex = 0;
            Ui.Control<Button>(f, "okButton").PerformClick();
        }, DialogResult.OK));
        Assert.Equal(printer.Info.name, Settings.Default.Imprimante);
        // Reload rereads the stored settings, showing that OK saved the choice and did not only
        // set it in memory.
        Settings.Default.Reload();
        Assert.Equal(printer.Info.name, Settings.Default.Imprimante);
        Ui.Answering(() => Ui.Call(_form, "optionsToolStripMenuItem_Click"), Ui.On<OptionsForm>(f =>
        {
            Assert.Equal(printer.Info.name, Ui.Control<ComboBox>(f, "comboBoxImprimante").SelectedItem);
            // The selection is cleared, then cancelled, and the setting must keep the stored
            // printer.
            Ui.Control<ComboBox>(f, "comboBoxImprimante").SelectedIndex = -1;
        }, DialogResult.Cancel));
        Assert.Equal(printer.Info.name, Settings.Default.Imprimante);

        string[]? about = null;
        // The About box's title, then the text of each label.
        Ui.Answering(() => Ui.Call(_form, "aboutToolStripMenuItem_Click"), Ui.On<AboutBox>(f => about = [f.Text, .. f.Controls.OfType<Label>().Select(l => l.Text)], DialogResult.OK));
        Assert.Equal(["À propos de Outil de conception des aspects carte", "Dice Aspect Carte", "Version 1.0.0.0", "Copyright © Dice"], about);
    }
}
