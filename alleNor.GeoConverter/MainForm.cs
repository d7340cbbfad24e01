/*
 * Shows one output row per configured coordinate converter and converts whatever the user types
 * into every system at once. Typing runs each converter's TryParse, turns the first match into a
 * WGS84 point through its datum, stores that point in tbInput.Tag, and then feeds it out through
 * every row's converter and datum. Converters keep the last point they parsed or received, so a
 * converter must parse before ToGeoCoordinates is read and must be loaded before its ToString is
 * shown. Picking a system in the combo forces that reading of the input, and accepting the
 * settings dialog rebuilds all rows.
 */
namespace alleNor.GeoConverter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Common;
    using Common.Forms;
    using GeoConv;
    using GeoConv.Datums;
    using Properties;

    /// <summary>
    ///     Main window of application.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly Config cfg;
        /// <summary>
        /// Ties one output row's controls to its converter and datum. The same value is stored in
        /// the row panel's Tag and added as a combo item, and its ToString is the text shown in the
        /// combo and in the several-matches warning.
        /// </summary>
        private struct ModuleControlsLine
        {
            public readonly string Name;
            public readonly Panel Panel;
            public readonly Label NameLabel;
            public readonly Label DescriptionLabel;
            public readonly TextBox TextBox;
            public readonly PictureBox Hyperlink;
            /// <summary>
            /// Holds state: TryParse and FromGeoCoordinates set the point that ToGeoCoordinates and
            /// ToString read back.
            /// </summary>
            public readonly ICoordinateSystemConverter Converter;
            /// <summary>
            /// When null, the conversion helpers below use the converter's DefaultDatum instead.
            /// </summary>
            public readonly IDatumConverter DatumConverter;

            public ModuleControlsLine(string name,
                                      Panel panel, Label nameLabel, Label descriptionLabel, TextBox textBox, PictureBox hyperlink,
                                      ICoordinateSystemConverter converter, IDatumConverter datumConverter)
            {
                Name = name;
                Panel = panel;
                NameLabel = nameLabel;
                DescriptionLabel = descriptionLabel;
                TextBox = textBox;
                Hyperlink = hyperlink;
                Converter = converter;
                DatumConverter = datumConverter;
            }

            public override string ToString()
            {
                // A name label "A" with description "B" gives "A (B)".
                return NameLabel.Text + " (" + DescriptionLabel.Text + ")";
            }
        }


        // Empty until LoadModules succeeds, so input still works when loading failed.
        private List<ModuleControlsLine> _moduleControls = new List<ModuleControlsLine>();
        /// <summary>
        /// Full path of the user guide PDF, or null when it is not found next to the executable;
        /// the guide menu item is shown only when it is set.
        /// </summary>
        private string _helpFile;


        /// <summary>
        ///     Initialisiert a new mainform.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            Icon = Resources.GeoConv;
            warningProvider.Icon = Resources.WarningIcon;

            // If reading the configuration or building the rows throws, the error is shown and
            // construction goes on, so the help menu is still set up.
            try
            {
                cfg = Config.I;
                LoadModules();
            }
            catch (Exception exception)
            {
                ErrorDialog.Show(exception);
            }

            InitHelpFile();
        }


        private void InitHelpFile()
        {
            // GetDirectoryName can return null, which is replaced here by an empty string.
            var helpDir = (Path.GetDirectoryName(Application.ExecutablePath) ?? "");
            // The separator is added only when missing, so an executable in C:\App gives
            // C:\App\help\ followed by the guide's file name.
            if (!helpDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                helpDir += Path.DirectorySeparatorChar;
            _helpFile = helpDir + "help" + Path.DirectorySeparatorChar + Resources.UserGuidePdf;
            if (!File.Exists(_helpFile))
                _helpFile = null;
            mnuHelpGuide.Visible = _helpFile != null;
        }

        /// <summary>
        /// Combo items are added in the same order as _moduleControls, so a combo index also
        /// identifies a row, which tbInput_TextChanged relies on.
        /// </summary>
        private void LoadModules()
        {
            // Rebuilds all lines and combo items. It is also called again after settings are
            // accepted, and then releases the old lines' controls, fonts and images first.
            foreach (var line in _moduleControls)
            {
                line.DescriptionLabel.Font.Dispose();
                line.Hyperlink.Image.Dispose();
                line.Panel.Dispose();
            }
            _moduleControls = new List<ModuleControlsLine>(cfg.VisibleConverters.Count);
            pnlModules.Controls.Clear();
            foreach (var converterDescriptor in cfg.VisibleConverters)
            {
                var name = converterDescriptor.Key;
                var module = converterDescriptor.Value.Key;
                var datum = converterDescriptor.Value.Value;

                var pnl = new Panel();
                pnlModules.Controls.Add(pnl);
                pnl.Name = "pnl_" + name;
                // Each row starts as wide as the flow panel, and pnlModules_Resize keeps it that
                // way.
                pnl.Size = new Size(pnlModules.Width, 30);

                var lbl = new Label {
                    Name = "lbl_" + name,
                    Text = module.Name,
                    Location = new Point(5, 5),
                    AutoEllipsis = true,
                    AutoSize = false,
                    Size = new Size(121, 15)
                };
                // Placed right under the name label, at top 5 + 15 = 20. Its small italic font is
                // created per row and disposed when LoadModules runs again.
                var lblDesc = new Label {
                    Name = "lblDesc_" + name,
                    Text = datum.Name,
                    Location = new Point(lbl.Left, lbl.Height + lbl.Top),
                    Font = new Font(DefaultFont.FontFamily, 6f, FontStyle.Italic),
                    AutoEllipsis = true,
                    AutoSize = false,
                    Width = 121
                };
                // The text box starts after the name label: 5 + 121 + 3 = 129.
                var x = lbl.Left + lbl.Width + 3;
                // The width leaves 16 pixels at the right for the link icon, and the right anchor
                // makes the box widen as the row is resized.
                var tb = new TextBox {
                    Name = "tb_" + name,
                    Location = new Point(x, lbl.Top),
                    Width = pnl.Width - x - pnl.Margin.Right - pnl.Margin.Left - 16,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    ReadOnly = true,
                    Tag = module
                };

                // Hidden until ConvertCoordinates fills the row with a converter that supports
                // hyperlinks.
                var hyperlink = new PictureBox
                {
                    Name = "pb_" + name,
                    Location = new Point(pnlModules.Width - 19, tb.Top),
                    Anchor = AnchorStyles.Top | AnchorStyles.Right,
                    Image = Resources.LinkImage,
                    Cursor = Cursors.Hand,
                    Visible = false
                };

                var tooltip = module.Name + "\r\n" + Resources.Datum + ": " + datum.Name;
                toolTip.SetToolTip(lbl, tooltip);
                toolTip.SetToolTip(lblDesc, tooltip);

                var hyperlinkTooltip = module.HyperlinkTooltip;
                if (!String.IsNullOrEmpty(hyperlinkTooltip))
                    toolTip.SetToolTip(hyperlink, hyperlinkTooltip + "\r\n" + tooltip);

                tb.Enter += TextBox_Enter;
                tb.KeyUp += MainForm_KeyUp;
                // The converter's stored point may have been replaced by later parsing, so the
                // current WGS84 point is converted into this module again before the link is
                // opened. When there is no valid input, nothing happens.
                hyperlink.Click += (s, e) => {
                    GeoCoordinates coord = tbInput.Tag as GeoCoordinates;
                    if (coord==null)
                        return;
                    FromGeoCoordinates(coord, module, datum);
                    module.ActivateHyperlink(datum);
                };

                pnl.Controls.AddRange(new Control[] { lbl, lblDesc, tb, hyperlink });

                var moduleControlsLine = new ModuleControlsLine(name, pnl, lbl, lblDesc, tb, hyperlink, module, datum);
                pnl.Tag = moduleControlsLine;
                _moduleControls.Add(moduleControlsLine);
            }


            // The drop-down is widened to the widest entry text, so no entry is cut off.
            var width = 0;
            cbModules.Items.Clear();
            foreach (var line in _moduleControls)
            {
                cbModules.Items.Add(line);
                var w = TextRenderer.MeasureText(line.ToString(), cbModules.Font).Width;
                if (w > width)
                    width = w;
            }
            cbModules.DropDownWidth = width;
            Invalidate();
        }

        /// <summary>
        /// Resets every row and the error and warning marks on the input. Setting the Tag to null
        /// also makes link clicks do nothing until a new point is stored.
        /// </summary>
        private void ClearCoordinates()
        {
            errorProvider.SetError(tbInput, null);
            warningProvider.SetError(tbInput, null);
            foreach (var line in _moduleControls)
            {
                line.TextBox.Clear();
                errorProvider.SetError(line.TextBox, null);
                warningProvider.SetError(line.TextBox, null);
                line.Hyperlink.Hide();
            }
            tbInput.Tag = null;
        }

        /// <summary>
        /// Keeps every row as wide as the panel; the anchored text boxes and link icons follow.
        /// </summary>
        private void pnlModules_Resize(object sender, EventArgs e)
        {
            foreach (Control ctl in pnlModules.Controls)
                ctl.Width = pnlModules.Width;
        }

        /// <summary>
        /// Tries every converter on the text and converts the first match that also yields a WGS84
        /// point. It then marks the result: an error when nothing worked, or a warning listing the
        /// systems when several did.
        /// </summary>
        private void tbInput_TextChanged(object sender, EventArgs eventArgs)
        {
            ClearCoordinates();

            var lines = cbModules.Items;
            // Clears the selection so no system from the previous text stays selected.
            cbModules.SelectedIndex = -1;
            // ReSharper disable once UseObjectOrCollectionInitializer
            var results = new Dictionary<int, ModuleControlsLine>(2);
            // Index i is both the combo index and the row's position, since LoadModules fills them
            // in the same order. A converter that throws while parsing counts as no match.
            for (var i = 0; i < lines.Count; i++)
            {
                var line = (ModuleControlsLine)lines[i];
                bool canParse;
                try
                {
                    canParse = line.Converter.TryParse(tbInput.Text);
                }
                catch (Exception)
                {
                    canParse = false;
                }
                if (canParse)
                    results.Add(i, line);
            }

            // The keys are copied to an array because failing matches are removed from results
            // inside the loop, which a live dictionary enumeration would not allow.
            var matchIndexes = results.Keys.ToArray();
            // Stays at index -1 with no message when nothing parsed at all, so the combo is left
            // unselected and no error text is given.
            var lastError = new KeyValuePair<int, string>(-1, null);
            foreach (var i in matchIndexes.OrderBy(x=>x))
            {
                var line = results[i];
                try
                {
                    var coords = ToGeoCoordinates(line.Converter, line.DatumConverter);
                    // Only the first successful match, the one with the lowest index, is kept for
                    // the output lines and the hyperlinks.
                    if (tbInput.Tag == null)
                        tbInput.Tag = coords;
                }
                catch (Exception e)
                {
                    // Matches are visited in ascending order, so this keeps the highest failing
                    // index. If rows 1 and 3 parse but both fail to convert, row 3 is selected
                    // with its message.
                    lastError = new KeyValuePair<int, string>(i, e.Message);
                    results.Remove(i);
                }
            }
            // Converted once, after every match has read its own parse, because converting
            // overwrites the point that each converter parsed.
            if (tbInput.Tag is GeoCoordinates first)
                ConvertCoordinates(first);
            var resultCount = results.Count;
            if (resultCount == 0)
            {
                // keine Ergebnisse
                cbModules.SelectedIndex = lastError.Key;
                errorProvider.SetError(tbInput, lastError.Value);
            }
            else
            {
                // A single match is selected. With several, the first remaining entry is selected
                // and the warning names all remaining matches.
                var result = results.First();
                if (resultCount == 1)
                    cbModules.SelectedIndex = result.Key;
                else // Mehrere Ergebnisse: Warnung
                {
                    cbModules.SelectedIndex = result.Key;
                    warningProvider.SetError(tbInput, Resources.CoordinateMatchesSeveralSystems + "\r\n" +
                        results.Select(x => x.Value).ToString(", "));
                }
            }
        }

        /// <summary>
        /// Forces the selected system's reading of the input and sets an error when that converter
        /// cannot parse it. This runs only on a user's choice, not on the selection set in code
        /// while typing.
        /// </summary>
        private void cbModules_SelectionChangeCommitted(object sender, EventArgs eventArgs)
        {
            ClearCoordinates();

            // With nothing selected or no text, all rows stay cleared.
            if (cbModules.SelectedIndex < 0 || String.IsNullOrEmpty(tbInput.Text))
                return;

            try
            {
                var line = (ModuleControlsLine)cbModules.SelectedItem;
                var converter = line.Converter;
                if (!converter.TryParse(tbInput.Text))
                    throw new ConversationException(String.Format(Resources.CoordinateDoesNotMatch_1, converter.Name));
                var coords = ToGeoCoordinates(converter, line.DatumConverter);
                tbInput.Tag = coords;
                ConvertCoordinates(coords);

            }
            catch (Exception e)
            {
                errorProvider.SetError(tbInput, e.Message);
                // Clearing the Tag makes link clicks do nothing for this failed input.
                tbInput.Tag = null;
            }
        }


        /// <summary>
        /// Loads each row's converter from the WGS84 point through that row's datum and shows its
        /// text, warnings and link. A failure only clears and marks its own row.
        /// </summary>
        private void ConvertCoordinates(GeoCoordinates src)
        {
            foreach (var line in _moduleControls)
            {
                var converter = line.Converter;
                try
                {
                    FromGeoCoordinates(src, converter, line.DatumConverter);
                    warningProvider.SetError(line.TextBox, converter.ConversationWarnings);
                    line.TextBox.Text = converter.ToString();
                    line.Hyperlink.Visible = converter.SupportsHyperlink;
                }
                catch (Exception e)
                {
                    line.TextBox.Clear();
                    errorProvider.SetError(line.TextBox, e.Message);
                    line.Hyperlink.Hide();
                }
            }
        }

        /// <summary>
        /// Reads the point from the converter's last successful parse, so TryParse must come first,
        /// then shifts it from the row's datum to WGS84.
        /// </summary>
        private static GeoCoordinates ToGeoCoordinates(ICoordinateSystemConverter converter, IDatumConverter datumConverter)
        {
            if (datumConverter == null)
                datumConverter = converter.DefaultDatum;
            GeoCoordinates coords = converter.ToGeoCoordinates();
            return datumConverter.ToWGS84(coords);
        }

        /// <summary>
        /// Shifts the WGS84 point into the datum and stores it in the converter, whose ToString
        /// then shows it.
        /// </summary>
        private static void FromGeoCoordinates(GeoCoordinates src, ICoordinateSystemConverter converter, IDatumConverter datumConverter)
        {
            if (datumConverter == null)
                datumConverter = converter.DefaultDatum;
            converter.FromGeoCoordinates(datumConverter.FromWGS84(src));
        }


        private void TextBox_Enter(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            // SelectAll is queued with BeginInvoke so it runs after the focus change finishes
            // instead of during Enter.
            BeginInvoke(new Action(textBox.SelectAll));
        }

        /// <summary>
        /// Wired to the combo, the form and every output box, so Escape from any of them returns
        /// focus to the input.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                tbInput.Focus();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            tbInput.Focus();
        }


        #region Menu

        #region Help

        /// <summary>
        /// Escape inside the input selects all of its text.
        /// </summary>
        private void tbInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                tbInput.SelectAll();
        }

        private void mnuHelpGuide_Click(object sender, EventArgs e)
        {
            // Checked again at click time, since the file may have been removed after startup.
            if (!File.Exists(_helpFile))
            {
                MessageBox.Show(Resources.CouldNotReadFile + _helpFile, CoreResources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Process.Start(_helpFile);
        }

        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            // The bitmap copy of the icon and the dialog are both disposed when the dialog closes.
            using var image = Icon.ToBitmap();
            using var about = new AboutBox(image, UIResources.LicensePostcardWare, Resources.License);
            about.ShowDialog();
        }

        #endregion

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rows are rebuilt only on OK, and the new output boxes stay empty until the input changes
        /// or a system is chosen.
        /// </summary>
        private void mnuFileSettings_Click(object sender, EventArgs e)
        {
            using var dlg = new SettingsForm();
            if (dlg.ShowDialog() == DialogResult.OK)
                LoadModules();
        }
        #endregion

    }
}
