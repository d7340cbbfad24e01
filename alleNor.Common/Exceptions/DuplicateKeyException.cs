using System;

namespace alleNor.Common.Exceptions
{
	/// <summary>
	/// Thrown when a key occurs a second time; the message names the key.
	/// </summary>
	public class DuplicateKeyException : ArgumentException
	{
		public DuplicateKeyException(string message, string key)
			: base(message + " " + key)
		{
		}
	}
}
