/*
 * Lets the user pick the card printer from those the printer SDK reports as installed. The choice
 * is saved in the application settings when OK is clicked; Cancel leaves the setting unchanged.
 */
using Dice.AspectCarte.Tool.Properties;
using VellaRio.EvolisSdkV3;

namespace Dice.AspectCarte.Tool
{
    /// <summary>
    /// Options : choix de l'imprimante parmi les imprimantes installées.
    /// </summary>
    public class OptionsForm : Form
    {
        private Label labelImprimante;
        private ComboBox comboBoxImprimante;
        private Button okButton;
        private Button cancelButton;

        public OptionsForm()
        {
            InitializeComponent();

            this.comboBoxImprimante.Items.AddRange(EvolisSdkV3CardPrinter.InstalledPrinters);
            // If the saved name is not in the list, for example an empty string, the combo box
            // stays with no selection.
            this.comboBoxImprimante.SelectedItem = Settings.Default.Imprimante;
        }

        /// <summary>
        /// Enregistre l'imprimante choisie.
        /// </summary>
        private void okButton_Click(object? sender, EventArgs e)
        {
            // With nothing selected this stores an empty string, which CardManufactureDialog
            // reports as no printer chosen.
            Settings.Default.Imprimante = this.comboBoxImprimante.SelectedItem as string ?? "";
            // Persists the setting so the choice is still there the next time the program runs.
            Settings.Default.Save();
        }

        /// <summary>
        /// Initialise les composants de la boite de dialogue.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelImprimante = new Label();
            this.comboBoxImprimante = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // labelImprimante
            // 
            this.labelImprimante.AutoSize = true;
            this.labelImprimante.Location = new Point(14, 28);
            this.labelImprimante.Name = "labelImprimante";
            this.labelImprimante.Text = "Imprimante :";
            // 
            // comboBoxImprimante
            // 
            this.comboBoxImprimante.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxImprimante.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxImprimante.Location = new Point(110, 24);
            this.comboBoxImprimante.Name = "comboBoxImprimante";
            this.comboBoxImprimante.Size = new Size(244, 23);
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(172, 80);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(88, 27);
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(266, 80);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(88, 27);
            this.cancelButton.Text = "Annuler";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(368, 120);
            this.Controls.Add(this.labelImprimante);
            this.Controls.Add(this.comboBoxImprimante);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
