using System.Reflection;

namespace Dice.AspectCarte.Tool
{
    /// <summary>
    /// Boite de dialogue "À propos" : nom, version et copyright du programme.
    /// </summary>
    public class AboutBox : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCopyright;
        private Button okButton;

        public AboutBox()
        {
            // Must run first: the labels only exist once it has run, so setting their Text before
            // it would throw a NullReferenceException.
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            // A missing attribute yields null through ?., so the title ends after "de" and the
            // labels stay empty instead of throwing.
            this.Text = $"À propos de {assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title}";
            this.labelProductName.Text = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
            this.labelVersion.Text = $"Version {assembly.GetName().Version}";
            this.labelCopyright.Text = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
        }

        /// <summary>
        /// Initialise les composants de la boite de dialogue.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelProductName = new Label();
            this.labelVersion = new Label();
            this.labelCopyright = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.AutoSize = true;
            this.labelProductName.Location = new Point(14, 15);
            this.labelProductName.Name = "labelProductName";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new Point(14, 40);
            this.labelVersion.Name = "labelVersion";
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new Point(14, 65);
            this.labelCopyright.Name = "labelCopyright";
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(266, 100);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(88, 27);
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(368, 140);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
