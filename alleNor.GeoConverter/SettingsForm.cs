/*
 * Builds a settings dialog around the shared `Config` instance and writes its edits back when OK
 * is clicked. The constructor fills the controls in a fixed order: `ReadSettings` loads the
 * browser path and the saved visible converter list, and `FillAvailableBrowsers` matches that path
 * against browsers listed in the registry. `FillConverterSpecific` adds one text box per converter
 * setting key and remembers each one in `_converterSpecificTextBoxes`, which `SaveSettings` later
 * reads back. Button and list handlers edit the visible converter list in place, and the browser
 * combo box keeps the path box in step with its selection.
 */
using alleNor.Common.Forms;
using alleNor.GeoConv;
using alleNor.GeoConv.Datums;
using alleNor.GeoConverter.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace alleNor.GeoConverter
{
	public partial class SettingsForm : Form
	{
		private readonly Config cfg;

		public SettingsForm()
		{
			InitializeComponent();

			// Any failure while filling is shown in an error dialog, and the form still opens with
			// whatever was filled up to that point.
			try
			{
				cfg = Config.I;
				Icon = Resources.GeoConv;

				ReadSettings();
				FillConverters();
				FillAvailableBrowsers();
				FillConverterSpecific();
			}
			catch (Exception exc)
			{
				ErrorDialog.Show(exc);
			}
		}

		private void ReadSettings()
		{
			tbBrowserPath.Text = cfg[Config.Keys.BrowserPath];

			// Sichtbare Konverter auswerten:
			foreach (KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>> el in cfg.VisibleConverters)
			{
				lbVisibleConverters.Items.Add(new VisibleConverter(el.Value));
			}
		}

		private void SaveSettings()
		{
			// `EndSave` sits in a `finally`, so every `BeginSave` is matched even when one of the
			// writes throws.
			cfg.BeginSave();

			try
			{
				cfg[Config.Keys.BrowserPath] = tbBrowserPath.Text;

				// Sichtbare Konverter in Konfiguration übernehmen: 
				cfg.VisibleConverters = lbVisibleConverters.Items.Cast<VisibleConverter>().Select(x => x.ToConfigLine()).ToList();

				// Konverterspezifische Einstellungen übernehmen:
				foreach (TextBox tb in _converterSpecificTextBoxes)
				{
					// The `Tag` holds the full key that `FillConverterSpecific` used to read this
					// value, so each box is written back to the same entry.
					cfg[tb.Tag as string] = tb.Text;
				}
			}
			finally
			{
				cfg.EndSave();
			}
		}

		private void FillConverters()
		{
			// Koordinatenformate ermitteln: 
			foreach (KeyValuePair<string, ICoordinateSystemConverter> el in cfg.AvailableConverters)
			{
				lbConverters.Items.Add(el.Value);
			}

			// Datumstransformationen ermitteln: 
			foreach (KeyValuePair<string, IDatumConverter> el in cfg.AvailableDatums)
			{
				lbDatums.Items.Add(el.Value);
			}
		}

		private void FillAvailableBrowsers()
		{
			ComboBox.ObjectCollection items = cbBrowser.Items;
			items.Add(Browser.Default);
			items.Add(Browser.Other);
			items.Add(Browser.None);

			// The `WOW6432Node` location is tried first, and the plain location is used only when
			// that key is missing.
			RegistryKey browserKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Clients\StartMenuInternet");
			if (browserKey == null)
			{
				browserKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet");
			}

			Browser selected = null;

			// Registry entries with no `shell\open\command` value have a null `Path` and are left
			// out of the list.
			foreach (Browser browser in browserKey.GetSubKeyNames().Select(x => new Browser(browserKey.OpenSubKey(x))).Where(x => x.Path != null))
			{
				items.Add(browser);
				if (browser.Equals(tbBrowserPath.Text))
				{
					selected = browser;
				}
			}
			browserKey.Dispose();

			// With no matching registry browser, an empty path means the default browser and any
			// other text means a custom path. Setting `SelectedItem` raises
			// `cbBrowser_SelectedIndexChanged`, which sets the path box's enabled state.
			if (selected != null)
			{
				cbBrowser.SelectedItem = selected;
			}
			else
			{
				if (tbBrowserPath.Text == "")
				{
					cbBrowser.SelectedItem = Browser.Default;
				}
				else
				{
					cbBrowser.SelectedItem = Browser.Other;
				}
			}
		}

		private void FillConverterSpecific()
		{
			// Converters are grouped by `SettingsKeyType`, or by their own type when that is null,
			// so converters that name the same settings type share one group box and one set of
			// keys.
			foreach (IGrouping<Type, ICoordinateSystemConverter> converters in cfg.AvailableConverters.Select(x => x.Value).GroupBy(x => x.SettingsKeyType ?? x.GetType()))
			{
				List<string> keys = converters.SelectMany(x => x.SettingsKeys).Distinct().ToList();
				if (keys.Count == 0)
				{
					continue;
				}

				ICoordinateSystemConverter firstConverter = converters.First();
				ResourceManager resourceManager = firstConverter.SettingsKeyResourceManager;
				string typeName = converters.Key.FullName;

				var group = new GroupBox
				{
					Name = $"gb_{typeName}",
					Text = firstConverter.Name + ":",
					AutoSize = true,
					// Mono sizes an AutoSize group box by its undocked children only, so the width is
					// given as a minimum.
					MinimumSize = new Size(pnlConverterSpecific.ClientSize.Width - 6, 0),
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
				};

				pnlConverterSpecific.Controls.Add(group);

				var table = new TableLayoutPanel
				{
					Name = $"pnl_{typeName}",
					Dock = DockStyle.Fill,
					ColumnCount = 2,
					AutoSize = true
				};

				table.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 33f });
				table.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 67f });

				group.Controls.Add(table);

				int i = 0;
				foreach (string keyBase in keys)
				{
					// For type `A.B` and key `K`, the config key is `A.B:K`, and the resource
					// lookups use `A.B:K:Name` and `A.B:K:Description`. When no resource is found,
					// the label shows `K` and the tooltip shows `A.B:K`.
					string key = typeName + ":" + keyBase;

					var lbl = new Label
					{
						Name = $"lbl_{key}",
						Text = resourceManager?.GetString(key + ":Name") ?? keyBase,
						AutoEllipsis = true,
						AutoSize = true,
						Anchor = AnchorStyles.Left
					};

					var tb = new TextBox
					{
						Name = $"tb_{key}",
						Tag = key,
						Text = cfg[key],
						Width = 510 - SystemInformation.VerticalScrollBarWidth,
						Anchor = AnchorStyles.Left | AnchorStyles.Right
					};

					table.Controls.Add(lbl, 0, i);
					table.Controls.Add(tb, 1, i);

					_converterSpecificTextBoxes.Add(tb);

					string description = resourceManager?.GetString(key + ":Description") ?? key;
					toolTip.SetToolTip(lbl, description);
					toolTip.SetToolTip(tb, description);

					i++;
				}
			}

			Invalidate();
		}

		private class Browser : IEquatable<string>
		{
			public readonly string Name;
			public readonly string Path;

			public Browser(RegistryKey key)
			{
				Name = key.GetValue("") as string;
				using RegistryKey subKey = key.OpenSubKey(@"shell\open\command");
				Path = subKey?.GetValue("") as string;
				// The caller opens the key for this browser alone, so it is closed here.
				key.Dispose();
			}

			private Browser(string name)
			{
				Name = name;
			}

			public bool Equals(string other)
			{
				// A path stored without quotes still matches a registry command wrapped in quotes.
				// For example, text `C:\b.exe` equals the path `"C:\b.exe"`.
				return Path == other || Path == $"\"{other}\"";
			}

			public override string ToString()
			{
				return Name;
			}

			public static readonly Browser Default = new Browser(Resources.SettingsBrowserDefault);

			public static readonly Browser Other = new Browser(Resources.SettingsBrowserOther);

			/// <summary>
			/// `None` is never kept as the selection: the combo box handler switches back to the
			/// previous item when it is chosen.
			/// </summary>
			public static readonly Browser None = new Browser("–");
		}

		private class VisibleConverter
		{
			public readonly ICoordinateSystemConverter Converter;
			public readonly IDatumConverter Datum;

			public VisibleConverter(ICoordinateSystemConverter converter, IDatumConverter datum)
			{
				Converter = converter;
				Datum = datum;
			}

			public VisibleConverter(KeyValuePair<ICoordinateSystemConverter, IDatumConverter> pair)
			{
				Converter = pair.Key;
				Datum = pair.Value;
			}

			public override string ToString()
			{
				return $"{Converter?.Name} ({Datum?.Name})";
			}

			/// <summary>
			/// The key joins the converter type name and the datum type name with a colon, for
			/// example `X:Y`. With no datum, the key is `X` alone.
			/// </summary>
			public KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>> ToConfigLine()
			{
				return new KeyValuePair<string, KeyValuePair<ICoordinateSystemConverter, IDatumConverter>>(
					Converter?.GetType().Name + (Datum == null ? "" : ":" + Datum.GetType().Name),
					new KeyValuePair<ICoordinateSystemConverter, IDatumConverter>(Converter, Datum));
			}
		}

		private readonly List<TextBox> _converterSpecificTextBoxes = new List<TextBox>();

		/// <summary>
		/// Holds the last selection other than `None`, so choosing `None` can restore it.
		/// </summary>
		private object previousSelectedItem;

		private void cbBrowser_SelectedIndexChanged(object sender, EventArgs e)
		{
			Browser selected = cbBrowser.SelectedItem as Browser;
			if (selected == Browser.None)
			{
				// The handler is detached while the old selection is restored, so the restore does
				// not run this method again.
				cbBrowser.SelectedIndexChanged -= cbBrowser_SelectedIndexChanged;
				cbBrowser.SelectedItem = previousSelectedItem;
				cbBrowser.SelectedIndexChanged += cbBrowser_SelectedIndexChanged;
			}
			else
			{
				previousSelectedItem = selected;
				// The path box is editable only for "Other", which keeps the path already there.
				// Default stores an empty path and a registry browser stores its command.
				tbBrowserPath.Enabled = false;

				if (selected == Browser.Default)
				{
					tbBrowserPath.Text = "";
				}
				else if (selected == Browser.Other)
				{
					tbBrowserPath.Enabled = true;
				}
				else
				{
					// The registry command is copied as it is, quotes included, so the next load
					// matches it by the first comparison in `Browser.Equals`.
					tbBrowserPath.Text = selected.Path;
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The designer gives this button `DialogResult.OK`, so the dialog closes after the
			// save.
			SaveSettings();
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (lbConverters.SelectedItem is ICoordinateSystemConverter converter &&
				lbDatums.SelectedItem is IDatumConverter datum)
			{
				// Each click adds a new item, so the same converter and datum pair can appear more
				// than once.
				lbVisibleConverters.Items.Add(new VisibleConverter(converter, datum));
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (lbVisibleConverters.SelectedItem is object selected)
			{
				lbVisibleConverters.Items.Remove(selected);
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			ListBox listBox = lbVisibleConverters;
			int index = listBox.SelectedIndex;
			if (index > 0)
			{
				var selectedItem = listBox.SelectedItem;
				// The selected instance is removed and reinserted one place higher, then selected
				// again. For example, an item at index 2 moves to index 1.
				listBox.Items.Remove(selectedItem);
				listBox.Items.Insert(--index, selectedItem);
				listBox.SelectedIndex = index;
			}
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			ListBox listBox = lbVisibleConverters;
			int index = listBox.SelectedIndex;
			// The last item cannot move down. With three items, index 1 moves to 2, and index 2
			// stays where it is.
			if (index >= 0 && index < listBox.Items.Count - 1)
			{
				var selectedItem = listBox.SelectedItem;
				listBox.Items.Remove(selectedItem);
				listBox.Items.Insert(++index, selectedItem);
				listBox.SelectedIndex = index;
			}
		}

		/// <summary>
		/// The designer attaches this handler to both the converter list and the datum list, so Add
		/// is enabled only while both have a selection.
		/// </summary>
		private void lbConverters_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnAdd.Enabled = lbConverters.SelectedItem != null && lbDatums.SelectedItem != null;
		}

		private void lbVisibleConverters_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnRemove.Enabled = lbVisibleConverters.SelectedItem != null;
			btnUp.Enabled = lbVisibleConverters.SelectedIndex > 0;
			btnDown.Enabled = lbVisibleConverters.SelectedIndex >= 0 && lbVisibleConverters.SelectedIndex < lbVisibleConverters.Items.Count - 1;
		}
	}
}
