using System.Windows.Forms;
using Dice.AspectCarte.Tool;

namespace VellaRio.Tests;

/// <summary>
/// The editor's form, shown as Main shows it, and a folder for the files of a test.
/// </summary>
public abstract class EditorTest : IDisposable
{
    protected readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    protected readonly AspectCarteForm _form = new();

    protected EditorTest()
    {
        // Showing the form runs its Load handler: the update check fails silently, then a new document.
        _form.Show();
        Ui.Until(() => _form.Text.EndsWith(" - Nouveau"));
    }

    public void Dispose()
    {
        _form.Dispose();
        Directory.Delete(_folder, true);
    }

    protected VellaRio.AspectCarte Aspect => Ui.Get<VellaRio.AspectCarte>(_form, "_aspectCarte");

    protected TreeView Tree => Ui.Get<TreeView>(_form, "treeView");
}
