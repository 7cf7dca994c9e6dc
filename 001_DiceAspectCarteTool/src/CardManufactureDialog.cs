/*
 * Prints one card on the printer saved in the settings, drawing the recto and the optional verso
 * of a card layout at the printer's resolution with one row of field values. The work starts from
 * the Shown handler, so the window is already visible with its waiting text before the blocking
 * print call runs. On success the dialog closes with OK. On failure the reason replaces the label
 * text and only Cancel closes the dialog.
 */
using Dice.AspectCarte.Tool.Properties;
using VellaRio;
using VellaRio.EvolisSdkV3;

namespace Dice.AspectCarte.Tool
{
    /// <summary>
    /// Fabrique une carte sur l'imprimante choisie dans les options, avec les valeurs d'une ligne
    /// de données. Se ferme avec OK quand la carte est faite ; sinon affiche la raison et reste
    /// ouverte jusqu'à l'annulation.
    /// </summary>
    public class CardManufactureDialog : Form
    {
        private readonly VellaRio.AspectCarte aspectCarte;
        private readonly Dictionary<string, object> row;
        private Label labelMessage;
        private Button cancelButton;

        public CardManufactureDialog(VellaRio.AspectCarte aspectCarte) : this(aspectCarte, null)
        {
        }

        public CardManufactureDialog(VellaRio.AspectCarte aspectCarte, Dictionary<string, object>? row)
        {
            InitializeComponent();

            this.aspectCarte = aspectCarte;
            // A missing row becomes an empty dictionary, so every field placeholder is drawn as
            // empty text.
            this.row = row ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// La carte est fabriquée une fois la boite affichée.
        /// </summary>
        private void CardManufactureDialog_Shown(object? sender, EventArgs e)
        {
            // Lets the form finish painting its message before ManufactureCard blocks the UI
            // thread.
            Application.DoEvents();
            string? error = ManufactureCard();
            if (error == null)
            {
                // Setting DialogResult on a form shown modally closes it.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.labelMessage.Text = error;
            }
        }

        /// <summary>
        /// Fabrique la carte ; null si elle est faite, sinon la raison.
        /// </summary>
        private string? ManufactureCard()
        {
            string printerName = Settings.Default.Imprimante;
            // OptionsForm stores an empty string when nothing is selected, so that case ends here
            // as well.
            if (string.IsNullOrEmpty(printerName))
                return "Aucune imprimante n'est choisie (Outils › Options).";
            if (!EvolisSdkV3CardPrinter.IsExists(printerName))
                return $"L'imprimante '{printerName}' n'est pas installée.";

            var printer = new EvolisSdkV3CardPrinter(printerName, false, null!);
            try
            {
                // If Open fails, its LastError is returned, and the finally block still calls
                // Close.
                if (!printer.Open())
                    return printer.LastError;
                using Bitmap recto = this.aspectCarte.Recto!.Bitmap(printer.DpiX, printer.DpiY, this.row, impression: true);
                using Bitmap? verso = this.aspectCarte.Verso?.Bitmap(printer.DpiX, printer.DpiY, this.row, impression: true);
                // Both bitmaps are drawn with impression: true and disposed by their using
                // declarations once this returns. A null verso is passed as it is, and a false
                // result becomes LastError.
                return printer.ManufactureCard(recto, verso, new PersonalizeCardOptions()) ? null : printer.LastError;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Runs on every exit path, including a failed Open and an exception.
                printer.Close();
            }
        }

        /// <summary>
        /// Initialise les composants de la boite de dialogue.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelMessage.Location = new Point(14, 15);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(340, 60);
            this.labelMessage.Text = "Impression de la carte en cours...";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(266, 90);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(88, 27);
            this.cancelButton.Text = "Annuler";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CardManufactureDialog
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(368, 130);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CardManufactureDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Impression";
            this.Shown += new EventHandler(this.CardManufactureDialog_Shown);
            this.ResumeLayout(false);
        }
    }
}
