using System;

namespace alleNor.CommonBL.Configuration
{
	/// <summary>
	/// Marks a property as ignored for configuration management purposes.
	/// </summary>
	public class ConfigIgnore : Attribute
	{
	}
}
