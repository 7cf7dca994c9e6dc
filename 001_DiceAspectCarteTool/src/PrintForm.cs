/*
 * Shows a modal dialog that asks for a print quantity and, optionally, an Excel file, then opens
 * one card-manufacture dialog per copy. okButton_Click reads the sheet with MiniExcel and turns
 * each later row into a name-to-value dictionary. It passes each dictionary, with the aspect given
 * to the constructor, to CardManufactureDialog. Without a usable file it opens the dialog once per
 * copy with no row data. Cancelling any manufacture dialog stops every remaining copy, while a
 * label counts down what is left.
 */
using MiniExcelLibs;

namespace Dice.AspectCarte.Tool
{
    /// <summary>
    /// Boite de dialogue modale permettant de saisir la quantité de cartes à imprimer.
    /// </summary>
    public class PrintForm : Form
    {
        /// <summary>
        /// Instance de l'aspect carte.
        /// </summary>
        private readonly VellaRio.AspectCarte aspectCarte;

        private System.ComponentModel.IContainer components = null;
        private Label labelQte;
        private Button cancelButton;
        private Button okButton;
        private NumericUpDown numericUpDownPrintQte;
        private Label labelQteRestante;
        private Label labelDataSource;
        private OpenFileDialog openFileDialogDataSource;
        private TextBox textBoxDataSource;
        private Button buttonDataSource;

        /// <summary>
        /// Initialise une nouvelle instance de la boite de dialogue modale d'impression.
        /// </summary>
        public PrintForm(VellaRio.AspectCarte? aspectCarte)
        {
            InitializeComponent();

            // Kept as given, possibly null, and handed unchanged to every CardManufactureDialog.
            this.aspectCarte = aspectCarte;
        }

        /// <summary>
        /// Sélectionner le fichier source.
        /// </summary>
        private void buttonDataSource_Click(object? sender, EventArgs e)
        {
            // Opens the picker on the current path; if the picker is cancelled, the text box keeps
            // its old value.
            this.openFileDialogDataSource.FileName = this.textBoxDataSource.Text;

            if (this.openFileDialogDataSource.ShowDialog() == DialogResult.OK)
            {
                this.textBoxDataSource.Text = this.openFileDialogDataSource.FileName;
            }
        }

        /// <summary>
        /// Impression.
        /// </summary>
        private void okButton_Click(object? sender, EventArgs e)
        {
            var rows = new List<Dictionary<string, object>>();
            decimal printRestant;

            // An empty, blank or missing path skips reading, so rows stays empty and printing
            // takes the no-data branch.
            if (string.IsNullOrWhiteSpace(this.textBoxDataSource.Text) == false && File.Exists(this.textBoxDataSource.Text) == true)
            {
                var data = MiniExcel.Query(this.textBoxDataSource.Text).ToList();

                // The first sheet row holds the column names, keyed by column position. Example:
                // "Nom","Valeur" gives {0:"Nom", 1:"Valeur"}. A column with no name is left out,
                // and an empty sheet has no columns.
                var headers = ((IDictionary<string, object>?)data.FirstOrDefault() ?? new Dictionary<string, object>())
                    .Select((kv, index) => new { index, name=kv.Value?.ToString() })
                    .Where(h => h.name != null)
                    .ToDictionary(k => k.index, v => v.name);

                // Skips the first row because it was already used for the column names.
                foreach (IDictionary<string, object> row in data.Skip(1))
                {
                    var rowDict = new Dictionary<string, object>();
                    // Counts column positions so each value meets the header at the same index,
                    // which relies on row.Values keeping sheet column order.
                    int i = 0;

                    foreach (var value in row.Values)
                    {
                        // Null cells and columns without a header name are dropped from the row.
                        if (value != null && headers.TryGetValue(i, out var name))
                        {
                            rowDict[name] = value;
                        }

                        i++;
                    }

                    // A row with no kept values produces no card.
                    if (rowDict.Count > 0)
                    {
                        rows.Add(rowDict);
                    }
                }
            }

            // Ligne restant à imprimer.
            this.labelQteRestante.Visible = true;
            // Total copies is the quantity times the row count, or just the quantity without rows:
            // 3 copies of 4 rows gives 12, and 3 copies with no file gives 3.
            printRestant = this.numericUpDownPrintQte.Value * Math.Max(1, rows.Count);

            // Impression.
            if (rows.Count > 0)
            {
                foreach (var row in rows)
                {
                    var print = false;

                    for (int i = (int)this.numericUpDownPrintQte.Value; i > 0; i--)
                    {
                        // Post-decrement shows the count including the copy being made, so 12
                        // copies show 12, 11 and so on down to 1.
                        this.labelQteRestante.Text = $"Reste à imprimer : {printRestant--}";
                        using (var dialog = new CardManufactureDialog(this.aspectCarte, row))
                            print = dialog.ShowDialog() == DialogResult.OK;

                        if (print == false)
                        {
                            break;
                        }

                        // Pause.
                        if (i > 0)
                        {
                            // Waits five seconds after each accepted copy before opening the next
                            // dialog.
                            Thread.Sleep(5000);
                        }
                    }

                    // Carries a cancel out of the row loop so later rows are not printed either.
                    if (print == false)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = (int)this.numericUpDownPrintQte.Value; i > 0; i--)
                {
                    this.labelQteRestante.Text = $"Reste à imprimer : {printRestant--}";

                    using var dialog = new CardManufactureDialog(this.aspectCarte);
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        break;
                    }
                }
            }

            // Because okButton has DialogResult.OK, the form closes once this handler returns.
            this.labelQteRestante.Visible = false;
        }

        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialise les composants de la boite de dialogue.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelQte = new Label();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.numericUpDownPrintQte = new NumericUpDown();
            this.labelQteRestante = new Label();
            this.labelDataSource = new Label();
            this.openFileDialogDataSource = new OpenFileDialog();
            this.textBoxDataSource = new TextBox();
            this.buttonDataSource = new Button();
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownPrintQte).BeginInit();
            this.SuspendLayout();
            // 
            // labelQte
            // 
            this.labelQte.AutoSize = true;
            this.labelQte.Location = new Point(14, 28);
            this.labelQte.Margin = new Padding(4, 0, 4, 0);
            this.labelQte.Name = "labelQte";
            this.labelQte.Size = new Size(120, 15);
            this.labelQte.TabIndex = 0;
            this.labelQte.Text = "Quantité à imprimer :";
            // 
            // numericUpDownPrintQte
            // 
            this.numericUpDownPrintQte.Location = new Point(155, 24);
            this.numericUpDownPrintQte.Margin = new Padding(4, 3, 4, 3);
            this.numericUpDownPrintQte.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPrintQte.Name = "numericUpDownPrintQte";
            this.numericUpDownPrintQte.Size = new Size(96, 23);
            this.numericUpDownPrintQte.TabIndex = 1;
            this.numericUpDownPrintQte.TextAlign = HorizontalAlignment.Right;
            this.numericUpDownPrintQte.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelDataSource
            // 
            this.labelDataSource.AutoSize = true;
            this.labelDataSource.Location = new Point(14, 59);
            this.labelDataSource.Margin = new Padding(4, 0, 4, 0);
            this.labelDataSource.Name = "labelDataSource";
            this.labelDataSource.Size = new Size(113, 15);
            this.labelDataSource.TabIndex = 10;
            this.labelDataSource.Text = "Source de données :";
            // 
            // openFileDialogDataSource
            // 
            this.openFileDialogDataSource.FileName = "openFileDialog1";
            this.openFileDialogDataSource.Filter = "Excel|*.xls;*.xlsx";
            // 
            // textBoxDataSource
            // 
            this.textBoxDataSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxDataSource.Location = new Point(155, 55);
            this.textBoxDataSource.Margin = new Padding(4, 3, 4, 3);
            this.textBoxDataSource.Name = "textBoxDataSource";
            this.textBoxDataSource.Size = new Size(160, 23);
            this.textBoxDataSource.TabIndex = 11;
            // 
            // buttonDataSource
            // 
            this.buttonDataSource.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDataSource.AutoSize = true;
            this.buttonDataSource.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonDataSource.Location = new Point(327, 53);
            this.buttonDataSource.Margin = new Padding(4, 3, 4, 3);
            this.buttonDataSource.Name = "buttonDataSource";
            this.buttonDataSource.Size = new Size(26, 25);
            this.buttonDataSource.TabIndex = 12;
            this.buttonDataSource.Text = "...";
            this.buttonDataSource.UseVisualStyleBackColor = true;
            this.buttonDataSource.Click += new EventHandler(this.buttonDataSource_Click);
            // 
            // labelQteRestante
            // 
            this.labelQteRestante.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelQteRestante.AutoSize = true;
            this.labelQteRestante.Location = new Point(14, 95);
            this.labelQteRestante.Margin = new Padding(4, 0, 4, 0);
            this.labelQteRestante.Name = "labelQteRestante";
            this.labelQteRestante.Size = new Size(105, 15);
            this.labelQteRestante.TabIndex = 20;
            this.labelQteRestante.Text = "Reste à imprimer : ";
            this.labelQteRestante.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(172, 132);
            this.okButton.Margin = new Padding(4, 3, 4, 3);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(88, 27);
            this.okButton.TabIndex = 90;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(266, 132);
            this.cancelButton.Margin = new Padding(4, 3, 4, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(88, 27);
            this.cancelButton.TabIndex = 91;
            this.cancelButton.Text = "Annuler";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PrintForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(368, 172);
            this.Controls.Add(this.buttonDataSource);
            this.Controls.Add(this.textBoxDataSource);
            this.Controls.Add(this.labelDataSource);
            this.Controls.Add(this.labelQteRestante);
            this.Controls.Add(this.numericUpDownPrintQte);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.labelQte);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Impression";
            ((System.ComponentModel.ISupportInitialize)this.numericUpDownPrintQte).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
