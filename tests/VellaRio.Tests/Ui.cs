using System.Reflection;
using System.Windows.Forms;

namespace VellaRio.Tests;

/// <summary>
/// Drives the program's forms as a user does: private handlers and controls by name, and the
/// modal dialogs they open answered in order.
/// </summary>
public static class Ui
{
    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, Private)!.GetValue(form)!;

    public static object? Call(object form, string method, params object[] args)
        => form.GetType().GetMethod(method, Private)!.Invoke(form, args.Length == 0 ? [form, EventArgs.Empty] : args);

    /// <summary>
    /// Runs the action while a timer answers the modal dialogs it opens, one answer a dialog.
    /// An answer returns false when the dialog is not yet the one it is meant for.
    /// </summary>
    public static void Answering(Action action, params Func<Form, bool>[] answers)
    {
        var pending = new List<Func<Form, bool>>(answers);
        var answered = new HashSet<Form>();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (form == null || pending.Count == 0 || answered.Contains(form))
                return;
            // Taken before it runs: an answer may open a dialog that the next answer is for.
            var answer = pending[0];
            pending.RemoveAt(0);
            answered.Add(form);
            if (!answer(form))
            {
                pending.Insert(0, answer);
                answered.Remove(form);
            }
        };
        timer.Start();
        action();
        timer.Stop();
        Assert.Empty(pending);
    }

    public static Func<Form, bool> Result(DialogResult result) => form =>
    {
        form.DialogResult = result;
        return true;
    };

    /// <summary>
    /// Acts on a dialog of that type, then closes it with the result.
    /// </summary>
    public static Func<Form, bool> On<T>(Action<T> action, DialogResult result) where T : Form => form =>
    {
        if (form is not T dialog)
            return false;
        action(dialog);
        form.DialogResult = result;
        return true;
    };

    public static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    /// <summary>
    /// Types the path in a file dialog and presses its Open or Save button.
    /// </summary>
    public static Func<Form, bool> File(string path) => form =>
    {
        var controls = form.Controls.Cast<Control>().ToList();
        var comboBoxes = controls.OfType<ComboBox>().ToList();
        if (comboBoxes.Count < 2)
            return false;
        comboBoxes[1].Text = path;
        controls.OfType<Button>().First(b => b.Text is "Open" or "Save").PerformClick();
        return true;
    };

    /// <summary>
    /// Pumps the form's messages until the condition holds, at most a few seconds.
    /// </summary>
    public static void Until(Func<bool> condition, int milliseconds = 5000)
    {
        var end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Assert.True(condition());
    }
}
