using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace alleNor.CommonBL.Entities
{
	/// <summary>
	/// Contains default and user setting values singled by their keys for one domain.
	/// </summary>
	public class ProgSettings : Dictionary<string, SettingValue>
	{
		/// <summary>
		/// Standardwerte, die im Falle nicht vorhandener Werte verwendet werden sollen.
		/// </summary>
		public IDictionary<string, SettingValue> DefaultSettings { get; set; }

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		public ProgSettings()
		{
			DefaultSettings = new Dictionary<string, SettingValue>();
		}

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="defaultSettings">Standardwerte, die im Falle nicht vorhandener Werte verwendet werden sollen.</param>
		public ProgSettings(IDictionary<string, SettingValue> defaultSettings)
			: base(defaultSettings)
		{
			DefaultSettings = defaultSettings;
		}

		/// <summary>
		/// Liefert den Wert zu einem Schlüssel, wenn der Wert vorhanden ist oder default(TValue) sonst.
		/// </summary>
		/// <param name="key">Key of the value to return.</param>
		/// <returns>Value read, default value or null.</returns>
		public T GetValueOrDefault<T>(string key)
		{
			SettingValue value;

			// use setting value
			if (TryGetValue(key, out value))
			{
				return (T)value.Value;
			}

			// use default setting value
			else if (DefaultSettings.TryGetValue(key, out value))
			{
				return (T)value.Value;
			}

			// or default value of type, if null is specified as default setting value
			return default(T);
		}

		/// <summary>
		/// Sets value for key, using simple type casting of value.
		/// </summary>
		/// <param name="key">Key of the value to be wrote.</param>
		/// <param name="value">Value to be wrote.</param>
		public void SetValue<T>(string key, T value)
		{
			SettingValue item;

			// use existing setting value
			if (TryGetValue(key, out item))
			{
				item.Value = value;
			}

			// use strongly typed user setting value otherwise
			else
			{
				this[key] = new SettingValue<T>(value);
			}
		}

		/// <summary>
		/// Saves all values to their transitional store.
		/// </summary>
		public void SaveSettings()
		{
			Util.WriteSettingsToRegistry(this.Select(x => new KeyValuePair<string, object>(x.Key, ToRegistryObject(x.Value))), true);
		}

		/// <summary>
		/// Reads all saved values from their transitional store.
		/// </summary>
		public void ReadSettings()
		{
			var registry = Util.ReadSettingsFromRegistry(null, true);

			foreach (var pair in registry)
				if (TryGetValue(pair.Key, out var existing))
				{
					FillFromRegistryObject(existing, pair.Value);
				}
				else
					this[pair.Key] = new SettingValue(pair.Value);
		}

		private object ToRegistryObject(SettingValue value)
		{
			var _value = value.Value;
			if (_value == null || _value is string)
			{
				return _value;
			}
			else if (value.Type.IsEnum || _value is int || _value is short || _value is sbyte || _value is uint || _value is ushort || _value is byte)
			{
				return Convert.ChangeType(_value, typeof(int));
			}
			else
			{
				// Binär-Codierung
				using (var buffer = new MemoryStream())
				{
					new BinaryFormatter().Serialize(buffer, _value);
					return buffer.ToArray();
				}
			}
		}

		private void FillFromRegistryObject(SettingValue target, object source)
		{
			// NULL
			if (source == null || source is string)
			{
				target.Value = source;
			}

			// Binary
			else if (source is byte[])
			{
				// Binär-Codierung
				using (var buffer = new MemoryStream(source as byte[]))
				{
					target.Value = new BinaryFormatter().Deserialize(buffer);
				}
			}

			// Int32
			else if (source is int)
			{
				// Enum?
				if (target.Type.IsEnum)
				{
					target.Value = Enum.ToObject(target.Type, source);
				}
				else
				{
					target.Value = Convert.ChangeType(source, target.Type);
				}
			}

			// Unbekannt
			else
			{
				throw new InvalidDataException("Unexpected type: " + source.GetType().FullName);
			}
		}
	}
}
