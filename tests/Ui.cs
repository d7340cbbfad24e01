using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using alleNor.GeoConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace alleNor.Tests
{
	/// <summary>
	/// Drives the program's windows as a user would, closing or handling each modal dialog.
	/// </summary>
	internal static class Ui
	{
		public static readonly string Root = FindRoot();

		/// <summary>
		/// Texts of the dialogs shown when Config was first used (its modules load then).
		/// </summary>
		public static readonly List<string> StartDialogs = WithDialogs(() => _ = Config.I);

		/// <summary>
		/// Runs action; each modal dialog it opens is handed to handle, or else closed. Returns
		/// the texts of all controls of each dialog.
		/// </summary>
		public static List<string> WithDialogs(Action action, Action<Form> handle = null)
		{
			var texts = new List<string>();
			var seen = new HashSet<Form>();
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
					{
						texts.Add(string.Join("\n", All(dialog).Select(c => c.Text)));
						try
						{
							if (handle != null) handle(dialog);
							else dialog.Close();
						}
						catch
						{
							dialog.Close();
							throw;
						}
					}
				};
				timer.Start();
				action();
			}
			return texts;
		}

		/// <summary>
		/// Saves the list of visible converters ("" for all) and loads the modules anew, as a start
		/// of the program with that configuration would.
		/// </summary>
		public static void ShowConverters(string list)
		{
			_ = StartDialogs;
			Config.I["VisibleConverters"] = list;
			WithDialogs(() => typeof(Config).GetMethod("LoadModules", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Config.I, null));
		}

		public static MainForm Open()
		{
			_ = StartDialogs;
			var form = new MainForm();
			form.Show();
			return form;
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Raises a protected On... event method, as the control does on user input.
		/// </summary>
		public static void Raise(Control control, string method)
		{
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(EventArgs) }, null)
				.Invoke(control, new object[] { EventArgs.Empty });
		}

		public static void OpenSettings(MainForm form, Action<Form> handle)
		{
			var menu = Find<MenuStrip>(form, "menuStrip");
			var item = ((ToolStripMenuItem)menu.Items["mnuFile"]).DropDownItems["mnuFileSettings"];
			WithDialogs(item.PerformClick, handle);
		}

		/// <summary>
		/// Waits up to ten seconds for a file that another process writes to hold a line.
		/// </summary>
		public static string[] WaitForLines(string path, int count)
		{
			for (var i = 0; i < 100 && (!File.Exists(path) || File.ReadAllLines(path).Length < count); i++)
			{
				Thread.Sleep(100);
			}
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}

		private static string FindRoot()
		{
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "GeoConverter.sln")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			}
			return dir;
		}
	}
}
