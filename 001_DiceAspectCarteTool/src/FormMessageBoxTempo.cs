/*
 * Shows a topmost tool window with one message and closes it by itself after the given number of
 * milliseconds.
 */
namespace Dice.AspectCarte.Tool
{
    /// <summary>
    /// Petite boite de message non modale qui se ferme seule après le délai donné.
    /// </summary>
    public class FormMessageBoxTempo : Form
    {
        private readonly System.Windows.Forms.Timer timer;
        private readonly Label labelMessage;

        public FormMessageBoxTempo(string title, string message, int milliseconds)
        {
            this.labelMessage = new Label { AutoSize = true, Location = new Point(14, 20), Text = message };
            // Interval must be at least 1, so a delay of 0 or less throws here. This Timer ticks
            // on the UI thread, so Close needs no marshalling.
            this.timer = new System.Windows.Forms.Timer { Interval = milliseconds };
            this.timer.Tick += (sender, e) => Close();
            // The countdown starts at Shown, not at construction, so time spent before the form
            // appears is not counted.
            this.Shown += (sender, e) => this.timer.Start();
            // Disposing the timer when the form closes also stops any further ticks.
            this.FormClosed += (sender, e) => this.timer.Dispose();

            this.Text = title;
            this.ClientSize = new Size(300, 60);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
        }
    }
}
