/*
 * UI tests of the GeoConverter main form and its settings dialog, driven through the Ui helpers.
 * Typing into tbInput fills one text box per visible converter. Errors and ambiguous input show
 * through two ErrorProviders. The settings dialog changes which lines appear and appSettings such
 * as VisibleConverters and BrowserPath. TestGrid is a converter of this assembly, loaded as an
 * external module.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using alleNor.GeoConv;
using alleNor.GeoConv.Datums;
using alleNor.GeoConverter;
using Xunit;

namespace alleNor.Tests
{
	/// <summary>
	/// A converter of the test assembly, which the test configuration names in externalModules.
	/// It writes the position in thousandths of a degree, e.g. "TG 52516 13377".
	/// </summary>
	public class TestGrid : SimpleCoordinateSystemConverter
	{
		private int _lat, _lon;

		public override string Name => "Testgitter";

		public override void FromGeoCoordinates(GeoCoordinates src)
		{
			// Whole thousandths of a degree; the cast truncates toward zero, e.g. 13.377704 gives
			// 13377.
			_lat = (int)(src.Latitude * 1000);
			_lon = (int)(src.Longitude * 1000);
		}

		/// <summary>
		/// Dividing by 1000d gives degrees again, e.g. 52516 gives 52.516.
		/// </summary>
		public override GeoCoordinates ToGeoCoordinates() => new GeoCoordinates(_lat / 1000d, _lon / 1000d);

		public override bool TryParse(string value)
		{
			var parts = value.Split(' ');
			// Needs exactly three blank-separated parts with the TG prefix. If a later part fails
			// to parse, the fields may already have been overwritten.
			return parts.Length == 3 && parts[0] == "TG" && int.TryParse(parts[1], out _lat) && int.TryParse(parts[2], out _lon);
		}

		public override string ToString() => $"TG {_lat} {_lon}";
	}

	public class GeoConverterTests
	{
		/// <summary>
		/// Converter lines are text boxes named "tb_" plus the converter key, e.g. tb_UTMREF or
		/// tb_GeoCoordinatesDegMin:ED50.
		/// </summary>
		private static TextBox Line(Form form, string name) => Ui.Find<TextBox>(form, "tb_" + name);

		/// <summary>
		/// Reads the error that the named ErrorProvider field, errorProvider or warningProvider,
		/// has set on tbInput.
		/// </summary>
		private static string Error(MainForm form, string provider) =>
			Ui.Field<ErrorProvider>(form, provider).GetError(Ui.Find<TextBox>(form, "tbInput"));

		[Fact]
		public void TypingAPositionFillsEveryLine()
		{
			// With an empty visible list the form shows eight lines, TestGrid among them.
			Ui.ShowConverters("");
			using (var form = Ui.Open())
			{
				// North of 84° the UTM lines fail; the next position clears their error.
				Ui.Find<TextBox>(form, "tbInput").Text = "85.5 10.5";
				Assert.NotEqual("", Ui.Field<ErrorProvider>(form, "errorProvider").GetError(Line(form, "UTM")));
				Ui.Find<TextBox>(form, "tbInput").Text = "52.516275 13.377704";
				Assert.Equal("", Ui.Field<ErrorProvider>(form, "errorProvider").GetError(Line(form, "UTM")));

				var lines = Ui.All(form).OfType<TextBox>().Where(x => x.Name.StartsWith("tb_")).ToList();
				// A position inside every grid gives every line some text.
				Assert.Equal(8, lines.Count);
				Assert.All(lines, x => Assert.NotEqual("", x.Text));
				Assert.Equal("52.5162750N 013.3777040E", Line(form, "GeoCoordinates").Text);
				Assert.Equal("52°30.9765'N 013°22.6622'E", Line(form, "GeoCoordinatesDegMin").Text);
				// The position lies in zone 33, band U. In UTMREF only the last five digits of
				// easting and northing remain: 389918 becomes 89918 and 5819699 becomes 19699.
				Assert.Equal("33 U 389918 5819699", Line(form, "UTMLatBand").Text);
				Assert.Equal("33U UU 89918 19699", Line(form, "UTMREF").Text);
				// TestGrid truncates 52.516275 to 52516 and 13.377704 to 13377.
				Assert.Equal("TG 52516 13377", Line(form, "TestGrid").Text);
				Assert.Equal("Grad (dezimal) (WGS84 / ETRS89)", Ui.Find<ComboBox>(form, "cbModules").Text);
			}
		}

		[Fact]
		public void InputOfSeveralNotationsWarnsAndInputOfNoneShowsTheError()
		{
			Ui.ShowConverters("");
			using (var form = Ui.Open())
			{
				var input = Ui.Find<TextBox>(form, "tbInput");

				// "N" is both a hemisphere and a latitude band.
				input.Text = "33N 389918 5819699";
				// Both readings parse, so a warning names both, and the lines are still filled.
				Assert.Equal("Die Eingabe passt zu mehreren Koordinatensystemen:\r\nUTM (WGS84 / ETRS89), UTM mit Breitenband (WGS84 / ETRS89)",
					Error(form, "warningProvider"));
				// Converted back through UTM, the position differs in the seventh decimal from the
				// one typed in the first test.
				Assert.Equal("52.5162738N 013.3777034E", Line(form, "GeoCoordinates").Text);

				// Band S lies north, where this northing is off the grid: only the hemisphere reading fits.
				input.Text = "33S 389918 9800000";
				Assert.Equal("", Error(form, "warningProvider"));
				Assert.Equal("UTM (WGS84 / ETRS89)", Ui.Find<ComboBox>(form, "cbModules").Text);

				// Zone 61 passes the shape check but fails in the engine, so the error is set, the
				// warning is cleared and the lines are emptied.
				input.Text = "61N 500000 5000000";
				Assert.Equal("Die Zone muss zwischen 1 und 60 liegen.", Error(form, "errorProvider"));
				Assert.Equal("", Error(form, "warningProvider"));
				Assert.Equal("", Line(form, "GeoCoordinates").Text);
			}
		}

		[Fact]
		public void ChoosingANotationTheInputDoesNotMatchMarksIt()
		{
			Ui.ShowConverters("");
			using (var form = Ui.Open())
			{
				Ui.Find<TextBox>(form, "tbInput").Text = "52.516275 13.377704";
				var combo = Ui.Find<ComboBox>(form, "cbModules");

				// Choosing a notation and raising SelectionChangeCommitted reparses the input in
				// that notation only. Decimal degrees do not fit Gauß-Krüger, so the lines are
				// cleared.
				combo.SelectedIndex = combo.FindStringExact("Gauß-Krüger (Potsdam (DHDN))");
				Ui.Raise(combo, "OnSelectionChangeCommitted");
				Assert.Equal("Die Eingabe entspricht nicht dem Format Gauß-Krüger.", Error(form, "errorProvider"));
				Assert.Equal("", Line(form, "UTM").Text);

				combo.SelectedIndex = combo.FindStringExact("Grad (dezimal) (WGS84 / ETRS89)");
				Ui.Raise(combo, "OnSelectionChangeCommitted");
				Assert.Equal("", Error(form, "errorProvider"));
				// Back on decimal degrees the lines fill again, and UTM prints the hemisphere
				// letter N.
				Assert.Equal("33 N 389918 5819699", Line(form, "UTM").Text);
			}
		}

		[Fact]
		public void TheConvertersChosenInTheSettingsAreTheLinesShownNext()
		{
			Ui.ShowConverters("");
			using (var form = Ui.Open())
			{
				Ui.OpenSettings(form, dialog =>
				{
					var visible = Ui.Find<ListBox>(dialog, "lbVisibleConverters");
					var converters = Ui.Find<ListBox>(dialog, "lbConverters");
					var datums = Ui.Find<ListBox>(dialog, "lbDatums");
					// The visible list is cleared, two converter/datum pairs are added, and the
					// second is moved up so that it comes first.
					visible.Items.Clear();
					converters.SelectedItem = converters.Items.OfType<UTMREF>().Single();
					datums.SelectedItem = datums.Items.OfType<ED50>().Single();
					Ui.Find<Button>(dialog, "btnAdd").PerformClick();
					converters.SelectedItem = converters.Items.OfType<GeoCoordinatesDegMinSec>().Single();
					datums.SelectedItem = datums.Items.OfType<PotsdamDatum>().Single();
					Ui.Find<Button>(dialog, "btnAdd").PerformClick();
					visible.SelectedIndex = 1;
					Ui.Find<Button>(dialog, "btnUp").PerformClick();
					Ui.Find<Button>(dialog, "btnOK").PerformClick();
				});

				// In each panel row, child 0 names the converter and child 1 the datum.
				var labels = Ui.Find<FlowLayoutPanel>(form, "pnlModules").Controls.Cast<Control>()
					.Select(x => x.Controls[0].Text + " / " + x.Controls[1].Text);
				Assert.Equal(new[] { "Grad, Minuten, Sekunden / Potsdam (DHDN)", "UTM-Referenzgitter (UTMREF) / ED50" }, labels);
				// Saved as Converter:Datum pairs, comma-separated, in display order.
				Assert.Equal("GeoCoordinatesDegMinSec:PotsdamDatum,UTMREF:ED50", ConfigurationManager.AppSettings["VisibleConverters"]);
			}
		}

		[Fact]
		public void ExternalModulesAddConvertersAndAnUnknownNameBecomesAnErrorLine()
		{
			// The test configuration names an assembly that does not exist. Loading it failed at
			// start-up with a dialog, yet TestGrid from this assembly was still registered.
			Assert.Contains(Ui.StartDialogs, x => x.Contains("Die Assembly No.Such.Module konnte nicht geladen werden."));
			Assert.IsType<TestGrid>(Config.I.AvailableConverters["Testgitter"]);

			// An unknown converter and an unknown datum each get an error line instead of stopping
			// the form.
			Ui.ShowConverters("TestGrid,NoSuchGrid,UTM:NoSuchDatum");
			using (var form = Ui.Open())
			{
				Ui.Find<TextBox>(form, "tbInput").Text = "TG 52516 13377";

				Assert.Equal("TG 52516 13377", Line(form, "TestGrid").Text);
				Assert.Equal("NoSuchGrid (Fehler)", Ui.Find<Label>(form, "lbl_NoSuchGrid").Text);
				Assert.Equal("Das Modul konnte nicht geladen werden. Das Koordinatensystem NoSuchGrid wurde nicht gefunden.", Line(form, "NoSuchGrid").Text);
				Assert.Equal("Das Modul konnte nicht geladen werden. Das Datum NoSuchDatum wurde nicht gefunden.", Ui.Find<Label>(form, "lblDesc_UTM:NoSuchDatum").Text);

				// Saved again, the missing modules keep their names.
				Ui.OpenSettings(form, dialog => Ui.Find<Button>(dialog, "btnOK").PerformClick());
				// Saving adds the default datum WGS84 to TestGrid, while the unknown entries are
				// written back as given.
				Assert.Equal("TestGrid:WGS84,NoSuchGrid,UTM:NoSuchDatum", ConfigurationManager.AppSettings["VisibleConverters"]);
			}
		}

		[Fact]
		public void TheMapLinkOpensTheChosenBrowserWithTheConfiguredUrl()
		{
			var log = Path.GetTempFileName();
			// The stub browser appends each URL it is started with to this file.
			Environment.SetEnvironmentVariable("STUB_BROWSER_LOG", log);
			Ui.ShowConverters("GeoCoordinates:WGS84,GeoCoordinatesDegMin:ED50");
			using (var form = Ui.Open())
			{
				// Settings picks the stub browser and sets the URL template of the decimal-degree
				// notation; Click raises the click of the map icon on the ED50 line.
				void Settings(string url) => Ui.OpenSettings(form, dialog =>
				{
					var browsers = Ui.Find<ComboBox>(dialog, "cbBrowser");
					browsers.SelectedIndex = browsers.FindStringExact("Stub-Browser");
					Ui.Find<TextBox>(dialog, "tb_alleNor.GeoConv.GeoCoordinates:HyperlinkUrl").Text = url;
					Ui.Find<Button>(dialog, "btnOK").PerformClick();
				});
				void Click() => Ui.Raise(Ui.Find<PictureBox>(form, "pb_GeoCoordinatesDegMin:ED50"), "OnClick");

				Settings("https://maps.test/?q=%s");
				// Choosing the stub saves its script path as BrowserPath.
				Assert.Equal(Path.Combine(Ui.Root, "stubs", "browser.sh"), Config.I[Config.Keys.BrowserPath]);
				// The ED50 line shows the position in ED50; its link carries it in WGS84.
				Ui.Find<TextBox>(form, "tbInput").Text = "52.516275 13.377704";
				Assert.Equal("52°31.0179'N 013°22.7287'E", Line(form, "GeoCoordinatesDegMin:ED50").Text);
				Click();
				// %s is replaced by the WGS84 position in decimal degrees, even though the clicked
				// line shows ED50.
				Assert.Equal(new[] { "https://maps.test/?q=52.5162750,13.3777040" }, Ui.WaitForLines(log, 1));

				// A URL saved empty falls back to the default.
				Settings("");
				Click();
				// The log now holds two URLs, and the latest is the default URL with the same
				// position.
				Assert.Equal("https://www.google.de/maps/?q=52.5162750,13.3777040", Ui.WaitForLines(log, 2).Last());
			}
		}

		[Fact]
		public void AnOwnBrowserPathSurvivesTheSettingsDialog()
		{
			// A path that matches none of the listed browsers shows as the "other browser" entry,
			// and pressing OK must keep the path unchanged.
			Config.I[Config.Keys.BrowserPath] = "/opt/eigener/browser";
			using (var form = Ui.Open())
			{
				Ui.OpenSettings(form, dialog =>
				{
					Assert.Equal("Anderer Browser (Pfad angeben)", Ui.Find<ComboBox>(dialog, "cbBrowser").Text);
					Ui.Find<Button>(dialog, "btnOK").PerformClick();
				});
			}
			Assert.Equal("/opt/eigener/browser", Config.I[Config.Keys.BrowserPath]);
		}
	}
}
