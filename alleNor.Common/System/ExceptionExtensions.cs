using System.Collections.Generic;

namespace System
{
	public static class ExceptionExtensions
	{
		/// <summary>
		/// Joins the messages of the exception and all its inner exceptions, outermost first.
		/// </summary>
		public static string GetMessage(this Exception e, string separator)
		{
			var messages = new List<string>();
			for (; e != null; e = e.InnerException)
			{
				messages.Add(e.Message);
			}
			return string.Join(separator, messages);
		}
	}
}
