using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace alleNor.Common.Forms
{
	/// <summary>
	/// Modal about box: icon, title, version and copyright of the entry assembly, the licence and
	/// the program's licence text.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox(Image icon, string licence, string licenceText)
		{
			// GetEntryAssembly can be null when no managed entry point started the process; the
			// assembly that called this constructor is then used.
			var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
			var title = assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? assembly.GetName().Name;
			var copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

			Text = "Über " + title;
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(420, 260);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			Controls.Add(new PictureBox
			{
				Name = "pbIcon",
				Image = icon,
				SizeMode = PictureBoxSizeMode.Zoom,
				Location = new Point(12, 12),
				Size = new Size(64, 64)
			});
			Controls.Add(new Label
			{
				Name = "lblInfo",
				Text = title + Environment.NewLine + "Version " + assembly.GetName().Version + Environment.NewLine + copyright,
				Location = new Point(88, 12),
				Size = new Size(320, 64)
			});
			Controls.Add(new TextBox
			{
				Name = "tbLicence",
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Vertical,
				Text = licence + Environment.NewLine + Environment.NewLine + licenceText,
				Location = new Point(12, 88),
				Size = new Size(396, 125)
			});
			var btnOK = new Button
			{
				Name = "btnOK",
				Text = "OK",
				DialogResult = DialogResult.OK,
				Location = new Point(333, 225)
			};
			Controls.Add(btnOK);
			// The OK button is both the accept and the cancel button, so Enter and Escape both
			// close the dialog with DialogResult.OK.
			AcceptButton = btnOK;
			CancelButton = btnOK;
			ActiveControl = btnOK;
		}
	}
}
