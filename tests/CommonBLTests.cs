/*
 * xUnit tests of the CommonBL helpers: argument parsing, typed module configs with encrypted
 * secrets, the Crypt round trip, and the example program. The example runs as a separate mono
 * process from a fresh copy of its build output. Each example test copies the binaries into its
 * own temporary directory, so the App.config it saves and reads belongs only to that copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using alleNor.Common.Exceptions;
using alleNor.CommonBL;
using alleNor.CommonBL.Configuration;
using alleNor.CommonBL.Constants;
using Xunit;

namespace alleNor.Tests
{
	public class CommonBLTests
	{
		/// <summary>
		/// ModuleConfig double that keeps the saved dictionary in Saved instead of writing it
		/// anywhere, so a test can feed it back into Init.
		/// </summary>
		private class TypedConfig : ModuleConfig
		{
			public Language Language { get; set; }
			public bool Flag { get; set; }
			public Color Color { get; set; }
			public Point Position { get; set; }
			public int? Limit { get; set; }
			[DefaultValue(7)]
			public int Count { get; set; }
			public SecureString Secret { get; set; }
			[ConfigIgnore]
			public Uri Ignored { get; set; }

			public IDictionary<string, string> Saved;

			protected override void Save(IDictionary<string, string> parameters) => Saved = parameters;
		}

		private class SecretConfig : AppSettingsConfig
		{
			public SecureString Secret { get; set; }
		}

		/// <summary>
		/// Adds a Uri property without ConfigIgnore, a type the config loader rejects with an
		/// ArgumentException.
		/// </summary>
		private class UnknownTypeConfig : TypedConfig
		{
			public Uri Address { get; set; }
		}

		/// <summary>
		/// Runs a copy of the example program, so its saved App.config is its own.
		/// </summary>
		private static string Example(string dir, string updaterLog, params string[] args)
		{
			// Standard output is redirected so the test can read what the program prints.
			var info = new ProcessStartInfo("mono", "CommonBLExample.exe " + string.Join(" ", args))
			{
				WorkingDirectory = dir,
				UseShellExecute = false,
				RedirectStandardOutput = true
			};
			// Sets the variable only in the child process's environment block, telling the updater
			// stub which file to log to.
			info.EnvironmentVariables["STUB_UPDATER_LOG"] = updaterLog;
			using (var process = Process.Start(info))
			{
				// Output is read to the end before WaitForExit, so a full pipe cannot block the
				// child process.
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		private static string CopyOfExample()
		{
			var source = Path.Combine(Ui.Root, "alleNor.CommonBL.Example", "bin", "Debug", "net48");
			// A new GUID-named directory on each call keeps tests from sharing one config file.
			var dir = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (var file in Directory.GetFiles(source))
				File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
			return dir;
		}

		/// <summary>
		/// Reads the first run of digits after the key, e.g. "Count=3" gives 3.
		/// </summary>
		private static int Number(string output, string key) =>
			int.Parse(System.Text.RegularExpressions.Regex.Match(output, key + @"(\d+)").Groups[1].Value);

		[Fact]
		public void ParseParamsReadsFlagsAndValues()
		{
			// "-ab" is two flags, and the value x goes to the last of them, b. "--name" takes a
			// long name. The trailing "-c" has no value and maps to null.
			var parameters = Util.ParseParams(new[] { "-ab", "x", "--name", "test", "-c" });
			Assert.Equal(new Dictionary<string, string> { { "a", null }, { "b", "x" }, { "name", "test" }, { "c", null } }, parameters);

			// b set by "-ab" and again by "--b" counts as a duplicate across the short and long
			// forms.
			var duplicate = Assert.Throws<DuplicateKeyException>(() => Util.ParseParams(new[] { "-ab", "--b" }));
			Assert.Equal("Doppelter Parameter: b", duplicate.Message);
			// A second bare value after a flag's value is rejected.
			Assert.StartsWith("Unerwarteter Wert:", Assert.Throws<ArgumentException>(() => Util.ParseParams(new[] { "-a", "x", "y" })).Message);
			// With the second argument true, the leading stray value y is skipped instead.
			Assert.Equal(new[] { "a" }, Util.ParseParams(new[] { "y", "-a" }, true).Keys);
		}

		[Fact]
		public void TheExamplePrintsItsArgumentsOrTheirError()
		{
			var dir = CopyOfExample();
			// Lines end in \n because the child runs under mono on a Unix host.
			Assert.Contains("Parameter a = (ohne Wert)\nParameter b = x\nParameter name = test\n", Example(dir, "/dev/null", "-ab", "x", "--name", "test"));
			Assert.StartsWith("Fehler: Doppelter Parameter: a\n", Example(dir, "/dev/null", "-a", "-a"));
		}

		[Fact]
		public void TheExampleKeepsItsConfigAndRegistryValuesAcrossRuns()
		{
			var dir = CopyOfExample();
			// Three runs: one before, one with -save, and one after, which must show the saved
			// Count unchanged.
			var before = Example(dir, "/dev/null");
			var saved = Example(dir, "/dev/null", "-save");
			var second = Example(dir, "/dev/null");

			Assert.Equal(Number(before, "Count=") + 1, Number(saved, "Count="));
			Assert.Equal(Number(saved, "Count="), Number(second, "Count="));
			Assert.Contains("Title=Beispiel, Count=", second);
			Assert.Contains("Enabled=True, Language=Deutsch (de-DE), Color=ff336699, Position=10,20\n", second);
			// Runs grows by one on every run, as read back from the stored settings.
			Assert.Equal(Number(saved, "Runs = ") + 1, Number(second, "Runs = "));
			Assert.Contains("Registry: Greeting = Hallo\n", second);
			Assert.Contains("Registry: Language = DE_DE\n", second);
			// LastRun is rewritten on every run, so the stored value is no longer the default.
			Assert.DoesNotContain("Registry: LastRun = " + DateTime.MinValue, second);
		}

		[Fact]
		public void TheExampleMarksItselfUpdatableThroughTheUpdater()
		{
			var dir = CopyOfExample();
			var log = Path.GetTempFileName();
			// Marks, unmarks and marks again, so every state is checked right after a change.
			foreach (var mark in new[] { "1", "0", "1" })
			{
				Example(dir, log, "-update", mark);
				var line = Ui.WaitForLines(log, 1).LastOrDefault();
				// The updater stub logs its arguments: the mark, the program name, the version and
				// the program's directory.
				Assert.Equal($"--update {mark} -p CommonBLExample -v 1.0.0.0 -d {dir}", line);
				File.Delete(log);
				// The updater runs on its own; the key is there once its script has ended.
				var expected = "Für Updates markiert: " + (mark == "1" ? "ja" : "nein");
				var state = "";
				// Reruns the example up to 20 times, 200 ms apart (about 4 s in all), until it
				// reports the expected mark.
				for (var i = 0; i < 20 && !(state = Example(dir, log)).Contains(expected); i++)
					System.Threading.Thread.Sleep(200);
				Assert.Contains(expected, state);
			}
		}

		[Fact]
		public void ConfigValuesAreReadInTheirTypesAndSavedInAFormReadBack()
		{
			var config = new TypedConfig();
			var changed = new List<KeyValuePair<string, string>>();
			config.ValueChanged += (s, e) => changed.Add(e);
			// Values come in loose spellings: a lowercase enum name, "ja" for true, a hex colour
			// and "3, 4" for a point.
			config.Init(new Dictionary<string, string>
			{
				{ "Language", "de_de" }, { "Flag", "ja" }, { "Color", "#336699" }, { "Position", "3, 4" }, { "Limit", "5" }, { "Secret", "geheim" }, { "Ignored", "x" }
			});

			Assert.Equal(Language.DE_DE, config.Language);
			Assert.True(config.Flag);
			Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99), config.Color);
			Assert.Equal(new Point(3, 4), config.Position);
			Assert.Equal(5, config.Limit);
			// Count is absent from the input, so its DefaultValue of 7 applies.
			Assert.Equal(7, config.Count);
			Assert.Null(config.Ignored);
			// Only the plain-text secret raises ValueChanged, and the event carries its encrypted
			// form, prefixed with %Encrypted%.
			Assert.Equal("Secret", changed.Single().Key);
			Assert.StartsWith("%Encrypted%", changed.Single().Value);

			// Loading the saved dictionary must give the same values back, and the ignored
			// property is not saved at all.
			config.Save();
			var reloaded = new TypedConfig();
			reloaded.Init(config.Saved);
			Assert.Equal(config.Color.ToArgb(), reloaded.Color.ToArgb());
			Assert.Equal(config.Position, reloaded.Position);
			Assert.Equal("geheim", Crypt.ToInsecureString(reloaded.Secret));
			Assert.False(config.Saved.ContainsKey("Ignored"));

			var bools = new TypedConfig();
			// "off" reads as false, and a known colour name is accepted as well as hex.
			bools.Init(new Dictionary<string, string> { { "Flag", "off" }, { "Color", "Red" } });
			Assert.False(bools.Flag);
			Assert.Equal(Color.Red, bools.Color);

			var unknown = Assert.Throws<ArgumentException>(() => new UnknownTypeConfig().Init(new Dictionary<string, string> { { "Address", "http://x" } }));
			Assert.Equal("Der Wert für Address konnte nicht geladen werden: [Address] Der Zieltyp System.Uri wird nicht unterstützt..", unknown.Message);
		}

		[Fact]
		public void AppSettingsKeepASecretGivenInPlainTextEncrypted()
		{
			// Reading Ui.StartDialogs matters only for its side effect; the value is discarded.
			_ = Ui.StartDialogs;
			// The secret goes into appSettings as plain text. Reading the config must return it
			// and leave it stored encrypted.
			GeoConverter.Config.I["Secret"] = "geheim";
			var config = new SecretConfig();

			Assert.Equal("geheim", Crypt.ToInsecureString(config.Secret));
			var stored = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["Secret"].Value;
			Assert.StartsWith("%Encrypted%", stored);
		}

		[Fact]
		public void CryptRoundTrip()
		{
			var encrypted = Crypt.EncryptString(Crypt.ToSecureString("Passwort ä"));
			Assert.Equal("Passwort ä", Crypt.ToInsecureString(Crypt.DecryptString(encrypted)));
			// Text that is not Base64 decrypts to an empty SecureString instead of throwing.
			Assert.Equal(0, Crypt.DecryptString("kein Base64").Length);
		}
	}
}
