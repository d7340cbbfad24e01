using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using alleNor.Common;
using alleNor.Common.Exceptions;
using Microsoft.Win32;

namespace alleNor.CommonBL
{
	/// <summary>
	/// Helper functions for the BN-level.
	/// </summary>
	public static class Util
	{
		public static Dictionary<string, string> ParseParams(string[] args, bool ignoreUnexpected = false)
		{
			var parameters = new Dictionary<string, string>();

			for (int i = 0; i < args.Length; i++)
			{
				var arg = args[i];
				string key = null;
				string value = null;

				// an argument must start with a dash
				if (arg.StartsWith("-"))
				{
					// extract key from argument
					key = arg.Substring(1);

					// test for empty parameter name
					if (key != "" && key != "-")
					{
						// parameter value is next argument (if available and not starting with a dash)
						if (args.Length > i + 1)
						{
							var nextArg = args[i + 1];
							if (!nextArg.StartsWith("-"))
							{
								value = args[++i];
							}
						}

						// a double dash indicates a single, multi-character parameter; a single dash can also be a multi-dash
						var keys = key[0] == '-' ? new string[] { key.Remove(0, 1) } : key.ToCharArray().Select((x) => new string(x, 1)).ToArray();

						// enter keys+value into resulting dictionary
						for (var k = 0; k < keys.Length; k++)
						{
							// ensure uniqueness of keys
							if (parameters.ContainsKey(keys[k]))
							{
								throw new DuplicateKeyException(CoreResources.DuplicateParameter + ":", keys[k]);
							}

							// value is only enterned into the rightmost parameter
							parameters.Add(keys[k], (k < keys.Length - 1) ? null : value);
						}
					}
				}
				else if (ignoreUnexpected)
				{
					// do nothing
				}
				else
				{
					throw new ArgumentException(BLResources.UnexpectedValue + ":", arg);
				}
			}

			return parameters;
		}

		public static void GetProgramUpdateInformation(out string name, out string path, out Version version)
		{
			var assembly = Assembly.GetEntryAssembly();
			var assemblyName = assembly.GetName();

			name = assemblyName.Name;
			path = Path.GetDirectoryName(assembly.Location);
			version = assemblyName.Version;
		}

		/// <summary>
		/// Exececutes the updater with a custom parameter string.
		/// </summary>
		/// <param name="arguments">
		/// The requested updater parameters, see updater documentation for details.
		/// </param>
		/// <exception cref="NotSupportedException">
		/// If the updater is not correctly installed.
		/// </exception>
		public static void RunUpdater(string arguments)
		{
			// Read updater location from registry
			using var updaterPathKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\alleNor\Updater");
			if (updaterPathKey == null)
			{
				throw new NotSupportedException(BLResources.UpdaterNotInstalled);
			}

			var info = new ProcessStartInfo(updaterPathKey.GetValue(null) as string)
			{
				Arguments = arguments ?? ""
			};

			var isAdmin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			if (!isAdmin)
			{
				info.Verb = "runas";
			}

			// Execute updater
			try
			{
				Process.Start(info);
			}
			catch (Win32Exception ex)
			{
				throw new NotSupportedException(BLResources.UpdaterNotInstalled, ex);
			}
		}

		/// <summary>
		/// Executes the updater with standard parameters from the currently running program.
		/// </summary>
		/// <exception cref="NotSupportedException">
		/// If the updater is not correctly installed.
		/// </exception>
		public static void RunUpdater()
		{
			string path, name;
			Version version;
			GetProgramUpdateInformation(out name, out path, out version);
			RunUpdater(string.Format("-p \"{0}\" -d \"{1}\" -v {2}", name, path, version));
		}

		/// <summary>
		/// Erlaubt oder verbietet ausgeführtem Programm, automatisch zu updaten.
		/// </summary>
		public static void MarkProgramAsUpdatable(bool mayUpdate)
		{
			var assembly = Assembly.GetEntryAssembly();
			var name = assembly.GetName();

			RunUpdater(string.Format(@"--update {0} -p ""{1}"" -v {2} -d ""{3}""", mayUpdate ? 1 : 0, name.Name, name.Version.ToString(), Path.GetDirectoryName(assembly.Location)));
		}

		/// <summary>
		/// Prüft, ob ausgeführtes Programm als für automatische Updates überprüfbar markiert ist.
		/// </summary>
		public static bool IsProgramMarkedAsUpdatable()
		{
			var name = Assembly.GetEntryAssembly().GetName();
			using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\alleNor\Update\" + name.Name);
			return key != null;
		}

		/// <summary>
		/// Schreibt die übergebenen Daten konservativ in die Registry.
		/// </summary>
		public static void WriteSettingsToRegistry(IEnumerable<KeyValuePair<string, object>> values, bool currentUser)
		{
			var name = Assembly.GetEntryAssembly().GetName();
			var company = @"SOFTWARE\alleNor\" + name.Name;
			using var reg = (currentUser ? Registry.CurrentUser : Registry.LocalMachine).CreateSubKey(company);

			foreach (var pair in values)
			{
				var value = pair.Value;
				var key = pair.Key == "" ? null : pair.Key;

				// Remove entry?
				if (value == null)
				{
					reg.DeleteValue(key, false);
					continue;
				}

				// Enum into number
				if (value is System.Enum)
				{
					value = (int)value;
				}

				// Schreiben
				reg.SetValue(key, value);
			}
		}

		/// <summary>
		/// Liest die Konfiguration des aktuell ausgeführten Programms aus der Registry.
		/// </summary>
		public static Dictionary<string, object> ReadSettingsFromRegistry(string programNameOrNull, bool currentUser)
		{
			// Use current program name?
			if (programNameOrNull == null)
			{
				var assembly = Assembly.GetEntryAssembly();

				// No entry point assembly?
				if (assembly == null)
				{
					return new Dictionary<string, object>();
				}

				programNameOrNull = assembly.GetName().Name;
			}

			// Registry key available?
			using var registry = (currentUser ? Registry.CurrentUser : Registry.LocalMachine).OpenSubKey(@"SOFTWARE\alleNor\" + programNameOrNull);
			if (registry == null)
			{
				return new Dictionary<string, object>();
			}

			// Return as dictionary with values associated to value names as keys
			return registry.GetValueNames().ToDictionary(x => x, x => registry.GetValue(x));
		}
	}
}
