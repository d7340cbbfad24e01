/*
 * Shows a resizable modal error box. Its text joins an optional message with the chain of
 * exception messages. The constructor is private, so the static Show methods create, show and
 * dispose it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace alleNor.Common.Forms
{
	/// <summary>
	/// Modal error box showing a message and the messages of an exception with its inner exceptions.
	/// </summary>
	public class ErrorDialog : Form
	{
		private ErrorDialog(string message, Exception exception)
		{
			Text = CoreResources.Error;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(460, 200);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			// A null message or a null exception leaves an empty entry in the join, and Trim
			// removes the blank lines this leaves at either end. For example, Show(ex) shows only
			// the exception messages.
			var tbMessage = new TextBox
			{
				Name = "tbMessage",
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Vertical,
				Location = new Point(12, 12),
				Size = new Size(436, 140),
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				Text = string.Join(Environment.NewLine + Environment.NewLine,
					new[] { message, exception?.GetMessage(Environment.NewLine) })
					.Trim()
			};
			var btnOK = new Button
			{
				Name = "btnOK",
				Text = "OK",
				DialogResult = DialogResult.OK,
				Location = new Point(373, 165),
				Anchor = AnchorStyles.Bottom | AnchorStyles.Right
			};
			Controls.Add(tbMessage);
			Controls.Add(btnOK);
			AcceptButton = btnOK;
			CancelButton = btnOK;
			ActiveControl = btnOK;
		}

		public static void Show(Exception exception)
		{
			Show(null, exception);
		}

		public static void Show(string message, Exception exception)
		{
			// The using block disposes the form after ShowDialog returns, because a form shown
			// modally is not disposed when it closes.
			using (var dialog = new ErrorDialog(message, exception))
			{
				dialog.ShowDialog();
			}
		}
	}
}
