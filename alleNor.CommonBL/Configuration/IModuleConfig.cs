using System;
using System.Collections.Generic;

namespace alleNor.CommonBL.Configuration
{
	/// <summary>
	/// A configuration whose typed properties are filled from and saved to key-value pairs.
	/// </summary>
	public interface IModuleConfig
	{
		/// <summary>
		/// Raised when loading changes a stored value, e.g. when plain text is replaced by its encrypted form.
		/// </summary>
		event EventHandler<KeyValuePair<string, string>> ValueChanged;

		void Init(IDictionary<string, string> parameters);

		void Save();
	}
}
