namespace Dice.AspectCarte.Tool
{
    partial class AspectCarteForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AspectCarteForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.treeView = new System.Windows.Forms.TreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.faceTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.halfPanelCheckBox = new System.Windows.Forms.CheckBox();
            this.removeVersoButton = new System.Windows.Forms.Button();
            this.newLabelButton = new System.Windows.Forms.Button();
            this.newImageButton = new System.Windows.Forms.Button();
            this.newBarcodeButton = new System.Windows.Forms.Button();
            this.addVersoButton = new System.Windows.Forms.Button();
            this.halfPanelOffsetLabel = new System.Windows.Forms.Label();
            this.halfPanelOffsetNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.newRectangleButton = new System.Windows.Forms.Button();
            this.newQRcodeButton = new System.Windows.Forms.Button();
            this.fondCarteCheckBox = new System.Windows.Forms.CheckBox();
            this.chargerFondButton = new System.Windows.Forms.Button();
            this.imprimeFondCarteCheckBox = new System.Windows.Forms.CheckBox();
            this.extraireFondButton = new System.Windows.Forms.Button();
            this.elementTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.leftLabel = new System.Windows.Forms.Label();
            this.topLabel = new System.Windows.Forms.Label();
            this.widthLabel = new System.Windows.Forms.Label();
            this.leftNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.topNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.widthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.visibleCheckBox = new System.Windows.Forms.CheckBox();
            this.imageLoadButton = new System.Windows.Forms.Button();
            this.contentLabel = new System.Windows.Forms.Label();
            this.contentTextBox = new System.Windows.Forms.TextBox();
            this.contentArgKeysLabel = new System.Windows.Forms.Label();
            this.contentArgKeysTextBox = new System.Windows.Forms.TextBox();
            this.contentArgSamplesLabel = new System.Windows.Forms.Label();
            this.contentArgSamplesTextBox = new System.Windows.Forms.TextBox();
            this.symbologyLabel = new System.Windows.Forms.Label();
            this.symbologyComboBox = new System.Windows.Forms.ComboBox();
            this.colorLabel = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.horizontalAlignmentLabel = new System.Windows.Forms.Label();
            this.horizontalAlignmentComboBox = new System.Windows.Forms.ComboBox();
            this.colorFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.colorPanel = new System.Windows.Forms.Panel();
            this.colorButton = new System.Windows.Forms.Button();
            this.fontFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fontValueLabel = new System.Windows.Forms.Label();
            this.fontButton = new System.Windows.Forms.Button();
            this.moveflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.deleteButton = new System.Windows.Forms.Button();
            this.upBbutton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.adaptationCheckBox = new System.Windows.Forms.CheckBox();
            this.contentArgKeyLabel = new System.Windows.Forms.Label();
            this.contentArgKeyTextBox = new System.Windows.Forms.TextBox();
            this.heightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.heightLabel = new System.Windows.Forms.Label();
            this.rotationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.tailleOriginaleCheckBox = new System.Windows.Forms.CheckBox();
            this.verticalAlignmentLabel = new System.Windows.Forms.Label();
            this.verticalAlignmentComboBox = new System.Windows.Forms.ComboBox();
            this.backgroundColorCheckBox = new System.Windows.Forms.CheckBox();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.backgroundColorFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.backgroundColorPanel = new System.Windows.Forms.Panel();
            this.backgroundColorButton = new System.Windows.Forms.Button();
            this.nbPixelsQRcodeLabel = new System.Windows.Forms.Label();
            this.nbPixelsQRcodeUpDown = new System.Windows.Forms.NumericUpDown();
            this.imageSaveButton = new System.Windows.Forms.Button();
            this.ImagePanel = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enregisterExempleSousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openImageFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.saveImageFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveSampleRectoDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveSampleVersoDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panel2.SuspendLayout();
            this.faceTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.halfPanelOffsetNumericUpDown)).BeginInit();
            this.elementTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).BeginInit();
            this.colorFlowLayoutPanel.SuspendLayout();
            this.fontFlowLayoutPanel.SuspendLayout();
            this.moveflowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rotationNumericUpDown)).BeginInit();
            this.backgroundColorFlowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nbPixelsQRcodeUpDown)).BeginInit();
            this.ImagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1274, 734);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.RightToolStripPanel
            // 
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(1274, 758);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panel2);
            this.splitContainer.Panel2.Controls.Add(this.ImagePanel);
            this.splitContainer.Size = new System.Drawing.Size(1274, 734);
            this.splitContainer.SplitterDistance = 216;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 0;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.treeView.Name = "treeView";
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new System.Drawing.Size(216, 734);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.faceTableLayoutPanel);
            this.panel2.Controls.Add(this.elementTableLayoutPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 215);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1053, 519);
            this.panel2.TabIndex = 1;
            // 
            // faceTableLayoutPanel
            // 
            this.faceTableLayoutPanel.ColumnCount = 5;
            this.faceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.faceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.faceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.faceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.faceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 373F));
            this.faceTableLayoutPanel.Controls.Add(this.halfPanelCheckBox, 0, 8);
            this.faceTableLayoutPanel.Controls.Add(this.removeVersoButton, 0, 0);
            this.faceTableLayoutPanel.Controls.Add(this.newLabelButton, 0, 2);
            this.faceTableLayoutPanel.Controls.Add(this.newImageButton, 0, 3);
            this.faceTableLayoutPanel.Controls.Add(this.newBarcodeButton, 0, 4);
            this.faceTableLayoutPanel.Controls.Add(this.addVersoButton, 0, 1);
            this.faceTableLayoutPanel.Controls.Add(this.halfPanelOffsetLabel, 2, 8);
            this.faceTableLayoutPanel.Controls.Add(this.halfPanelOffsetNumericUpDown, 3, 8);
            this.faceTableLayoutPanel.Controls.Add(this.newRectangleButton, 0, 6);
            this.faceTableLayoutPanel.Controls.Add(this.newQRcodeButton, 0, 5);
            this.faceTableLayoutPanel.Controls.Add(this.fondCarteCheckBox, 0, 7);
            this.faceTableLayoutPanel.Controls.Add(this.chargerFondButton, 2, 7);
            this.faceTableLayoutPanel.Controls.Add(this.imprimeFondCarteCheckBox, 3, 7);
            this.faceTableLayoutPanel.Controls.Add(this.extraireFondButton, 4, 7);
            this.faceTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.faceTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.faceTableLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.faceTableLayoutPanel.Name = "faceTableLayoutPanel";
            this.faceTableLayoutPanel.RowCount = 10;
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.faceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.faceTableLayoutPanel.Size = new System.Drawing.Size(1053, 519);
            this.faceTableLayoutPanel.TabIndex = 0;
            // 
            // halfPanelCheckBox
            // 
            this.halfPanelCheckBox.AutoSize = true;
            this.halfPanelCheckBox.Location = new System.Drawing.Point(4, 283);
            this.halfPanelCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.halfPanelCheckBox.Name = "halfPanelCheckBox";
            this.halfPanelCheckBox.Size = new System.Drawing.Size(146, 19);
            this.halfPanelCheckBox.TabIndex = 6;
            this.halfPanelCheckBox.Text = "Demi panneau couleur";
            this.halfPanelCheckBox.UseVisualStyleBackColor = true;
            this.halfPanelCheckBox.CheckedChanged += new System.EventHandler(this.halfPanelCheckBox_CheckedChanged);
            // 
            // removeVersoButton
            // 
            this.removeVersoButton.AutoSize = true;
            this.removeVersoButton.Location = new System.Drawing.Point(4, 3);
            this.removeVersoButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.removeVersoButton.Name = "removeVersoButton";
            this.removeVersoButton.Size = new System.Drawing.Size(88, 29);
            this.removeVersoButton.TabIndex = 0;
            this.removeVersoButton.Text = "Supprimer";
            this.removeVersoButton.UseVisualStyleBackColor = true;
            this.removeVersoButton.Click += new System.EventHandler(this.removeVersoButton_Click);
            // 
            // newLabelButton
            // 
            this.newLabelButton.AutoSize = true;
            this.newLabelButton.Location = new System.Drawing.Point(4, 73);
            this.newLabelButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.newLabelButton.Name = "newLabelButton";
            this.newLabelButton.Size = new System.Drawing.Size(108, 29);
            this.newLabelButton.TabIndex = 2;
            this.newLabelButton.Text = "Nouveau texte";
            this.newLabelButton.UseVisualStyleBackColor = true;
            this.newLabelButton.Click += new System.EventHandler(this.newLabelButton_Click);
            // 
            // newImageButton
            // 
            this.newImageButton.AutoSize = true;
            this.newImageButton.Location = new System.Drawing.Point(4, 108);
            this.newImageButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.newImageButton.Name = "newImageButton";
            this.newImageButton.Size = new System.Drawing.Size(117, 29);
            this.newImageButton.TabIndex = 3;
            this.newImageButton.Text = "Nouvelle image";
            this.newImageButton.UseVisualStyleBackColor = true;
            this.newImageButton.Click += new System.EventHandler(this.newImageButton_Click);
            // 
            // newBarcodeButton
            // 
            this.newBarcodeButton.AutoSize = true;
            this.newBarcodeButton.Location = new System.Drawing.Point(4, 143);
            this.newBarcodeButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.newBarcodeButton.Name = "newBarcodeButton";
            this.newBarcodeButton.Size = new System.Drawing.Size(150, 29);
            this.newBarcodeButton.TabIndex = 4;
            this.newBarcodeButton.Text = "Nouveau code barres";
            this.newBarcodeButton.UseVisualStyleBackColor = true;
            this.newBarcodeButton.Click += new System.EventHandler(this.newBarcodeButton_Click);
            // 
            // addVersoButton
            // 
            this.addVersoButton.AutoSize = true;
            this.addVersoButton.Location = new System.Drawing.Point(4, 38);
            this.addVersoButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.addVersoButton.Name = "addVersoButton";
            this.addVersoButton.Size = new System.Drawing.Size(121, 29);
            this.addVersoButton.TabIndex = 1;
            this.addVersoButton.Text = "Ajouter un verso";
            this.addVersoButton.UseVisualStyleBackColor = true;
            this.addVersoButton.Click += new System.EventHandler(this.addVersoButton_Click);
            // 
            // halfPanelOffsetLabel
            // 
            this.halfPanelOffsetLabel.AutoSize = true;
            this.halfPanelOffsetLabel.Location = new System.Drawing.Point(185, 287);
            this.halfPanelOffsetLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.halfPanelOffsetLabel.Name = "halfPanelOffsetLabel";
            this.halfPanelOffsetLabel.Size = new System.Drawing.Size(211, 15);
            this.halfPanelOffsetLabel.TabIndex = 7;
            this.halfPanelOffsetLabel.Text = "Position demi panneau couleur (mm) :";
            this.halfPanelOffsetLabel.Visible = false;
            // 
            // halfPanelOffsetNumericUpDown
            // 
            this.halfPanelOffsetNumericUpDown.DecimalPlaces = 1;
            this.halfPanelOffsetNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.halfPanelOffsetNumericUpDown.Location = new System.Drawing.Point(404, 283);
            this.halfPanelOffsetNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.halfPanelOffsetNumericUpDown.Maximum = new decimal(new int[] {
            499,
            0,
            0,
            65536});
            this.halfPanelOffsetNumericUpDown.Name = "halfPanelOffsetNumericUpDown";
            this.halfPanelOffsetNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.halfPanelOffsetNumericUpDown.TabIndex = 8;
            this.halfPanelOffsetNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.halfPanelOffsetNumericUpDown.Visible = false;
            this.halfPanelOffsetNumericUpDown.ValueChanged += new System.EventHandler(this.halfPanelOffsetNumericUpDown_ValueChanged);
            // 
            // newRectangleButton
            // 
            this.newRectangleButton.AutoSize = true;
            this.newRectangleButton.Location = new System.Drawing.Point(4, 213);
            this.newRectangleButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.newRectangleButton.Name = "newRectangleButton";
            this.newRectangleButton.Size = new System.Drawing.Size(136, 29);
            this.newRectangleButton.TabIndex = 5;
            this.newRectangleButton.Text = "Nouveau rectangle";
            this.newRectangleButton.UseVisualStyleBackColor = true;
            this.newRectangleButton.Click += new System.EventHandler(this.newRectangleButton_Click);
            // 
            // newQRcodeButton
            // 
            this.newQRcodeButton.AutoSize = true;
            this.newQRcodeButton.Location = new System.Drawing.Point(4, 178);
            this.newQRcodeButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.newQRcodeButton.Name = "newQRcodeButton";
            this.newQRcodeButton.Size = new System.Drawing.Size(128, 29);
            this.newQRcodeButton.TabIndex = 9;
            this.newQRcodeButton.Text = "Nouveau QRcode";
            this.newQRcodeButton.UseVisualStyleBackColor = true;
            this.newQRcodeButton.Click += new System.EventHandler(this.newQRcodeButton_Click);
            // 
            // fondCarteCheckBox
            // 
            this.fondCarteCheckBox.AutoSize = true;
            this.fondCarteCheckBox.Location = new System.Drawing.Point(4, 248);
            this.fondCarteCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fondCarteCheckBox.Name = "fondCarteCheckBox";
            this.fondCarteCheckBox.Size = new System.Drawing.Size(98, 19);
            this.fondCarteCheckBox.TabIndex = 10;
            this.fondCarteCheckBox.Text = "Fond de carte";
            this.fondCarteCheckBox.UseVisualStyleBackColor = true;
            this.fondCarteCheckBox.CheckedChanged += new System.EventHandler(this.fondCarteCheckBox_CheckedChanged);
            // 
            // chargerFondButton
            // 
            this.chargerFondButton.AutoSize = true;
            this.chargerFondButton.Location = new System.Drawing.Point(185, 248);
            this.chargerFondButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chargerFondButton.Name = "chargerFondButton";
            this.chargerFondButton.Size = new System.Drawing.Size(169, 29);
            this.chargerFondButton.TabIndex = 22;
            this.chargerFondButton.Text = "Charger l\'image de fond";
            this.chargerFondButton.UseVisualStyleBackColor = true;
            this.chargerFondButton.Click += new System.EventHandler(this.chargerFondButton_Click);
            // 
            // imprimeFondCarteCheckBox
            // 
            this.imprimeFondCarteCheckBox.AutoSize = true;
            this.imprimeFondCarteCheckBox.Location = new System.Drawing.Point(404, 248);
            this.imprimeFondCarteCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.imprimeFondCarteCheckBox.Name = "imprimeFondCarteCheckBox";
            this.imprimeFondCarteCheckBox.Size = new System.Drawing.Size(261, 19);
            this.imprimeFondCarteCheckBox.TabIndex = 23;
            this.imprimeFondCarteCheckBox.Text = "Imprime le fond de carte lors de l\'impression";
            this.imprimeFondCarteCheckBox.UseVisualStyleBackColor = true;
            this.imprimeFondCarteCheckBox.CheckedChanged += new System.EventHandler(this.imprimeFondCarteCheckBox_CheckedChanged);
            // 
            // extraireFondButton
            // 
            this.extraireFondButton.AutoSize = true;
            this.extraireFondButton.Location = new System.Drawing.Point(673, 248);
            this.extraireFondButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.extraireFondButton.Name = "extraireFondButton";
            this.extraireFondButton.Size = new System.Drawing.Size(164, 29);
            this.extraireFondButton.TabIndex = 24;
            this.extraireFondButton.Text = "Extraire l\'image de fond";
            this.extraireFondButton.UseVisualStyleBackColor = true;
            this.extraireFondButton.Click += new System.EventHandler(this.extraireFondButton_Click);
            // 
            // elementTableLayoutPanel
            // 
            this.elementTableLayoutPanel.ColumnCount = 8;
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.elementTableLayoutPanel.Controls.Add(this.nameLabel, 0, 1);
            this.elementTableLayoutPanel.Controls.Add(this.nameTextBox, 1, 1);
            this.elementTableLayoutPanel.Controls.Add(this.leftLabel, 0, 4);
            this.elementTableLayoutPanel.Controls.Add(this.topLabel, 0, 5);
            this.elementTableLayoutPanel.Controls.Add(this.widthLabel, 0, 6);
            this.elementTableLayoutPanel.Controls.Add(this.leftNumericUpDown, 1, 4);
            this.elementTableLayoutPanel.Controls.Add(this.topNumericUpDown, 1, 5);
            this.elementTableLayoutPanel.Controls.Add(this.widthNumericUpDown, 1, 6);
            this.elementTableLayoutPanel.Controls.Add(this.visibleCheckBox, 1, 2);
            this.elementTableLayoutPanel.Controls.Add(this.imageLoadButton, 1, 10);
            this.elementTableLayoutPanel.Controls.Add(this.contentLabel, 3, 1);
            this.elementTableLayoutPanel.Controls.Add(this.contentTextBox, 4, 1);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgKeysLabel, 3, 2);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgKeysTextBox, 4, 2);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgSamplesLabel, 6, 2);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgSamplesTextBox, 7, 2);
            this.elementTableLayoutPanel.Controls.Add(this.symbologyLabel, 0, 12);
            this.elementTableLayoutPanel.Controls.Add(this.symbologyComboBox, 1, 12);
            this.elementTableLayoutPanel.Controls.Add(this.colorLabel, 0, 13);
            this.elementTableLayoutPanel.Controls.Add(this.fontLabel, 3, 13);
            this.elementTableLayoutPanel.Controls.Add(this.horizontalAlignmentLabel, 0, 14);
            this.elementTableLayoutPanel.Controls.Add(this.horizontalAlignmentComboBox, 1, 14);
            this.elementTableLayoutPanel.Controls.Add(this.colorFlowLayoutPanel, 1, 13);
            this.elementTableLayoutPanel.Controls.Add(this.fontFlowLayoutPanel, 4, 13);
            this.elementTableLayoutPanel.Controls.Add(this.moveflowLayoutPanel, 1, 0);
            this.elementTableLayoutPanel.Controls.Add(this.adaptationCheckBox, 4, 14);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgKeyLabel, 3, 10);
            this.elementTableLayoutPanel.Controls.Add(this.contentArgKeyTextBox, 4, 10);
            this.elementTableLayoutPanel.Controls.Add(this.heightNumericUpDown, 1, 7);
            this.elementTableLayoutPanel.Controls.Add(this.heightLabel, 0, 7);
            this.elementTableLayoutPanel.Controls.Add(this.rotationNumericUpDown, 1, 8);
            this.elementTableLayoutPanel.Controls.Add(this.rotationLabel, 0, 8);
            this.elementTableLayoutPanel.Controls.Add(this.tailleOriginaleCheckBox, 1, 3);
            this.elementTableLayoutPanel.Controls.Add(this.verticalAlignmentLabel, 0, 15);
            this.elementTableLayoutPanel.Controls.Add(this.verticalAlignmentComboBox, 1, 15);
            this.elementTableLayoutPanel.Controls.Add(this.backgroundColorCheckBox, 1, 16);
            this.elementTableLayoutPanel.Controls.Add(this.backgroundColorLabel, 3, 16);
            this.elementTableLayoutPanel.Controls.Add(this.backgroundColorFlowLayoutPanel, 4, 16);
            this.elementTableLayoutPanel.Controls.Add(this.nbPixelsQRcodeLabel, 0, 11);
            this.elementTableLayoutPanel.Controls.Add(this.nbPixelsQRcodeUpDown, 1, 11);
            this.elementTableLayoutPanel.Controls.Add(this.imageSaveButton, 6, 10);
            this.elementTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.elementTableLayoutPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.elementTableLayoutPanel.Name = "elementTableLayoutPanel";
            this.elementTableLayoutPanel.RowCount = 18;
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.elementTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.elementTableLayoutPanel.Size = new System.Drawing.Size(1053, 519);
            this.elementTableLayoutPanel.TabIndex = 0;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(4, 42);
            this.nameLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(40, 15);
            this.nameLabel.TabIndex = 1;
            this.nameLabel.Text = "Nom :";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(143, 38);
            this.nameTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(174, 23);
            this.nameTextBox.TabIndex = 2;
            this.nameTextBox.Validated += new System.EventHandler(this.nameTextBox_Validated);
            // 
            // leftLabel
            // 
            this.leftLabel.AutoSize = true;
            this.leftLabel.Location = new System.Drawing.Point(4, 121);
            this.leftLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.leftLabel.Name = "leftLabel";
            this.leftLabel.Size = new System.Drawing.Size(120, 15);
            this.leftLabel.TabIndex = 11;
            this.leftLabel.Text = "Offset gauche (mm) :";
            // 
            // topLabel
            // 
            this.topLabel.AutoSize = true;
            this.topLabel.Location = new System.Drawing.Point(4, 150);
            this.topLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(105, 15);
            this.topLabel.TabIndex = 13;
            this.topLabel.Text = "Offset haut (mm) :";
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(4, 179);
            this.widthLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.Size = new System.Drawing.Size(86, 15);
            this.widthLabel.TabIndex = 15;
            this.widthLabel.Text = "Largeur (mm) :";
            // 
            // leftNumericUpDown
            // 
            this.leftNumericUpDown.DecimalPlaces = 1;
            this.leftNumericUpDown.Location = new System.Drawing.Point(143, 117);
            this.leftNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.leftNumericUpDown.Maximum = new decimal(new int[] {
            86,
            0,
            0,
            0});
            this.leftNumericUpDown.Name = "leftNumericUpDown";
            this.leftNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.leftNumericUpDown.TabIndex = 12;
            this.leftNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.leftNumericUpDown.ValueChanged += new System.EventHandler(this.leftNumericUpDown_ValueChanged);
            // 
            // topNumericUpDown
            // 
            this.topNumericUpDown.DecimalPlaces = 1;
            this.topNumericUpDown.Location = new System.Drawing.Point(143, 146);
            this.topNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.topNumericUpDown.Maximum = new decimal(new int[] {
            54,
            0,
            0,
            0});
            this.topNumericUpDown.Name = "topNumericUpDown";
            this.topNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.topNumericUpDown.TabIndex = 14;
            this.topNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.topNumericUpDown.ValueChanged += new System.EventHandler(this.topNumericUpDown_ValueChanged);
            // 
            // widthNumericUpDown
            // 
            this.widthNumericUpDown.DecimalPlaces = 1;
            this.widthNumericUpDown.Location = new System.Drawing.Point(143, 175);
            this.widthNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.widthNumericUpDown.Maximum = new decimal(new int[] {
            86,
            0,
            0,
            0});
            this.widthNumericUpDown.Name = "widthNumericUpDown";
            this.widthNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.widthNumericUpDown.TabIndex = 16;
            this.widthNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.widthNumericUpDown.ValueChanged += new System.EventHandler(this.widthNumericUpDown_ValueChanged);
            // 
            // visibleCheckBox
            // 
            this.visibleCheckBox.AutoSize = true;
            this.visibleCheckBox.Location = new System.Drawing.Point(143, 67);
            this.visibleCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.visibleCheckBox.Name = "visibleCheckBox";
            this.visibleCheckBox.Size = new System.Drawing.Size(60, 19);
            this.visibleCheckBox.TabIndex = 5;
            this.visibleCheckBox.Text = "Visible";
            this.visibleCheckBox.UseVisualStyleBackColor = true;
            this.visibleCheckBox.CheckedChanged += new System.EventHandler(this.visibleCheckBox_CheckedChanged);
            // 
            // imageLoadButton
            // 
            this.imageLoadButton.AutoSize = true;
            this.imageLoadButton.Location = new System.Drawing.Point(143, 262);
            this.imageLoadButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.imageLoadButton.Name = "imageLoadButton";
            this.imageLoadButton.Size = new System.Drawing.Size(118, 29);
            this.imageLoadButton.TabIndex = 21;
            this.imageLoadButton.Text = "Charger l\'image";
            this.imageLoadButton.UseVisualStyleBackColor = true;
            this.imageLoadButton.Click += new System.EventHandler(this.imageLoadButton_Click);
            // 
            // contentLabel
            // 
            this.contentLabel.AutoSize = true;
            this.contentLabel.Location = new System.Drawing.Point(360, 42);
            this.contentLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.contentLabel.Name = "contentLabel";
            this.contentLabel.Size = new System.Drawing.Size(106, 15);
            this.contentLabel.TabIndex = 3;
            this.contentLabel.Text = "Format / contenu :";
            // 
            // contentTextBox
            // 
            this.contentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementTableLayoutPanel.SetColumnSpan(this.contentTextBox, 4);
            this.contentTextBox.Location = new System.Drawing.Point(474, 38);
            this.contentTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.contentTextBox.Name = "contentTextBox";
            this.contentTextBox.Size = new System.Drawing.Size(581, 23);
            this.contentTextBox.TabIndex = 4;
            this.contentTextBox.Validated += new System.EventHandler(this.contentTextBox_Validated);
            // 
            // contentArgKeysLabel
            // 
            this.contentArgKeysLabel.AutoSize = true;
            this.contentArgKeysLabel.Location = new System.Drawing.Point(360, 71);
            this.contentArgKeysLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.contentArgKeysLabel.Name = "contentArgKeysLabel";
            this.contentArgKeysLabel.Size = new System.Drawing.Size(57, 15);
            this.contentArgKeysLabel.TabIndex = 6;
            this.contentArgKeysLabel.Text = "Champs :";
            // 
            // contentArgKeysTextBox
            // 
            this.contentArgKeysTextBox.Location = new System.Drawing.Point(474, 67);
            this.contentArgKeysTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.contentArgKeysTextBox.Multiline = true;
            this.contentArgKeysTextBox.Name = "contentArgKeysTextBox";
            this.elementTableLayoutPanel.SetRowSpan(this.contentArgKeysTextBox, 7);
            this.contentArgKeysTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.contentArgKeysTextBox.Size = new System.Drawing.Size(174, 169);
            this.contentArgKeysTextBox.TabIndex = 7;
            this.contentArgKeysTextBox.WordWrap = false;
            this.contentArgKeysTextBox.Validated += new System.EventHandler(this.contentArgKeysTextBox_Validated);
            // 
            // contentArgSamplesLabel
            // 
            this.contentArgSamplesLabel.AutoSize = true;
            this.contentArgSamplesLabel.Location = new System.Drawing.Point(691, 71);
            this.contentArgSamplesLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.contentArgSamplesLabel.Name = "contentArgSamplesLabel";
            this.contentArgSamplesLabel.Size = new System.Drawing.Size(97, 15);
            this.contentArgSamplesLabel.TabIndex = 8;
            this.contentArgSamplesLabel.Text = "Valeurs exemple :";
            // 
            // contentArgSamplesTextBox
            // 
            this.contentArgSamplesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentArgSamplesTextBox.Location = new System.Drawing.Point(812, 67);
            this.contentArgSamplesTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.contentArgSamplesTextBox.Multiline = true;
            this.contentArgSamplesTextBox.Name = "contentArgSamplesTextBox";
            this.elementTableLayoutPanel.SetRowSpan(this.contentArgSamplesTextBox, 11);
            this.contentArgSamplesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.contentArgSamplesTextBox.Size = new System.Drawing.Size(243, 169);
            this.contentArgSamplesTextBox.TabIndex = 9;
            this.contentArgSamplesTextBox.WordWrap = false;
            this.contentArgSamplesTextBox.Validated += new System.EventHandler(this.contentArgSamplesTextBox_Validated);
            // 
            // symbologyLabel
            // 
            this.symbologyLabel.AutoSize = true;
            this.symbologyLabel.Location = new System.Drawing.Point(4, 330);
            this.symbologyLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.symbologyLabel.Name = "symbologyLabel";
            this.symbologyLabel.Size = new System.Drawing.Size(110, 15);
            this.symbologyLabel.TabIndex = 24;
            this.symbologyLabel.Text = "Format code barre :";
            // 
            // symbologyComboBox
            // 
            this.symbologyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.symbologyComboBox.FormattingEnabled = true;
            this.symbologyComboBox.Items.AddRange(new object[] {
            "Code39 sans checksum",
            "Code39 avec checksum",
            "Code93",
            "Code128",
            "Code11 sans checksum",
            "Code11 avec checksum",
            "CodeEan13",
            "CodeEan8",
            "Code25Standard sans checksum",
            "Code25Standard avec checksum",
            "Code25Interleaved sans checksum",
            "Code25Interleaved avec checksum",
            "CodePdf417"});
            this.symbologyComboBox.Location = new System.Drawing.Point(143, 326);
            this.symbologyComboBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.symbologyComboBox.Name = "symbologyComboBox";
            this.symbologyComboBox.Size = new System.Drawing.Size(174, 23);
            this.symbologyComboBox.TabIndex = 25;
            this.symbologyComboBox.SelectedIndexChanged += new System.EventHandler(this.symbologyComboBox_SelectedIndexChanged);
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new System.Drawing.Point(4, 359);
            this.colorLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.Size = new System.Drawing.Size(55, 15);
            this.colorLabel.TabIndex = 26;
            this.colorLabel.Text = "Couleur :";
            // 
            // fontLabel
            // 
            this.fontLabel.AutoSize = true;
            this.fontLabel.Location = new System.Drawing.Point(360, 359);
            this.fontLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.fontLabel.Name = "fontLabel";
            this.fontLabel.Size = new System.Drawing.Size(45, 15);
            this.fontLabel.TabIndex = 28;
            this.fontLabel.Text = "Police :";
            // 
            // horizontalAlignmentLabel
            // 
            this.horizontalAlignmentLabel.AutoSize = true;
            this.horizontalAlignmentLabel.Location = new System.Drawing.Point(4, 394);
            this.horizontalAlignmentLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.horizontalAlignmentLabel.Name = "horizontalAlignmentLabel";
            this.horizontalAlignmentLabel.Size = new System.Drawing.Size(131, 15);
            this.horizontalAlignmentLabel.TabIndex = 30;
            this.horizontalAlignmentLabel.Text = "Alignement horizontal :";
            // 
            // horizontalAlignmentComboBox
            // 
            this.horizontalAlignmentComboBox.FormattingEnabled = true;
            this.horizontalAlignmentComboBox.Items.AddRange(new object[] {
            "Gauche",
            "Centré",
            "Droit"});
            this.horizontalAlignmentComboBox.Location = new System.Drawing.Point(143, 390);
            this.horizontalAlignmentComboBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.horizontalAlignmentComboBox.Name = "horizontalAlignmentComboBox";
            this.horizontalAlignmentComboBox.Size = new System.Drawing.Size(174, 23);
            this.horizontalAlignmentComboBox.TabIndex = 31;
            this.horizontalAlignmentComboBox.SelectedIndexChanged += new System.EventHandler(this.horizontalAlignmentComboBox_SelectedIndexChanged);
            // 
            // colorFlowLayoutPanel
            // 
            this.colorFlowLayoutPanel.AutoSize = true;
            this.colorFlowLayoutPanel.Controls.Add(this.colorPanel);
            this.colorFlowLayoutPanel.Controls.Add(this.colorButton);
            this.colorFlowLayoutPanel.Location = new System.Drawing.Point(139, 352);
            this.colorFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.colorFlowLayoutPanel.Name = "colorFlowLayoutPanel";
            this.colorFlowLayoutPanel.Size = new System.Drawing.Size(70, 35);
            this.colorFlowLayoutPanel.TabIndex = 27;
            // 
            // colorPanel
            // 
            this.colorPanel.Location = new System.Drawing.Point(4, 3);
            this.colorPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.colorPanel.Name = "colorPanel";
            this.colorPanel.Size = new System.Drawing.Size(24, 24);
            this.colorPanel.TabIndex = 0;
            // 
            // colorButton
            // 
            this.colorButton.AutoSize = true;
            this.colorButton.Location = new System.Drawing.Point(36, 3);
            this.colorButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(30, 29);
            this.colorButton.TabIndex = 1;
            this.colorButton.Text = "...";
            this.colorButton.UseVisualStyleBackColor = true;
            this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
            // 
            // fontFlowLayoutPanel
            // 
            this.fontFlowLayoutPanel.AutoSize = true;
            this.elementTableLayoutPanel.SetColumnSpan(this.fontFlowLayoutPanel, 4);
            this.fontFlowLayoutPanel.Controls.Add(this.fontValueLabel);
            this.fontFlowLayoutPanel.Controls.Add(this.fontButton);
            this.fontFlowLayoutPanel.Location = new System.Drawing.Point(470, 352);
            this.fontFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.fontFlowLayoutPanel.Name = "fontFlowLayoutPanel";
            this.fontFlowLayoutPanel.Size = new System.Drawing.Size(141, 35);
            this.fontFlowLayoutPanel.TabIndex = 29;
            // 
            // fontValueLabel
            // 
            this.fontValueLabel.AutoSize = true;
            this.fontValueLabel.Location = new System.Drawing.Point(4, 7);
            this.fontValueLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.fontValueLabel.Name = "fontValueLabel";
            this.fontValueLabel.Size = new System.Drawing.Size(95, 15);
            this.fontValueLabel.TabIndex = 0;
            this.fontValueLabel.Text = "Exemple de texte";
            // 
            // fontButton
            // 
            this.fontButton.AutoSize = true;
            this.fontButton.Location = new System.Drawing.Point(107, 3);
            this.fontButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fontButton.Name = "fontButton";
            this.fontButton.Size = new System.Drawing.Size(30, 29);
            this.fontButton.TabIndex = 1;
            this.fontButton.Text = "...";
            this.fontButton.UseVisualStyleBackColor = true;
            this.fontButton.Click += new System.EventHandler(this.fontButton_Click);
            // 
            // moveflowLayoutPanel
            // 
            this.moveflowLayoutPanel.AutoSize = true;
            this.elementTableLayoutPanel.SetColumnSpan(this.moveflowLayoutPanel, 7);
            this.moveflowLayoutPanel.Controls.Add(this.deleteButton);
            this.moveflowLayoutPanel.Controls.Add(this.upBbutton);
            this.moveflowLayoutPanel.Controls.Add(this.downButton);
            this.moveflowLayoutPanel.Location = new System.Drawing.Point(139, 0);
            this.moveflowLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.moveflowLayoutPanel.Name = "moveflowLayoutPanel";
            this.moveflowLayoutPanel.Size = new System.Drawing.Size(288, 35);
            this.moveflowLayoutPanel.TabIndex = 0;
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(4, 3);
            this.deleteButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(88, 27);
            this.deleteButton.TabIndex = 0;
            this.deleteButton.Text = "Supprimer";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // upBbutton
            // 
            this.upBbutton.AutoSize = true;
            this.upBbutton.Location = new System.Drawing.Point(100, 3);
            this.upBbutton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.upBbutton.Name = "upBbutton";
            this.upBbutton.Size = new System.Drawing.Size(88, 29);
            this.upBbutton.TabIndex = 1;
            this.upBbutton.Text = "Monter";
            this.upBbutton.UseVisualStyleBackColor = true;
            this.upBbutton.Click += new System.EventHandler(this.upBbutton_Click);
            // 
            // downButton
            // 
            this.downButton.AutoSize = true;
            this.downButton.Location = new System.Drawing.Point(196, 3);
            this.downButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(88, 29);
            this.downButton.TabIndex = 2;
            this.downButton.Text = "Descendre";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // adaptationCheckBox
            // 
            this.adaptationCheckBox.AutoSize = true;
            this.adaptationCheckBox.Location = new System.Drawing.Point(474, 390);
            this.adaptationCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.adaptationCheckBox.Name = "adaptationCheckBox";
            this.adaptationCheckBox.Size = new System.Drawing.Size(85, 19);
            this.adaptationCheckBox.TabIndex = 32;
            this.adaptationCheckBox.Text = "Adaptation";
            this.adaptationCheckBox.UseVisualStyleBackColor = true;
            this.adaptationCheckBox.CheckedChanged += new System.EventHandler(this.adaptationCheckBox_CheckedChanged);
            // 
            // contentArgKeyLabel
            // 
            this.contentArgKeyLabel.AutoSize = true;
            this.contentArgKeyLabel.Location = new System.Drawing.Point(360, 266);
            this.contentArgKeyLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.contentArgKeyLabel.Name = "contentArgKeyLabel";
            this.contentArgKeyLabel.Size = new System.Drawing.Size(52, 15);
            this.contentArgKeyLabel.TabIndex = 22;
            this.contentArgKeyLabel.Text = "Champ :";
            // 
            // contentArgKeyTextBox
            // 
            this.contentArgKeyTextBox.Location = new System.Drawing.Point(474, 262);
            this.contentArgKeyTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.contentArgKeyTextBox.Name = "contentArgKeyTextBox";
            this.contentArgKeyTextBox.Size = new System.Drawing.Size(174, 23);
            this.contentArgKeyTextBox.TabIndex = 23;
            this.contentArgKeyTextBox.Validated += new System.EventHandler(this.contentArgKeyTextBox_Validated);
            // 
            // heightNumericUpDown
            // 
            this.heightNumericUpDown.DecimalPlaces = 1;
            this.heightNumericUpDown.Location = new System.Drawing.Point(143, 204);
            this.heightNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.heightNumericUpDown.Maximum = new decimal(new int[] {
            54,
            0,
            0,
            0});
            this.heightNumericUpDown.Name = "heightNumericUpDown";
            this.heightNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.heightNumericUpDown.TabIndex = 18;
            this.heightNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.heightNumericUpDown.ValueChanged += new System.EventHandler(this.heightNumericUpDown_ValueChanged);
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new System.Drawing.Point(4, 208);
            this.heightLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.Size = new System.Drawing.Size(89, 15);
            this.heightLabel.TabIndex = 17;
            this.heightLabel.Text = "Hauteur (mm) :";
            // 
            // rotationNumericUpDown
            // 
            this.rotationNumericUpDown.Location = new System.Drawing.Point(143, 233);
            this.rotationNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rotationNumericUpDown.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.rotationNumericUpDown.Name = "rotationNumericUpDown";
            this.rotationNumericUpDown.Size = new System.Drawing.Size(63, 23);
            this.rotationNumericUpDown.TabIndex = 20;
            this.rotationNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.rotationNumericUpDown.ValueChanged += new System.EventHandler(this.rotationNumericUpDown_ValueChanged);
            // 
            // rotationLabel
            // 
            this.rotationLabel.AutoSize = true;
            this.rotationLabel.Location = new System.Drawing.Point(4, 237);
            this.rotationLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.rotationLabel.Name = "rotationLabel";
            this.rotationLabel.Size = new System.Drawing.Size(58, 15);
            this.rotationLabel.TabIndex = 19;
            this.rotationLabel.Text = "Rotation :";
            // 
            // tailleOriginaleCheckBox
            // 
            this.tailleOriginaleCheckBox.AutoSize = true;
            this.tailleOriginaleCheckBox.Location = new System.Drawing.Point(143, 92);
            this.tailleOriginaleCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tailleOriginaleCheckBox.Name = "tailleOriginaleCheckBox";
            this.tailleOriginaleCheckBox.Size = new System.Drawing.Size(148, 19);
            this.tailleOriginaleCheckBox.TabIndex = 10;
            this.tailleOriginaleCheckBox.Text = "Taille originale (300dpi)";
            this.tailleOriginaleCheckBox.UseVisualStyleBackColor = true;
            this.tailleOriginaleCheckBox.CheckedChanged += new System.EventHandler(this.tailleOriginaleCheckBox_CheckedChanged);
            // 
            // verticalAlignmentLabel
            // 
            this.verticalAlignmentLabel.AutoSize = true;
            this.verticalAlignmentLabel.Location = new System.Drawing.Point(4, 423);
            this.verticalAlignmentLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.verticalAlignmentLabel.Name = "verticalAlignmentLabel";
            this.verticalAlignmentLabel.Size = new System.Drawing.Size(116, 15);
            this.verticalAlignmentLabel.TabIndex = 33;
            this.verticalAlignmentLabel.Text = "Alignement vertical :";
            // 
            // verticalAlignmentComboBox
            // 
            this.verticalAlignmentComboBox.FormattingEnabled = true;
            this.verticalAlignmentComboBox.Items.AddRange(new object[] {
            "Haut",
            "Centré",
            "Bas"});
            this.verticalAlignmentComboBox.Location = new System.Drawing.Point(143, 419);
            this.verticalAlignmentComboBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.verticalAlignmentComboBox.Name = "verticalAlignmentComboBox";
            this.verticalAlignmentComboBox.Size = new System.Drawing.Size(174, 23);
            this.verticalAlignmentComboBox.TabIndex = 34;
            this.verticalAlignmentComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalAlignmentComboBox_SelectedIndexChanged);
            // 
            // backgroundColorCheckBox
            // 
            this.backgroundColorCheckBox.AutoSize = true;
            this.backgroundColorCheckBox.Location = new System.Drawing.Point(143, 448);
            this.backgroundColorCheckBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.backgroundColorCheckBox.Name = "backgroundColorCheckBox";
            this.backgroundColorCheckBox.Size = new System.Drawing.Size(112, 19);
            this.backgroundColorCheckBox.TabIndex = 35;
            this.backgroundColorCheckBox.Text = "Couleur de fond";
            this.backgroundColorCheckBox.UseVisualStyleBackColor = true;
            this.backgroundColorCheckBox.CheckedChanged += new System.EventHandler(this.backgroundColorCheckBox_CheckedChanged);
            // 
            // backgroundColorLabel
            // 
            this.backgroundColorLabel.AutoSize = true;
            this.backgroundColorLabel.Location = new System.Drawing.Point(360, 452);
            this.backgroundColorLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.backgroundColorLabel.Name = "backgroundColorLabel";
            this.backgroundColorLabel.Size = new System.Drawing.Size(83, 15);
            this.backgroundColorLabel.TabIndex = 36;
            this.backgroundColorLabel.Text = "Couleur fond :";
            // 
            // backgroundColorFlowLayoutPanel
            // 
            this.backgroundColorFlowLayoutPanel.AutoSize = true;
            this.backgroundColorFlowLayoutPanel.Controls.Add(this.backgroundColorPanel);
            this.backgroundColorFlowLayoutPanel.Controls.Add(this.backgroundColorButton);
            this.backgroundColorFlowLayoutPanel.Location = new System.Drawing.Point(470, 445);
            this.backgroundColorFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.backgroundColorFlowLayoutPanel.Name = "backgroundColorFlowLayoutPanel";
            this.backgroundColorFlowLayoutPanel.Size = new System.Drawing.Size(70, 35);
            this.backgroundColorFlowLayoutPanel.TabIndex = 37;
            // 
            // backgroundColorPanel
            // 
            this.backgroundColorPanel.Location = new System.Drawing.Point(4, 3);
            this.backgroundColorPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.backgroundColorPanel.Name = "backgroundColorPanel";
            this.backgroundColorPanel.Size = new System.Drawing.Size(24, 24);
            this.backgroundColorPanel.TabIndex = 0;
            // 
            // backgroundColorButton
            // 
            this.backgroundColorButton.AutoSize = true;
            this.backgroundColorButton.Location = new System.Drawing.Point(36, 3);
            this.backgroundColorButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.backgroundColorButton.Name = "backgroundColorButton";
            this.backgroundColorButton.Size = new System.Drawing.Size(30, 29);
            this.backgroundColorButton.TabIndex = 1;
            this.backgroundColorButton.Text = "...";
            this.backgroundColorButton.UseVisualStyleBackColor = true;
            this.backgroundColorButton.Click += new System.EventHandler(this.backgroundColorButton_Click);
            // 
            // nbPixelsQRcodeLabel
            // 
            this.nbPixelsQRcodeLabel.AutoSize = true;
            this.nbPixelsQRcodeLabel.Location = new System.Drawing.Point(4, 301);
            this.nbPixelsQRcodeLabel.Margin = new System.Windows.Forms.Padding(4, 7, 4, 0);
            this.nbPixelsQRcodeLabel.Name = "nbPixelsQRcodeLabel";
            this.nbPixelsQRcodeLabel.Size = new System.Drawing.Size(106, 15);
            this.nbPixelsQRcodeLabel.TabIndex = 38;
            this.nbPixelsQRcodeLabel.Text = "Nb Pixels QRcode :";
            // 
            // nbPixelsQRcodeUpDown
            // 
            this.nbPixelsQRcodeUpDown.Location = new System.Drawing.Point(143, 297);
            this.nbPixelsQRcodeUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nbPixelsQRcodeUpDown.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nbPixelsQRcodeUpDown.Name = "nbPixelsQRcodeUpDown";
            this.nbPixelsQRcodeUpDown.Size = new System.Drawing.Size(63, 23);
            this.nbPixelsQRcodeUpDown.TabIndex = 39;
            this.nbPixelsQRcodeUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nbPixelsQRcodeUpDown.ValueChanged += new System.EventHandler(this.nbPixelsQRcodeUpDown_ValueChanged);
            // 
            // imageSaveButton
            // 
            this.imageSaveButton.AutoSize = true;
            this.imageSaveButton.Location = new System.Drawing.Point(691, 262);
            this.imageSaveButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.imageSaveButton.Name = "imageSaveButton";
            this.imageSaveButton.Size = new System.Drawing.Size(113, 29);
            this.imageSaveButton.TabIndex = 40;
            this.imageSaveButton.Text = "Extraire l\'image";
            this.imageSaveButton.UseVisualStyleBackColor = true;
            this.imageSaveButton.Click += new System.EventHandler(this.imageSaveButton_Click);
            // 
            // ImagePanel
            // 
            this.ImagePanel.BackColor = System.Drawing.Color.Black;
            this.ImagePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImagePanel.Controls.Add(this.pictureBox);
            this.ImagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ImagePanel.Location = new System.Drawing.Point(0, 0);
            this.ImagePanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ImagePanel.Name = "ImagePanel";
            this.ImagePanel.Size = new System.Drawing.Size(1053, 215);
            this.ImagePanel.TabIndex = 0;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(4, 3);
            this.pictureBox.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(117, 58);
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1274, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.enregisterExempleSousToolStripMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.fileToolStripMenuItem.Text = "Fichier";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.newToolStripMenuItem.Text = "Nouveau";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.openToolStripMenuItem.Text = "Ouvrir ...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.saveToolStripMenuItem.Text = "Enregistrer";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.saveAsToolStripMenuItem.Text = "Enregistrer sous ...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // enregisterExempleSousToolStripMenuItem
            // 
            this.enregisterExempleSousToolStripMenuItem.Name = "enregisterExempleSousToolStripMenuItem";
            this.enregisterExempleSousToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.enregisterExempleSousToolStripMenuItem.Text = "Enregister exemple sous ...";
            this.enregisterExempleSousToolStripMenuItem.Click += new System.EventHandler(this.enregisterExempleSousToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(209, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.printToolStripMenuItem.Text = "Imprimer";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(209, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.exitToolStripMenuItem.Text = "Quitter";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.toolsToolStripMenuItem.Text = "Outils";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(24, 20);
            this.helpToolStripMenuItem.Text = "?";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.aboutToolStripMenuItem.Text = "À propos";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xml";
            this.saveFileDialog.Filter = "xml|*.xml";
            this.saveFileDialog.Title = "Enregister sous";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "xml";
            this.openFileDialog.Filter = "xml|*.xml";
            // 
            // openImageFileDialog
            // 
            this.openImageFileDialog.Filter = "Tous|*.*";
            // 
            // saveImageFileDialog
            // 
            this.saveImageFileDialog.DefaultExt = "png";
            this.saveImageFileDialog.Filter = "png|*.png";
            this.saveImageFileDialog.Title = "Enregister sous";
            // 
            // saveSampleRectoDialog
            // 
            this.saveSampleRectoDialog.DefaultExt = "bmp";
            this.saveSampleRectoDialog.Filter = "bmp|*.bmp";
            this.saveSampleRectoDialog.Title = "Enregister exemple recto  sous";
            // 
            // saveSampleVersoDialog
            // 
            this.saveSampleVersoDialog.DefaultExt = "bmp";
            this.saveSampleVersoDialog.Filter = "bmp|*.bmp";
            this.saveSampleVersoDialog.Title = "Enregister exemple verso sous";
            // 
            // AspectCarteForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1274, 758);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "AspectCarteForm";
            this.Text = "Outil de conception des aspects carte";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AspectCarteForm_FormClosing);
            this.Load += new System.EventHandler(this.AspectCarteForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AspectCarteForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AspectCarteForm_DragEnter);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.faceTableLayoutPanel.ResumeLayout(false);
            this.faceTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.halfPanelOffsetNumericUpDown)).EndInit();
            this.elementTableLayoutPanel.ResumeLayout(false);
            this.elementTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumericUpDown)).EndInit();
            this.colorFlowLayoutPanel.ResumeLayout(false);
            this.colorFlowLayoutPanel.PerformLayout();
            this.fontFlowLayoutPanel.ResumeLayout(false);
            this.fontFlowLayoutPanel.PerformLayout();
            this.moveflowLayoutPanel.ResumeLayout(false);
            this.moveflowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rotationNumericUpDown)).EndInit();
            this.backgroundColorFlowLayoutPanel.ResumeLayout(false);
            this.backgroundColorFlowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nbPixelsQRcodeUpDown)).EndInit();
            this.ImagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ToolStripContainer toolStripContainer1;
        private SplitContainer splitContainer;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private TreeView treeView;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private Panel panel2;
        private Panel ImagePanel;
        private PictureBox pictureBox;
        private TableLayoutPanel elementTableLayoutPanel;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label leftLabel;
        private Label topLabel;
        private Label widthLabel;
        private Label heightLabel;
        private NumericUpDown leftNumericUpDown;
        private NumericUpDown topNumericUpDown;
        private NumericUpDown widthNumericUpDown;
        private NumericUpDown heightNumericUpDown;
        private CheckBox visibleCheckBox;
        private Button imageLoadButton;
        private OpenFileDialog openImageFileDialog;
        private Label contentLabel;
        private TextBox contentTextBox;
        private Label contentArgKeysLabel;
        private TextBox contentArgKeysTextBox;
        private Label contentArgSamplesLabel;
        private TextBox contentArgSamplesTextBox;
        private Label symbologyLabel;
        private ComboBox symbologyComboBox;
        private Label colorLabel;
        private Label fontLabel;
        private Label horizontalAlignmentLabel;
        private ColorDialog colorDialog;
        private FontDialog fontDialog;
        private ComboBox horizontalAlignmentComboBox;
        private CheckBox adaptationCheckBox;
        private FlowLayoutPanel colorFlowLayoutPanel;
        private Button colorButton;
        private FlowLayoutPanel fontFlowLayoutPanel;
        private Button fontButton;
        private Panel colorPanel;
        private Label fontValueLabel;
        private FlowLayoutPanel moveflowLayoutPanel;
        private Button upBbutton;
        private Button downButton;
        private Button deleteButton;
        private TableLayoutPanel faceTableLayoutPanel;
        private Button removeVersoButton;
        private Button newLabelButton;
        private Button newImageButton;
        private Button newBarcodeButton;
        private Button addVersoButton;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private Label contentArgKeyLabel;
        private TextBox contentArgKeyTextBox;
        private CheckBox halfPanelCheckBox;
        private Label halfPanelOffsetLabel;
        private NumericUpDown halfPanelOffsetNumericUpDown;
        private Label rotationLabel;
        private NumericUpDown rotationNumericUpDown;
        private Button newRectangleButton;
        private CheckBox tailleOriginaleCheckBox;
        private Label verticalAlignmentLabel;
        private ComboBox verticalAlignmentComboBox;
        private CheckBox backgroundColorCheckBox;
        private Label backgroundColorLabel;
        private FlowLayoutPanel backgroundColorFlowLayoutPanel;
        private Panel backgroundColorPanel;
        private Button backgroundColorButton;
        private Button newQRcodeButton;
        private Label nbPixelsQRcodeLabel;
        private NumericUpDown nbPixelsQRcodeUpDown;
        private CheckBox fondCarteCheckBox;
        private Button chargerFondButton;
        private CheckBox imprimeFondCarteCheckBox;
        private Button imageSaveButton;
        private SaveFileDialog saveImageFileDialog;
        private Button extraireFondButton;
        private ToolStripMenuItem enregisterExempleSousToolStripMenuItem;
        private SaveFileDialog saveSampleRectoDialog;
        private SaveFileDialog saveSampleVersoDialog;
    }
}
