/*
 * Windows Forms editor for a card layout with a recto face and an optional verso face, each
 * holding an ordered list of text, image, barcode, QR code and rectangle elements. The tree
 * mirrors the model. Selecting a node makes treeView_AfterSelect copy that face or element into
 * the editor controls under _lock. Most control handlers then write their value back into the
 * object in the selected node's Tag, redraw the preview with the face's sample values and set
 * _durty. The open, new and save paths replace or write the whole AspectCarte, and CanClose guards
 * each path that would drop unsaved changes.
 */
using VellaRio;
using Velopack;
using Velopack.Sources;

namespace Dice.AspectCarte.Tool
{
    public partial class AspectCarteForm : Form
    {
        /// <summary>
        /// Upper bounds in millimetres: 86 for the left and width controls, 54 for the top and
        /// height controls. The element handlers narrow those maxima to the space left on the card,
        /// and treeView_AfterSelect resets them to these values before loading an element.
        /// </summary>
        private const decimal LargeurCarteMax = 86;
        private const decimal HauteurCarteMax = 54;

        /// <summary>
        /// Title set by the designer, captured in the constructor. Each title update appends " -
        /// file name" or " - Nouveau" to this value rather than to the current text, so suffixes
        /// never pile up.
        /// </summary>
        private readonly String _originalTitle;
        /// <summary>
        /// The document being edited. The tree's Tags point at objects inside it, so most handlers
        /// change it through the selected node rather than through this field. NewDocument and
        /// OpenDocument replace it as a whole.
        /// </summary>
        private VellaRio.AspectCarte? _aspectCarte;
        /// <summary>
        /// Target of Save. Null means the document has no file yet, which sends Save on to SaveAs.
        /// OpenDocument sets it before checking that the file exists, and NewDocument clears it
        /// again.
        /// </summary>
        private FileInfo? _fileInfo;
        /// <summary>
        /// True when the model holds changes not yet written. CanClose asks about them before
        /// closing, opening or starting a new document.
        /// </summary>
        private bool _durty;
        /// <summary>
        /// Set while treeView_AfterSelect copies model values into the controls. Those assignments
        /// raise CheckedChanged, ValueChanged and SelectedIndexChanged. Each edit handler starts
        /// with if (!_lock), so the refill neither writes back into the model, redraws the preview
        /// nor marks the document changed.
        /// </summary>
        private bool _lock;
        /// <summary>
        /// The window's Graphics, made once: every preview is drawn at its resolution.
        /// </summary>
        private readonly Graphics _graphics;

        /// <summary>
        /// Builds the controls, then sizes the preview from the screen's resolution. The title is
        /// captured last, after the designer has set it.
        /// </summary>
        public AspectCarteForm()
        {
            InitializeComponent();

            // Graphics.FromHwnd needs the window handle, and reading Handle creates it, so this
            // must come after InitializeComponent. The object is kept for the form's whole life
            // and passed to every preview Bitmap call.
            Graphics graphics = _graphics = Graphics.FromHwnd(Handle);

            // Sizes the preview to a card of 85.6 by 53.98 mm at the screen's resolution, with
            // pixels = mm × dpi / 25.4, truncated by the int cast. At 96 dpi the picture is 323 by
            // 204 pixels, and the panel above the editors is 204 + 6 + 3 = 213 pixels high.
            ImagePanel.Height = (int)(53.98 * graphics.DpiY / 25.4) + 6 + 3;
            pictureBox.Width = (int)(85.6 * graphics.DpiX / 25.4);
            pictureBox.Height = (int)(53.98 * graphics.DpiY / 25.4);

            _originalTitle = Text;
        }


        /// <summary>
        /// Runs the update check before any document is opened. The await returns control to the
        /// message loop while the check runs, so the window is already shown, but without a
        /// document.
        /// </summary>
        private async void AspectCarteForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Any failure of the check is swallowed, so the editor still starts with no
                // network or no reachable release feed.
                await CheckForUpdatesAsync();
            }
            catch
            {
                // silent
            }

            // Element 0 is the program path, so a length of 2 means exactly one argument, which is
            // opened as a document. With no argument, or more than one, a blank document is
            // created instead.
            string[]? args = Environment.GetCommandLineArgs();
            if (args != null && args.Length == 2)
            {
                OpenDocument(args[1]);
            }
            else
            {
                NewDocument();
            }
        }

        /// <summary>
        /// Uses the Velopack UpdateManager against a fixed release feed. When no newer release
        /// exists it returns at once and startup goes on. Otherwise the release is downloaded, then
        /// applied, and the program restarts.
        /// </summary>
        private static async Task CheckForUpdatesAsync()
        {
            var mgr = new UpdateManager("https://applications.example/windows/Dice.AspectCarte.Tool/Releases");
            var newVersion = await mgr.CheckForUpdatesAsync();
            if (newVersion == null)
                return; // no update available

            await mgr.DownloadUpdatesAsync(newVersion);
            mgr.ApplyUpdatesAndRestart(newVersion);
        }

        /// <summary>
        /// Accepts a drag only when it carries exactly one file. Otherwise Effect keeps its
        /// default, which refuses the drop. Move only sets the cursor shown during the drag; the
        /// file is only read, by OpenDocument.
        /// </summary>
        private void AspectCarteForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data is DataObject dataObject && dataObject.ContainsFileDropList())
            {
                if (dataObject.GetFileDropList().Count == 1)
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        private void AspectCarteForm_DragDrop(object sender, DragEventArgs e)
        {
            // The same one-file test is repeated on the drop itself. The path goes to
            // OpenDocument, which asks about unsaved changes before replacing the document.
            if (e.Data is DataObject dataObject && dataObject.ContainsFileDropList())
            {
                if (dataObject.GetFileDropList().Count == 1)
                {
                    OpenDocument(dataObject.GetFileDropList()[0]);
                }
            }
        }

        /// <summary>
        /// NewDocument does not ask about unsaved changes itself, so the menu calls CanClose first.
        /// A Cancel or a failed save keeps the current document open.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CanClose())
                NewDocument();
        }

        /// <summary>
        /// The question about unsaved changes comes after the file is picked, inside OpenDocument.
        /// Cancelling the file dialog changes nothing.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
                OpenDocument(openFileDialog.FileName);
        }

        /// <summary>
        /// The result of Save is ignored here; only CanClose uses it, to decide whether a close may
        /// go on.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAs();
        }


        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        /// <summary>
        /// Goes through FormClosing like Alt+F4 and the window's close box, so the unsaved-changes
        /// question is asked there.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancelling whenever CanClose returns false covers every way of closing the window,
        /// including the Quitter menu item, which only calls Close.
        /// </summary>
        private void AspectCarteForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !CanClose();
        }

        /// <summary>
        /// Shared by the command line, the open menu and drag and drop. With changes pending,
        /// CanClose decides; with none, the file is opened at once. A missing file or a load error
        /// is reported and followed by a blank document, so the editor never keeps a half-loaded
        /// model.
        /// </summary>
        private void OpenDocument(String filename)
        {
            if (!_durty || CanClose())
            {
                // Set before the existence check. On both failure paths NewDocument clears it
                // again, so Save never targets a file that failed to open.
                _fileInfo = new FileInfo(filename);

                if (_fileInfo.Exists)
                {
                    try
                    {
                        // A fresh model is created and loaded rather than reloading into the
                        // current one. If Load throws, the catch below replaces it with a blank
                        // document.
                        _aspectCarte = new VellaRio.AspectCarte();
                        _aspectCarte.Load(filename);
                        // The tree is rebuilt before the title and flag change. RefreshAspect
                        // selects the recto node, and that selection fills the editors and preview
                        // from the new model.
                        RefreshAspect();
                        Text = $"{_originalTitle} - {_fileInfo.Name}";
                        // Cleared after the refill, so a newly opened file starts with no pending
                        // changes whatever the previous document held.
                        _durty = false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Erreur lors de l'ouverture du fichier '{filename}' :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        NewDocument();
                    }
                }
                else
                {
                    MessageBox.Show($"Erreur lors de l'ouverture du fichier '{filename}' :\nLe fichier n'existe pas !", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    NewDocument();
                }
            }
        }

        /// <summary>
        /// Builds a blank document with both faces, named "recto" and "verso". Those names matter:
        /// treeView_AfterSelect shows the remove button only on the face named verso, and the add
        /// button only on the face named recto while no verso exists.
        /// </summary>
        private void NewDocument()
        {
            _fileInfo = null;
            _durty = false;
            _aspectCarte = new VellaRio.AspectCarte() { Recto = new ImageCarte("recto"), Verso = new ImageCarte("verso") };
            RefreshAspect();
            Text = $"{_originalTitle} - Nouveau";
        }

        /// <summary>
        /// Returns true only when the file was written; CanClose relies on that value. Without a
        /// file yet, the whole job goes to SaveAs.
        /// </summary>
        private Boolean Save()
        {
            Boolean saved = false;
            if (_fileInfo == null)
            {
                saved = SaveAs();
            }
            else
            {
                // Moving focus and calling ValidateChildren raise the Validated handlers below.
                // They write text still being typed (name, content, fields, samples) into the
                // model before it is serialized. If validation fails, nothing is written and false
                // is returned.
                Select(true, true);
                if (_aspectCarte != null && ValidateChildren())
                {
                    _aspectCarte.Save(_fileInfo.FullName);
                    _durty = false;
                    saved = true;
                    // Only this path shows the short confirmation window; SaveAs updates the title
                    // instead.
                    new FormMessageBoxTempo("Sauvegarde", "Sauvegarde correctement effectuée.", 2000).Show();
                }
            }
            return saved;
        }

        /// <summary>
        /// Cancelling the dialog returns false and leaves _fileInfo as it was. The chosen path
        /// becomes the target of later Save calls only when validation passes and the file is
        /// written.
        /// </summary>
        private Boolean SaveAs()
        {
            Boolean saved = false;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Select(true, true);
                if (_aspectCarte != null && ValidateChildren())
                {
                    // Assigned only after validation passes, so a failed validation keeps the
                    // previous target and title.
                    _fileInfo = new FileInfo(saveFileDialog.FileName);
                    _aspectCarte.Save(_fileInfo.FullName);
                    Text = $"{_originalTitle} - {_fileInfo.Name}";
                    _durty = false;
                    saved = true;
                }
            }

            return saved;
        }

        /// <summary>
        /// Yes saves, going through SaveAs when there is no file yet, and allows the close only if
        /// that save returns true. No discards the changes. Cancel, or closing the question box,
        /// leaves can false, so the caller stops. With nothing pending the answer is true and no
        /// question is asked.
        /// </summary>
        private bool CanClose()
        {
            Boolean can = false;


            if (_durty)
            {
                switch (MessageBox.Show("Les modifications n'ont pas été enregistrées !\nVoulez-vous enregistrer les modifications ?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        can = Save();
                        break;

                    case DialogResult.No:
                        can = true;
                        break;
                }
            }
            else
            {
                can = true;
            }


            return can;
        }

        /// <summary>
        /// Rebuilds the tree from the model. Face nodes sit at level 0 with their ImageCarte in
        /// Tag; their children, at level 1, hold each ElementCarte in list order. Every handler
        /// relies on this shape: Level tells face from element, Parent.Tag gives the face, and a
        /// child's Index equals the element's position in ElementsCarte.
        /// </summary>
        private void RefreshAspect()
        {
            treeView.Nodes.Clear();

            if (_aspectCarte?.Recto != null)
            {
                TreeNode rectoNode = treeView.Nodes.Add("Recto");
                rectoNode.Tag = _aspectCarte.Recto;

                foreach (ElementCarte elementCarte in _aspectCarte.Recto.ElementsCarte)
                {
                    // The type suffix in the node text comes from the same switch in
                    // nameTextBox_Validated and the same words in the new-element handlers;
                    // changing one means changing all of them. A subtype not listed shows as
                    // "Element".
                    String type = elementCarte switch
                    {
                        LabelElementCarte _ => "Label",
                        ImageElementCarte _ => "Image",
                        BarcodeElementCarte _ => "Barcode",
                        QRcodeElementCarte _ => "QRcode",
                        RectangleElementCarte _ => "Rectangle",
                        _ => "Element"
                    };

                    rectoNode.Nodes.Add($"{elementCarte.Name} ({type})").Tag = elementCarte;
                }

                rectoNode.Expand();

                // Selecting the recto raises AfterSelect, which draws its preview and shows the
                // face panel. Without a recto, no node is selected here.
                treeView.SelectedNode = rectoNode;
            }

            // The verso is added after the recto and is not selected, so when both exist it is the
            // second root node. addVersoButton_Click keeps the same order.
            if (_aspectCarte?.Verso != null)
            {
                TreeNode versoNode = treeView.Nodes.Add("Verso");
                versoNode.Tag = _aspectCarte.Verso;

                foreach (ElementCarte elementCarte in _aspectCarte.Verso.ElementsCarte)
                {
                    String type = elementCarte switch
                    {
                        LabelElementCarte _ => "Label",
                        ImageElementCarte _ => "Image",
                        BarcodeElementCarte _ => "Barcode",
                        QRcodeElementCarte _ => "QRcode",
                        RectangleElementCarte _ => "Rectangle",
                        _ => "Element"
                    };

                    versoNode.Nodes.Add($"{elementCarte.Name} ({type})").Tag = elementCarte;
                }

                versoNode.Expand();
            }
        }


        /// <summary>
        /// Fills the editors from the newly selected node. A face node shows the face panel with
        /// its half-panel and card-background settings. An element node shows the element panel
        /// with only the controls that apply to its type. Both draw the preview of the face
        /// concerned. Any exception is shown in a message box, and finally releases _lock, so
        /// editing is never left blocked.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _lock = true;

            try
            {
                // Whatever happens during the refill, _durty is restored afterwards, so merely
                // selecting a node leaves the pending-changes state as it was.
                var durty = _durty;   // mémorisation du changement ou non car on est entrai de changer l'UI
                if (e.Node?.Level == 0)
                {
                    if (e.Node.Tag is ImageCarte carte)
                    {
                        pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                        faceTableLayoutPanel.Visible = true;
                        // The face name, set by NewDocument and addVersoButton_Click, decides
                        // which button shows: remove on the verso, add on the recto while there is
                        // no verso.
                        removeVersoButton.Visible = carte.Name == "verso";
                        addVersoButton.Visible = carte.Name == "recto" && _aspectCarte?.Verso == null;
                        elementTableLayoutPanel.Visible = false;

                        halfPanelCheckBox.Checked = carte.HalfPanel;
                        halfPanelOffsetLabel.Visible = carte.HalfPanel;
                        halfPanelOffsetNumericUpDown.Visible = carte.HalfPanel;
                        // The offset is loaded even while hidden, so it is already correct when
                        // the half-panel box is checked.
                        halfPanelOffsetNumericUpDown.Value = (decimal)carte.HalfPanelOffset;

                        fondCarteCheckBox.Checked = carte.FondCarte;
                        chargerFondButton.Visible = fondCarteCheckBox.Checked;
                        imprimeFondCarteCheckBox.Visible = fondCarteCheckBox.Checked;
                        // The print option is loaded after its visibility. With no card background
                        // it stays hidden but keeps the model's value.
                        imprimeFondCarteCheckBox.Checked = carte.ImprimeFondCarte;
                    }
                }
                else
                {
                    // Any node that is not at level 0 is an element at level 1. Its parent is the
                    // face whose preview is drawn.
                    if (e.Node?.Parent.Tag is ImageCarte carte)
                    {
                        pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                        faceTableLayoutPanel.Visible = false;
                        elementTableLayoutPanel.Visible = true;

                        if (e.Node.Tag is ElementCarte elementCarte)
                        {
                            nameTextBox.Text = elementCarte.Name;
                            visibleCheckBox.Checked = elementCarte.Visible;

                            // Reset on each element selection, because the barcode branch below
                            // changes this label to a per-bar width.
                            widthLabel.Text = "Largeur (mm) :";

                            // The maxima may still be narrowed for the previous element, for
                            // example a width maximum of 56 after a left of 30. Each value goes to
                            // 0 first so its maximum can be raised to the full card, then the real
                            // values are loaded. A stored value above the full card would throw
                            // and reach the catch below. Because _lock is on, loading does not
                            // narrow the maxima again; that happens at the next edit.
                            leftNumericUpDown.Value = 0;
                            leftNumericUpDown.Maximum = LargeurCarteMax;
                            topNumericUpDown.Value = 0;
                            topNumericUpDown.Maximum = HauteurCarteMax;
                            widthNumericUpDown.Value = 0;
                            widthNumericUpDown.Maximum = LargeurCarteMax;
                            heightNumericUpDown.Value = 0;
                            heightNumericUpDown.Maximum = HauteurCarteMax;

                            leftNumericUpDown.Value = (decimal)elementCarte.Left;
                            topNumericUpDown.Value = (decimal)elementCarte.Top;
                            widthNumericUpDown.Value = (decimal)elementCarte.Width;
                            heightNumericUpDown.Value = (decimal)elementCarte.Height;
                            rotationNumericUpDown.Value = (decimal)elementCarte.Rotation;

                            // The move buttons follow list position: Monter is hidden on the first
                            // element and Descendre on the last. The move handlers rely on this
                            // for the neighbour they swap with to exist.
                            upBbutton.Visible = carte.ElementsCarte.IndexOf(elementCarte) != 0;
                            downButton.Visible = carte.ElementsCarte.IndexOf(elementCarte) < (carte.ElementsCarte.Count - 1);

                            // Text elements use every control except original size, image load and
                            // extract, the QR pixel count, the symbology and the single field key.
                            if (elementCarte is LabelElementCarte labelElementCarte)
                            {
                                tailleOriginaleCheckBox.Visible = false;
                                heightLabel.Visible = true;
                                heightNumericUpDown.Visible = true;
                                widthLabel.Visible = true;
                                widthNumericUpDown.Visible = true;

                                imageLoadButton.Visible = false;
                                imageSaveButton.Visible = false;
                                nbPixelsQRcodeLabel.Visible = false;
                                nbPixelsQRcodeUpDown.Visible = false;

                                symbologyLabel.Visible = false;
                                symbologyComboBox.Visible = false;

                                contentLabel.Visible = true;
                                contentTextBox.Visible = true;
                                contentTextBox.Text = labelElementCarte.Content;

                                contentArgKeysLabel.Visible = true;
                                contentArgKeysTextBox.Visible = true;
                                // Keys are stored as one comma-separated string and shown one per
                                // line. contentArgKeysTextBox_Validated joins them back with
                                // commas. Example: "nom,prenom" shows as two lines. A comma typed
                                // inside a line comes back as two entries. No line clears the box for
                                // an empty value (Mono refuses null Lines).
                                contentArgKeysTextBox.Lines = String.IsNullOrEmpty(labelElementCarte.ContentArgKeys) ? new String[0] : labelElementCarte.ContentArgKeys.Split(',');

                                contentArgSamplesLabel.Visible = true;
                                contentArgSamplesTextBox.Visible = true;
                                contentArgSamplesTextBox.Lines = String.IsNullOrEmpty(labelElementCarte.ContentArgSamples) ? new String[0] : labelElementCarte.ContentArgSamples.Split(',');

                                contentArgKeyLabel.Visible = false;
                                contentArgKeyTextBox.Visible = false;
                                // The single key box belongs to image elements only, so it is
                                // emptied while hidden.
                                contentArgKeyTextBox.Text = null;

                                backgroundColorCheckBox.Visible = true;
                                backgroundColorCheckBox.Checked = labelElementCarte.IsBackGroundColor;
                                backgroundColorLabel.Visible = backgroundColorCheckBox.Checked;
                                backgroundColorFlowLayoutPanel.Visible = backgroundColorCheckBox.Checked;
                                // The swatch is kept current even while hidden, so checking the
                                // background box shows the stored colour at once.
                                backgroundColorPanel.BackColor = labelElementCarte.BackGroundColor;

                                colorLabel.Visible = true;
                                colorFlowLayoutPanel.Visible = true;
                                colorPanel.BackColor = labelElementCarte.Color;

                                fontLabel.Visible = true;
                                fontFlowLayoutPanel.Visible = true;
                                // The sample text is drawn in the element's font and colour, as a
                                // preview of both.
                                fontValueLabel.Font = labelElementCarte.Font;
                                fontValueLabel.ForeColor = labelElementCarte.Color;

                                horizontalAlignmentLabel.Visible = true;
                                horizontalAlignmentComboBox.Visible = true;
                                // The list order Gauche, Centré, Droit is used as the enum's
                                // numeric value, and
                                // horizontalAlignmentComboBox_SelectedIndexChanged casts the index
                                // back. The list and the enum must keep the same order.
                                horizontalAlignmentComboBox.SelectedIndex = (Int32)labelElementCarte.HorizontalAlignment;

                                verticalAlignmentLabel.Visible = true;
                                verticalAlignmentComboBox.Visible = true;
                                // Same rule for Haut, Centré, Bas and the vertical enum.
                                verticalAlignmentComboBox.SelectedIndex = (Int32)labelElementCarte.VerticalAlignment;

                                adaptationCheckBox.Visible = true;
                                adaptationCheckBox.Checked = labelElementCarte.Adaptation;
                            }
                            else if (elementCarte is ImageElementCarte imageElementCarte)
                            {
                                // Images show the original-size box, the load and extract buttons
                                // and a single field key, in place of the content, keys and
                                // samples boxes.
                                tailleOriginaleCheckBox.Visible = true;
                                tailleOriginaleCheckBox.Checked = imageElementCarte.TailleOrigine;

                                heightLabel.Visible = true;
                                heightNumericUpDown.Visible = true;
                                widthLabel.Visible = true;
                                widthNumericUpDown.Visible = true;

                                imageLoadButton.Visible = true;
                                imageSaveButton.Visible = true;
                                nbPixelsQRcodeLabel.Visible = false;
                                nbPixelsQRcodeUpDown.Visible = false;

                                symbologyLabel.Visible = false;
                                symbologyComboBox.Visible = false;

                                contentLabel.Visible = false;
                                contentTextBox.Visible = false;
                                contentArgKeysLabel.Visible = false;
                                contentArgKeysTextBox.Visible = false;
                                contentArgSamplesLabel.Visible = false;
                                contentArgSamplesTextBox.Visible = false;

                                contentArgKeyLabel.Visible = true;
                                contentArgKeyTextBox.Visible = true;
                                contentArgKeyTextBox.Text = imageElementCarte.ContentArgKey;

                                backgroundColorCheckBox.Visible = false;
                                backgroundColorLabel.Visible = false;
                                backgroundColorFlowLayoutPanel.Visible = false;
                                // Reset to white for every type without a background colour.
                                backgroundColorPanel.BackColor = Color.White;

                                colorLabel.Visible = false;
                                colorFlowLayoutPanel.Visible = false;
                                fontLabel.Visible = false;
                                fontFlowLayoutPanel.Visible = false;
                                horizontalAlignmentLabel.Visible = false;
                                horizontalAlignmentComboBox.Visible = false;
                                verticalAlignmentLabel.Visible = false;
                                verticalAlignmentComboBox.Visible= false;
                                adaptationCheckBox.Visible = false;
                            }
                            else if (elementCarte is BarcodeElementCarte barcodeElementCarte)
                            {
                                // Barcodes keep width and height, but the width now means the
                                // width of one bar, so the label changes.
                                tailleOriginaleCheckBox.Visible = false;

                                heightLabel.Visible = true;
                                heightNumericUpDown.Visible = true;
                                widthLabel.Text = "Largeur d'une barre (mm) :";
                                widthLabel.Visible = true;
                                widthNumericUpDown.Visible = true;

                                imageLoadButton.Visible = false;
                                imageSaveButton.Visible = false;
                                nbPixelsQRcodeLabel.Visible = false;
                                nbPixelsQRcodeUpDown.Visible = false;

                                symbologyLabel.Visible = true;
                                symbologyComboBox.Visible = true;
                                // The code maps list index = value − 1. Code128, fourth in the
                                // list at index 3, corresponds to value 4.
                                // symbologyComboBox_SelectedIndexChanged adds the 1 back.
                                symbologyComboBox.SelectedIndex = (Int32)barcodeElementCarte.Symbology - 1;

                                contentLabel.Visible = true;
                                contentTextBox.Visible = true;
                                contentTextBox.Text = barcodeElementCarte.Content;

                                contentArgKeysLabel.Visible = true;
                                contentArgKeysTextBox.Visible = true;
                                contentArgKeysTextBox.Lines = String.IsNullOrEmpty(barcodeElementCarte.ContentArgKeys) ? new String[0] : barcodeElementCarte.ContentArgKeys.Split(',');

                                contentArgSamplesLabel.Visible = true;
                                contentArgSamplesTextBox.Visible = true;
                                contentArgSamplesTextBox.Lines = String.IsNullOrEmpty(barcodeElementCarte.ContentArgSamples) ? new String[0] : barcodeElementCarte.ContentArgSamples.Split(',');

                                contentArgKeyLabel.Visible = false;
                                contentArgKeyTextBox.Visible = false;
                                contentArgKeyTextBox.Text = null;

                                backgroundColorCheckBox.Visible = false;
                                backgroundColorLabel.Visible = false;
                                backgroundColorFlowLayoutPanel.Visible = false;
                                backgroundColorPanel.BackColor = Color.White;

                                colorLabel.Visible = false;
                                colorFlowLayoutPanel.Visible = false;

                                fontLabel.Visible = false;
                                fontFlowLayoutPanel.Visible = false;

                                horizontalAlignmentLabel.Visible = false;
                                horizontalAlignmentComboBox.Visible = false;

                                verticalAlignmentLabel.Visible = false;
                                verticalAlignmentComboBox.Visible = false;

                                adaptationCheckBox.Visible = false;
                            }
                            else if (elementCarte is QRcodeElementCarte qrcodeElementCarte)
                            {
                                // QR codes hide width and height and show a pixel count instead,
                                // next to the same content, keys and samples boxes as text and
                                // barcodes.
                                tailleOriginaleCheckBox.Visible = false;

                                heightLabel.Visible = false;
                                heightNumericUpDown.Visible = false;
                                widthLabel.Visible = false;
                                widthNumericUpDown.Visible = false;

                                imageLoadButton.Visible = false;
                                imageSaveButton.Visible = false;
                                nbPixelsQRcodeLabel.Visible = true;
                                nbPixelsQRcodeUpDown.Visible = true;
                                // The control's range is 0 to 360 in the designer; a stored count
                                // outside it would throw and be reported by the catch below.
                                nbPixelsQRcodeUpDown.Value = qrcodeElementCarte.NbPixels;

                                symbologyLabel.Visible = false;
                                symbologyComboBox.Visible = false;

                                contentLabel.Visible = true;
                                contentTextBox.Visible = true;
                                contentTextBox.Text = qrcodeElementCarte.Content;

                                contentArgKeysLabel.Visible = true;
                                contentArgKeysTextBox.Visible = true;
                                contentArgKeysTextBox.Lines = String.IsNullOrEmpty(qrcodeElementCarte.ContentArgKeys) ? new String[0] : qrcodeElementCarte.ContentArgKeys.Split(',');

                                contentArgSamplesLabel.Visible = true;
                                contentArgSamplesTextBox.Visible = true;
                                contentArgSamplesTextBox.Lines = String.IsNullOrEmpty(qrcodeElementCarte.ContentArgSamples) ? new String[0] : qrcodeElementCarte.ContentArgSamples.Split(',');

                                contentArgKeyLabel.Visible = false;
                                contentArgKeyTextBox.Visible = false;
                                contentArgKeyTextBox.Text = null;

                                backgroundColorCheckBox.Visible = false;
                                backgroundColorLabel.Visible = false;
                                backgroundColorFlowLayoutPanel.Visible = false;
                                backgroundColorPanel.BackColor = Color.White;

                                colorLabel.Visible = false;
                                colorFlowLayoutPanel.Visible = false;

                                fontLabel.Visible = false;
                                fontFlowLayoutPanel.Visible = false;

                                horizontalAlignmentLabel.Visible = false;
                                horizontalAlignmentComboBox.Visible = false;

                                verticalAlignmentLabel.Visible = false;
                                verticalAlignmentComboBox.Visible = false;

                                adaptationCheckBox.Visible = false;
                            }
                            else if (elementCarte is RectangleElementCarte rectangleElementCarte)
                            {
                                // Rectangles only take position, size, rotation, visibility and
                                // colour.
                                tailleOriginaleCheckBox.Visible = false;

                                heightLabel.Visible = true;
                                heightNumericUpDown.Visible = true;
                                widthLabel.Visible = true;
                                widthNumericUpDown.Visible = true;

                                imageLoadButton.Visible = false;
                                imageSaveButton.Visible = false;
                                nbPixelsQRcodeLabel.Visible = false;
                                nbPixelsQRcodeUpDown.Visible = false;

                                symbologyLabel.Visible = false;
                                symbologyComboBox.Visible = false;

                                contentLabel.Visible = false;
                                contentTextBox.Visible = false;
                                contentArgKeysLabel.Visible = false;
                                contentArgKeysTextBox.Visible = false;
                                contentArgSamplesLabel.Visible = false;
                                contentArgSamplesTextBox.Visible = false;
                                contentArgKeyLabel.Visible = false;
                                contentArgKeyTextBox.Visible = false;

                                backgroundColorCheckBox.Visible = false;
                                backgroundColorLabel.Visible = false;
                                backgroundColorFlowLayoutPanel.Visible = false;
                                backgroundColorPanel.BackColor = Color.White;

                                colorLabel.Visible = true;
                                colorFlowLayoutPanel.Visible = true;
                                colorPanel.BackColor = rectangleElementCarte.Color;

                                fontLabel.Visible = false;
                                fontFlowLayoutPanel.Visible = false;

                                horizontalAlignmentLabel.Visible = false;
                                horizontalAlignmentComboBox.Visible = false;

                                verticalAlignmentLabel.Visible = false;
                                verticalAlignmentComboBox.Visible = false;

                                adaptationCheckBox.Visible = false;
                            }
                        }
                    }
                }

                _durty = durty;
            }
            catch (Exception ex)
            {
                // Shows only the exception text. _lock is still released in finally.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                _lock = false;
            }
        }

        /// <summary>
        /// This button is shown only on the verso node, so the selected node is the verso being
        /// removed. The recto is selected afterwards: the Windows tree selects another node after
        /// a removal, Mono's leaves none, and every face handler reads the selected node.
        /// </summary>
        private void removeVersoButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (_aspectCarte != null)
                {
                    _aspectCarte.Verso = null;
                    treeView.SelectedNode.Remove();
                    // Nodes[0] is the recto here, since the verso is always added as the last root
                    // node.
                    treeView.SelectedNode = treeView.Nodes[0];
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Reached from the recto panel while no verso exists. The new, empty face is appended as
        /// the last root node, the order RefreshAspect uses. Selecting it refreshes the editors and
        /// the preview for the verso.
        /// </summary>
        private void addVersoButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (_aspectCarte != null)
                {
                    _aspectCarte.Verso = new ImageCarte("verso");
                    TreeNode versoNode = treeView.Nodes.Add("Verso");
                    versoNode.Tag = _aspectCarte.Verso;
                    versoNode.Expand();
                    treeView.SelectedNode = versoNode;
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// The five new-element handlers share one pattern. They act only while a face node is
        /// selected, append the element to the face's list and a node to the end of its children,
        /// so tree index keeps equal to list index. The node is made visible but not selected, so
        /// the face stays in the editors.
        /// </summary>
        private void newLabelButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                {
                    LabelElementCarte labelElementCarte = new LabelElementCarte("Nouveau texte");
                    imageCarte.ElementsCarte.Add(labelElementCarte);
                    TreeNode treeNode = treeView.SelectedNode.Nodes.Add(labelElementCarte.Name + " (Label)"); ;
                    treeNode.Tag = labelElementCarte;
                    treeNode.EnsureVisible();
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Same pattern as newLabelButton_Click, with an image element.
        /// </summary>
        private void newImageButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                {
                    ImageElementCarte imageElementCarte = new ImageElementCarte("Nouvelle image");
                    imageCarte.ElementsCarte.Add(imageElementCarte);
                    TreeNode treeNode = treeView.SelectedNode.Nodes.Add(imageElementCarte.Name + " (Image)");
                    treeNode.Tag = imageElementCarte;
                    treeNode.EnsureVisible();
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Same pattern, with a barcode element.
        /// </summary>
        private void newBarcodeButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                {
                    BarcodeElementCarte barcodeElementCarte = new BarcodeElementCarte("Nouveau code barres");
                    imageCarte.ElementsCarte.Add(barcodeElementCarte);
                    TreeNode treeNode = treeView.SelectedNode.Nodes.Add(barcodeElementCarte.Name + " (Barcode)");
                    treeNode.Tag = barcodeElementCarte;
                    treeNode.EnsureVisible();
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Same pattern, with a QR code element.
        /// </summary>
        private void newQRcodeButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                {
                    QRcodeElementCarte qrcodeElementCarte = new QRcodeElementCarte("Nouveau QRcode");
                    imageCarte.ElementsCarte.Add(qrcodeElementCarte);
                    TreeNode treeNode = treeView.SelectedNode.Nodes.Add(qrcodeElementCarte.Name + " (QRcode)");
                    treeNode.Tag = qrcodeElementCarte;
                    treeNode.EnsureVisible();
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Same pattern, with a rectangle element.
        /// </summary>
        private void newRectangleButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                {
                    RectangleElementCarte rectangleElementCarte = new RectangleElementCarte("Nouveau rectangle");
                    imageCarte.ElementsCarte.Add(rectangleElementCarte);
                    TreeNode treeNode = treeView.SelectedNode.Nodes.Add(rectangleElementCarte.Name + " (Rectangle)");
                    treeNode.Tag = rectangleElementCarte;
                    treeNode.EnsureVisible();
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Face setting: stores the flag on the selected face, shows or hides the offset label and
        /// box with it, and redraws the preview.
        /// </summary>
        private void halfPanelCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte carte)
                {
                    carte.HalfPanel = halfPanelCheckBox.Checked;
                    halfPanelOffsetLabel.Visible = halfPanelCheckBox.Checked;
                    halfPanelOffsetNumericUpDown.Visible = halfPanelCheckBox.Checked;
                    pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// The offset, in millimetres with one decimal, is converted from decimal to Single for the
        /// model.
        /// </summary>
        private void halfPanelOffsetNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte carte)
                {
                    carte.HalfPanelOffset = ((Single)halfPanelOffsetNumericUpDown.Value);
                    pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Removes the element from the face's list and its node from the tree in one step, so
        /// positions in both stay aligned.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                {
                    if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                    {
                        carte.ElementsCarte.Remove(elementCarte);
                        treeView.SelectedNode.Remove();
                        _durty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the element with the one before it in the list, then moves the node above below
        /// the selected node. With nodes A, B, C and C selected at index 2, B is removed (A, C) and
        /// inserted at 2 (A, C, B). C is now at index 1, as in the list.
        /// </summary>
        private void upBbutton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                {
                    if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                    {
                        Int32 index;

                        index = carte.ElementsCarte.IndexOf(elementCarte);
                        ElementCarte bf = carte.ElementsCarte[index - 1];
                        carte.ElementsCarte[index - 1] = elementCarte;
                        carte.ElementsCarte[index] = bf;

                        index = treeView.SelectedNode.Index;
                        TreeNode treeNode = treeView.SelectedNode.Parent.Nodes[index - 1];
                        treeNode.Remove();
                        treeView.SelectedNode.Parent.Nodes.Insert(index, treeNode);

                        // The buttons are re-evaluated from the new position, and the preview is
                        // redrawn because drawing follows list order.
                        upBbutton.Visible = carte.ElementsCarte.IndexOf(elementCarte) != 0;
                        downButton.Visible = carte.ElementsCarte.IndexOf(elementCarte) < (carte.ElementsCarte.Count - 1);

                        pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                        _durty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of upBbutton_Click. With A, B, C and A selected at index 0, B is removed (A, C)
        /// and inserted at 0 (B, A, C), so A moves down to index 1, as in the list.
        /// </summary>
        private void downButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                {
                    if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                    {
                        Int32 index;

                        index = carte.ElementsCarte.IndexOf(elementCarte);
                        ElementCarte bf = carte.ElementsCarte[index + 1];
                        carte.ElementsCarte[index + 1] = elementCarte;
                        carte.ElementsCarte[index] = bf;

                        index = treeView.SelectedNode.Index;
                        TreeNode treeNode = treeView.SelectedNode.Parent.Nodes[index + 1];
                        treeNode.Remove();
                        treeView.SelectedNode.Parent.Nodes.Insert(index, treeNode);

                        upBbutton.Visible = carte.ElementsCarte.IndexOf(elementCarte) != 0;
                        downButton.Visible = carte.ElementsCarte.IndexOf(elementCarte) < (carte.ElementsCarte.Count - 1);

                        pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                        _durty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs whenever focus leaves the name box, including during Save's validation. Only a real
        /// change renames the element, relabels its node with the same type suffix as
        /// RefreshAspect, redraws and marks the document changed.
        /// </summary>
        private void nameTextBox_Validated(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte && elementCarte.Name != nameTextBox.Text)
                        {
                            elementCarte.Name = nameTextBox.Text;
                            String type = elementCarte switch
                            {
                                LabelElementCarte _ => "Label",
                                ImageElementCarte _ => "Image",
                                BarcodeElementCarte _ => "Barcode",
                                QRcodeElementCarte _ => "QRcode",
                                RectangleElementCarte _ => "Rectangle",
                                _ => "Element"
                            };
                            treeView.SelectedNode.Text = $"{elementCarte.Name} ({type})";
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores visibility on the element and redraws, so a hidden element disappears from the
        /// preview.
        /// </summary>
        private void visibleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Visible = visibleCheckBox.Checked;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only image elements take the original-size flag; the preview is redrawn with it.
        /// </summary>
        private void tailleOriginaleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ImageElementCarte imageElementCarte)
                        {
                            imageElementCarte.TailleOrigine = tailleOriginaleCheckBox.Checked;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the left offset, then, when the element is not rotated, limits width to the rest
        /// of the card. With left 30, width may go up to 86 − 30 = 56. With any rotation the limit
        /// returns to the full 86.
        /// </summary>
        private void leftNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Left = (Single)leftNumericUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                            if (rotationNumericUpDown.Value == 0)
                            {
                                widthNumericUpDown.Maximum = LargeurCarteMax - leftNumericUpDown.Value;
                            }
                            else
                            {
                                widthNumericUpDown.Maximum = LargeurCarteMax;
                            }

                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same for the vertical axis: with top 20, height may go up to 54 − 20 = 34 when not
        /// rotated.
        /// </summary>
        private void topNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Top = (Single)topNumericUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                            if (rotationNumericUpDown.Value == 0)
                            {
                                heightNumericUpDown.Maximum = HauteurCarteMax - topNumericUpDown.Value;
                            }
                            else
                            {
                                heightNumericUpDown.Maximum = HauteurCarteMax;
                            }

                            _durty = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the width, then limits left so the element stays on the card: with width 60, left
        /// may go up to 86 − 60 = 26 when not rotated.
        /// </summary>
        private void widthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Width = (Single)widthNumericUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                            if (rotationNumericUpDown.Value == 0)
                            {
                                leftNumericUpDown.Maximum = LargeurCarteMax - widthNumericUpDown.Value;
                            }
                            else
                            {
                                leftNumericUpDown.Maximum = LargeurCarteMax;
                            }

                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the height, then limits top: with height 50, top may go up to 54 − 50 = 4 when
        /// not rotated.
        /// </summary>
        private void heightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Height = (Single)heightNumericUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                            if (rotationNumericUpDown.Value == 0)
                            {
                                topNumericUpDown.Maximum = HauteurCarteMax - heightNumericUpDown.Value;
                            }
                            else
                            {
                                topNumericUpDown.Maximum = HauteurCarteMax;
                            }

                            _durty = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes all four limits from the current values. Going back to 0 restores the
        /// narrowed limits: with left 10 and width 20, width may reach 76 and left 66. Any other
        /// rotation lifts them to the full card.
        /// </summary>
        private void rotationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ElementCarte elementCarte)
                        {
                            elementCarte.Rotation = (Single)rotationNumericUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);

                            if (rotationNumericUpDown.Value == 0)
                            {
                                widthNumericUpDown.Maximum = LargeurCarteMax - leftNumericUpDown.Value;
                                heightNumericUpDown.Maximum = HauteurCarteMax - topNumericUpDown.Value;
                                leftNumericUpDown.Maximum = LargeurCarteMax - widthNumericUpDown.Value;
                                topNumericUpDown.Maximum = HauteurCarteMax - heightNumericUpDown.Value;
                            }
                            else
                            {
                                widthNumericUpDown.Maximum = LargeurCarteMax;
                                heightNumericUpDown.Maximum = HauteurCarteMax;
                                leftNumericUpDown.Maximum = LargeurCarteMax;
                                topNumericUpDown.Maximum = HauteurCarteMax;
                            }

                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a new picture into the selected image element. When its physical size differs from
        /// the element's size, the user can adopt the new size, keep the current one, or cancel the
        /// load.
        /// </summary>
        private void imageLoadButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ImageElementCarte imageElementCarte)
                        {
                            if (openImageFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                try
                                {
                                    Image? ancienneImage = imageElementCarte.Image;
                                    imageElementCarte.Image = Image.FromFile(openImageFileDialog.FileName);
                                    // Physical size in millimetres, rounded to 0.1 and clamped to
                                    // each control's range. 600 pixels at 300 dpi gives 50.8 mm,
                                    // inside the 54 mm card. 1200 pixels at 300 dpi gives 101.6
                                    // mm, clamped to the width maximum.
                                    Decimal hauteurMM = Math.Max(heightNumericUpDown.Minimum, Math.Min(heightNumericUpDown.Maximum, (Decimal)Math.Round(imageElementCarte.Image.Height * 25.4 / imageElementCarte.Image.VerticalResolution, 1, MidpointRounding.AwayFromZero)));
                                    Decimal largeurMM = Math.Max(widthNumericUpDown.Minimum, Math.Min(widthNumericUpDown.Maximum, (Decimal)Math.Round(imageElementCarte.Image.Width * 25.4 / imageElementCarte.Image.HorizontalResolution, 1, MidpointRounding.AwayFromZero)));
                                    // The question is asked only when a size differs. No keeps the
                                    // new image at the element's current size.
                                    if ((widthNumericUpDown.Value != largeurMM) || (heightNumericUpDown.Value != hauteurMM))
                                    {
                                        switch (MessageBox.Show("La taille de l'image est différente !\nVoulez-vous ajuster la taille à la nouvelle image ?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                                        {
                                            case DialogResult.Yes:
                                                // Setting the controls raises their ValueChanged
                                                // handlers, which store the size in the element and
                                                // narrow the top and left limits. Height is set
                                                // before width.
                                                heightNumericUpDown.Value = hauteurMM;
                                                widthNumericUpDown.Value = largeurMM;
                                                break;

                                            case DialogResult.Cancel:
                                                // Nothing is loaded: the element keeps its image.
                                                imageElementCarte.Image = ancienneImage;
                                                return;
                                        }
                                    }
                                    pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                                    _durty = true;
                                }
                                catch (Exception ex)
                                {
                                    // If Image.FromFile throws, the element keeps its previous
                                    // image, because the assignment never happened.
                                    MessageBox.Show($"Erreur de chargement de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the control's value as an Int32 pixel count on the QR code element and redraws.
        /// </summary>
        private void nbPixelsQRcodeUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if ((treeView.SelectedNode.Level == 1) && (treeView.SelectedNode.Tag is QRcodeElementCarte qrcodeElementCarte))
                        {
                            qrcodeElementCarte.NbPixels = (Int32)nbPixelsQRcodeUpDown.Value;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds 1 to the list index to get the symbology value, the reverse of the mapping in
        /// treeView_AfterSelect.
        /// </summary>
        private void symbologyComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is BarcodeElementCarte barcodeElementCarte)
                        {
                            barcodeElementCarte.Symbology = (BarcodeSymbology)(symbologyComboBox.SelectedIndex + 1);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One content box serves labels, barcodes and QR codes. Each branch writes only when the
        /// text differs, so leaving the box unchanged, as Save's validation does, does not mark the
        /// document changed.
        /// </summary>
        private void contentTextBox_Validated(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte && labelElementCarte.Content != contentTextBox.Text)
                        {
                            labelElementCarte.Content = contentTextBox.Text;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is BarcodeElementCarte barcodeElementCarte && barcodeElementCarte.Content != contentTextBox.Text)
                        {
                            barcodeElementCarte.Content = contentTextBox.Text;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is QRcodeElementCarte qrcodeElementCarte && qrcodeElementCarte.Content != contentTextBox.Text)
                        {
                            qrcodeElementCarte.Content = contentTextBox.Text;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Joins the lines back into one comma-separated string: lines nom and prenom give
        /// "nom,prenom", and an empty box gives an empty string. With no comparison against the
        /// stored value, each time focus leaves the box the preview is redrawn and the document is
        /// marked changed.
        /// </summary>
        private void contentArgKeysTextBox_Validated(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.ContentArgKeys = String.Join(",", contentArgKeysTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is BarcodeElementCarte barcodeElementCarte)
                        {
                            barcodeElementCarte.ContentArgKeys = String.Join(",", contentArgKeysTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is QRcodeElementCarte qrcodeElementCarte)
                        {
                            qrcodeElementCarte.ContentArgKeys = String.Join(",", contentArgKeysTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Image elements take a single field key, typed on one line and stored as it is.
        /// </summary>
        private void contentArgKeyTextBox_Validated(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is ImageElementCarte imageElementCarte)
                        {
                            imageElementCarte.ContentArgKey = contentArgKeyTextBox.Text;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same join as the keys: one sample per line, stored comma-separated, redrawn at once so
        /// the preview shows the new samples.
        /// </summary>
        private void contentArgSamplesTextBox_Validated(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.ContentArgSamples = String.Join(",", contentArgSamplesTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is BarcodeElementCarte barcodeElementCarte)
                        {
                            barcodeElementCarte.ContentArgSamples = String.Join(",", contentArgSamplesTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        else if (treeView.SelectedNode.Tag is QRcodeElementCarte qrcodeElementCarte)
                        {
                            qrcodeElementCarte.ContentArgSamples = String.Join(",", contentArgSamplesTextBox.Lines);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Serves labels and rectangles. The dialog opens on the element's current colour, and only
        /// OK stores the new one, updates the swatch and the sample text colour, and redraws.
        /// </summary>
        private void colorButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            colorDialog.Color = labelElementCarte.Color;
                            if (colorDialog.ShowDialog() == DialogResult.OK)
                            {
                                colorPanel.BackColor = colorDialog.Color;
                                fontValueLabel.ForeColor = colorDialog.Color;
                                labelElementCarte.Color = colorDialog.Color;
                                pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                                _durty = true;
                            }
                        }
                        else if (treeView.SelectedNode.Tag is RectangleElementCarte rectangleElementCarte)
                        {
                            colorDialog.Color = rectangleElementCarte.Color;
                            if (colorDialog.ShowDialog() == DialogResult.OK)
                            {
                                colorPanel.BackColor = colorDialog.Color;
                                fontValueLabel.ForeColor = colorDialog.Color;
                                rectangleElementCarte.Color = colorDialog.Color;
                                pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                                _durty = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the flag on the text element and shows the background colour label and chooser
        /// only while it is checked.
        /// </summary>
        private void backgroundColorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.IsBackGroundColor = backgroundColorCheckBox.Checked;
                            backgroundColorLabel.Visible = backgroundColorCheckBox.Checked;
                            backgroundColorFlowLayoutPanel.Visible = backgroundColorCheckBox.Checked;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog opens on the current background colour, and only OK stores the new one and
        /// redraws.
        /// </summary>
        private void backgroundColorButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            colorDialog.Color = labelElementCarte.BackGroundColor;
                            if (colorDialog.ShowDialog() == DialogResult.OK)
                            {
                                backgroundColorPanel.BackColor = colorDialog.Color;
                                labelElementCarte.BackGroundColor = colorDialog.Color;
                                pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                                _durty = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog opens on the element's font. OK stores the choice and shows it on the sample
        /// text.
        /// </summary>
        private void fontButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            fontDialog.Font = labelElementCarte.Font;
                            if (fontDialog.ShowDialog() == DialogResult.OK)
                            {
                                fontValueLabel.Font = fontDialog.Font;
                                labelElementCarte.Font = fontDialog.Font;
                                pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                                _durty = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Casts the list index straight to the enum, relying on the list order set in the
        /// designer.
        /// </summary>
        private void horizontalAlignmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.HorizontalAlignment = (HorizontalContentAlignment)horizontalAlignmentComboBox.SelectedIndex;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same direct cast for the vertical alignment.
        /// </summary>
        private void verticalAlignmentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.VerticalAlignment = (VerticalContentAlignment)verticalAlignmentComboBox.SelectedIndex;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the adaptation flag on the text element and redraws.
        /// </summary>
        private void adaptationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Level == 1)
                {
                    if (treeView.SelectedNode.Parent.Tag is ImageCarte carte)
                    {
                        if (treeView.SelectedNode.Tag is LabelElementCarte labelElementCarte)
                        {
                            labelElementCarte.Adaptation = adaptationCheckBox.Checked;
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Hands the whole document to a modal print window. The using declaration disposes it when
        /// the method ends.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_aspectCarte != null)
            {
                using PrintForm printForm = new PrintForm(_aspectCarte);

                printForm.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the options window modally.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionsForm optionsForm = new OptionsForm();

            optionsForm.ShowDialog();
        }

        /// <summary>
        /// Besides the background flag, copies the print box's current state into the face, so the
        /// model matches what that box shows when it reappears.
        /// </summary>
        private void fondCarteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte carte)
                {
                    carte.FondCarte = fondCarteCheckBox.Checked;
                    chargerFondButton.Visible = fondCarteCheckBox.Checked;
                    imprimeFondCarteCheckBox.Visible = fondCarteCheckBox.Checked;
                    carte.ImprimeFondCarte = imprimeFondCarteCheckBox.Checked;
                    pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// Only reachable while the card background is on, since the box is hidden otherwise.
        /// </summary>
        private void imprimeFondCarteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte carte)
                {
                    carte.ImprimeFondCarte = imprimeFondCarteCheckBox.Checked;
                    pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                    _durty = true;
                }
            }
        }

        /// <summary>
        /// The picked file becomes the face's card background. If loading fails, the previous
        /// background stays.
        /// </summary>
        private void chargerFondButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (treeView.SelectedNode.Tag is ImageCarte carte)
                {
                    if (openImageFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            carte.ImageFondCarte = Image.FromFile(openImageFileDialog.FileName);
                            pictureBox.Image = carte.Bitmap(_graphics, carte.SampleValues);
                            _durty = true;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show($"Erreur de chargement de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The file dialog comes before the type test. With no image in the element, nothing is
        /// written and no message is shown.
        /// </summary>
        private void imageSaveButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (saveImageFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (treeView.SelectedNode.Tag is ImageElementCarte imageElementCarte)
                    {
                        try
                        {
                            imageElementCarte.Image?.Save(saveImageFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show($"Erreur de sauvegarde de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as imageSaveButton_Click, for the face's card background. With no background
        /// loaded, nothing is written.
        /// </summary>
        private void extraireFondButton_Click(object sender, EventArgs e)
        {
            if (!_lock)
            {
                if (saveImageFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (treeView.SelectedNode.Tag is ImageCarte imageCarte)
                    {
                        try
                        {
                            imageCarte.ImageFondCarte?.Save(saveImageFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show($"Erreur de sauvegarde de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes sample renderings of both faces as BMP files, one dialog after the other;
        /// cancelling the recto dialog still offers the verso. These use the Bitmap overload with
        /// two 300 arguments rather than the window's Graphics. A missing face gives a null bitmap,
        /// and nothing is written for it.
        /// </summary>
        private void enregisterExempleSousToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!_lock && _aspectCarte != null)
            {
                if (saveSampleRectoDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        using Bitmap? bitmap = _aspectCarte.Recto?.Bitmap(300, 300, _aspectCarte.Recto.SampleValues);
                        bitmap?.Save(saveSampleRectoDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Erreur de sauvegarde de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                if (saveSampleVersoDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        using Bitmap? bitmap = _aspectCarte.Verso?.Bitmap(300, 300, _aspectCarte.Verso.SampleValues);
                        bitmap?.Save(saveSampleVersoDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"Erreur de sauvegarde de l'image :\n{ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
