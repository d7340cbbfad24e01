/*
 * Console demo that prints its parsed arguments, its App.config values, its registry settings
 * after counting this run, and its updater mark. Only the argument parsing is inside the try, so a
 * bad argument is reported and the remaining sections still run.
 */
using System;
using System.Collections.Generic;
using alleNor.CommonBL.Constants;
using alleNor.CommonBL.Entities;

namespace alleNor.CommonBL.Example
{
	/// <summary>
	/// Short example of a program using alleNor.CommonBL: its arguments, its App.config, its registry
	/// settings and the updater. "-save" raises Count in App.config, "-update 1|0" marks the program
	/// as updatable or not.
	/// </summary>
	internal static class Program
	{
		private static void Main(string[] args)
		{
			// ParseParams throws ArgumentException, DuplicateKeyException included, for a repeated
			// or unexpected argument.
			try
			{
				foreach (var pair in Util.ParseParams(args))
				{
					Console.WriteLine($"Parameter {pair.Key} = {pair.Value ?? "(ohne Wert)"}");
				}
			}
			catch (ArgumentException ex)
			{
				Console.WriteLine("Fehler: " + ex.Message);
			}

			var config = new ExampleConfig();
			if (Array.IndexOf(args, "-save") >= 0)
			{
				// Save writes the raised Count back, so each -save run shows one more than the run
				// before it.
				config.Count++;
				config.Save();
			}
			Console.WriteLine($"Konfiguration: Title={config.Title}, Count={config.Count}, Enabled={config.Enabled}, " +
				$"Language={config.Language.GetLanguageName()} ({config.Language.GetLanguageCode()}), Color={config.Color.Name}, Position={config.Position.X},{config.Position.Y}");

			var settings = new ProgSettings(Defaults());
			settings.ReadSettings();
			// Runs counts the program's runs: it is read, raised by one and stored together with
			// the time of this run.
			settings.SetValue("Runs", settings.GetValueOrDefault<int>("Runs") + 1);
			settings.SetValue("LastRun", DateTime.Now);
			settings.SaveSettings();

			// A fresh object is read after saving, so the printed values are the ones that were
			// actually stored.
			var saved = new ProgSettings(Defaults());
			saved.ReadSettings();
			foreach (var pair in saved)
			{
				Console.WriteLine($"Registry: {pair.Key} = {pair.Value.Value}");
			}

			var update = Array.IndexOf(args, "-update");
			// The mark is the argument after -update: "1" marks the program, any other value
			// unmarks it, and an -update at the very end with no value is ignored.
			if (update >= 0 && update + 1 < args.Length)
			{
				Util.MarkProgramAsUpdatable(args[update + 1] == "1");
			}
			Console.WriteLine("Für Updates markiert: " + (Util.IsProgramMarkedAsUpdatable() ? "ja" : "nein"));
		}

		private static Dictionary<string, SettingValue> Defaults()
		{
			return new Dictionary<string, SettingValue>
			{
				{ "Runs", new SettingValue<int>(0) },
				{ "Greeting", new SettingValue<string>("Hallo") },
				{ "Language", new SettingValue<Language>(Language.DE_DE) },
				{ "LastRun", new SettingValue<DateTime>(DateTime.MinValue) }
			};
		}
	}
}
