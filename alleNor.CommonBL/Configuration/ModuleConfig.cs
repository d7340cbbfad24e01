/*
 * Maps string key/value pairs onto the public read-write properties of a derived configuration
 * class and back. Init matches each such property, except those marked ConfigIgnore, to a key of
 * the same name, converts the string with ConvertTo, and falls back to the property's DefaultValue
 * attribute when the key is absent or converts to null. Save() turns the same properties back into
 * strings through ToString and hands them to the derived class's Save overload. Plain-text
 * SecureString values are encrypted when loaded, and ValueChanged reports the encrypted form so a
 * subscriber can persist it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;

namespace alleNor.CommonBL.Configuration
{
	/// <summary>
	/// Basic implementation of configuration files.
	/// </summary>
	public abstract class ModuleConfig : IModuleConfig
	{
		/// <summary>
		/// Prefix marking a stored SecureString as already encrypted; the rest of the value is the
		/// Base64 text produced by Crypt.EncryptString.
		/// </summary>
		protected const string ENCRYPTED_PATTERN = "%Encrypted%";

		/// <summary>
		/// When false, an unsupported property type converts to null, so Init uses the property's
		/// DefaultValue instead of throwing.
		/// </summary>
		protected bool ThrowOnUnknownType = true;
		public event EventHandler<KeyValuePair<string, string>> ValueChanged;

		protected abstract void Save(IDictionary<string, string> parameters);

		public void Init(IDictionary<string, string> parameters)
		{
			// Property selection here must stay identical to the one in Save(), so that every
			// loaded property is also written back.
			var properties = GetType()
				.GetProperties(BindingFlags.Instance | BindingFlags.Public)
				.Where(x => x.GetMethod != null && x.SetMethod != null && x.GetCustomAttribute<ConfigIgnore>() == null);

			foreach (PropertyInfo property in properties)
			{
				string value;
				parameters.TryGetValue(property.Name, out value);

				// use param value
				if (value != null)
				{
					object converted;
					try
					{
						converted = ConvertTo(property.PropertyType, property.Name, value);
					}
					catch (Exception ex)
					{
						// Any conversion error, such as a failed numeric parse, reaches the caller
						// as an ArgumentException naming the property.
						throw new ArgumentException("Der Wert für " + property.Name + " konnte nicht geladen werden: " + ex.Message + ".", ex);
					}

					// A null result, such as an Image whose file does not exist, falls through to
					// the DefaultValue attribute.
					if (converted != null)
					{
						property.SetValue(this, converted);
						continue;
					}
				}

				// fall back to DefaultValue attribute
				var defaultValue = property.GetCustomAttribute<DefaultValueAttribute>();
				if (defaultValue != null)
				{
					property.SetValue(this, defaultValue.Value);
				}
			}

			// Runs after all properties are set and receives the raw dictionary, including keys
			// that matched no property.
			AfterInit(parameters);
		}

		public void Save()
		{
			var properties = GetType()
				.GetProperties(BindingFlags.Instance | BindingFlags.Public)
				.Where(x => x.GetMethod != null && x.SetMethod != null && x.GetCustomAttribute<ConfigIgnore>() == null);

			// get values from properties
			var parameters = properties.ToDictionary(x => x.Name, x => ToString(x.GetValue(this)));

			Save(parameters);
		}

		private object ConvertTo(Type type, string key, string value)
		{
			// Base
			if (value == null)
			{
				return null;
			}

			// Enumerations
			if (type.IsEnum)
			{
				// Matching ignores case, so "red" and "Red" both parse.
				return Enum.Parse(type, value, true);
			}

			// Standard types
			var typeCode = Type.GetTypeCode(type);
			switch (typeCode)
			{
				case TypeCode.Empty:
					return null;
				case TypeCode.DBNull:
					return DBNull.Value;

				case TypeCode.Boolean:
					value = value.ToLower();
					// Any other text gives false; for example "JA" lowers to "ja" and gives true,
					// while "no" or "2" give false.
					return value == "true" || value == "on" || value == "1" || value == "yes" || value == "ja";

				case TypeCode.Char:
					// An empty string has no first character and throws, which Init reports as an
					// ArgumentException.
					return value[0];
				case TypeCode.SByte:
					return SByte.Parse(value);
				case TypeCode.Byte:
					return Byte.Parse(value);
				case TypeCode.Int16:
					return Int16.Parse(value);
				case TypeCode.UInt16:
					return UInt16.Parse(value);
				case TypeCode.Int32:
					return Int32.Parse(value);
				case TypeCode.UInt32:
					return UInt32.Parse(value);
				case TypeCode.Int64:
					return Int64.Parse(value);
				case TypeCode.UInt64:
					return UInt64.Parse(value);
				case TypeCode.Single:
					return Single.Parse(value);
				case TypeCode.Double:
					return Double.Parse(value);
				case TypeCode.Decimal:
					return Decimal.Parse(value);
				case TypeCode.DateTime:
					return DateTime.Parse(value);

				case TypeCode.String:
					return value;
			}

			// Nullable
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				// Nullable types report TypeCode.Object, so they miss the switch above and are
				// converted through their underlying type here.
				return ConvertTo(Nullable.GetUnderlyingType(type), key, value);
			}

			// Common: Color
			if (typeof(System.Drawing.Color).IsAssignableFrom(type))
			{
				if (value.StartsWith("#"))
					return System.Drawing.ColorTranslator.FromHtml(value);
				return System.Drawing.Color.FromName(value);
			}

			// Common: Image
			else if (typeof(Image).IsAssignableFrom(type))
			{
				if (!File.Exists(value))
				{
					return null;
				}
				return System.Drawing.Image.FromFile(value);
			}

			// Common: Point
			else if (typeof(Point).IsAssignableFrom(type))
			{
				// Parts are trimmed, so " 3 , 4 " gives Point(3, 4).
				var parts = value.Split(',').Select(x => x.Trim()).ToArray();
				if (parts.Length != 2)
				{
					throw new ArgumentException($"[{key}] Erwartete Syntax für Point: \"x,y\".");
				}
				return new Point(Int32.Parse(parts[0]), Int32.Parse(parts[1]));
			}

			// Common and special case: SecureString
			else if (typeof(SecureString).IsAssignableFrom(type))
			{
				// Decrypt occluded String
				if (value.StartsWith(ENCRYPTED_PATTERN))
				{
					return Crypt.DecryptString(value.Substring(ENCRYPTED_PATTERN.Length));
				}

				// Encrypt plain text and make config file secure
				var secure = Crypt.ToSecureString(value);
				// Example: plain "abc" returns a SecureString holding "abc", while ValueChanged
				// carries the key with "%Encrypted%" plus the Base64 ciphertext.
				value = ENCRYPTED_PATTERN + Crypt.EncryptString(secure);
				ValueChanged?.Invoke(this, new KeyValuePair<string, string>(key, value));
				return secure;
			}

			// Delegate
			var returnValue = ConvertTo(type, key, value, out var handled);
			if (handled)
			{
				return returnValue;
			}

			// Unknown type
			if (ThrowOnUnknownType)
			{
				throw new ArgumentException($"[{key}] Der Zieltyp " + type + " wird nicht unterstützt.");
			}
			return null;
		}

		/// <summary>
		/// Derived classes set handled to true to support extra types; otherwise the unknown-type
		/// rule applies.
		/// </summary>
		protected virtual object ConvertTo(Type type, string key, string value, out bool handled)
		{
			handled = false;
			return null;
		}

		protected virtual string ToString(object value)
		{
			if (value == null)
			{
				return null;
			}

			// Written in the forms that ConvertTo reads back
			if (value is Color color)
			{
				return ColorTranslator.ToHtml(color);
			}
			if (value is Point point)
			{
				// Point(3, 4) becomes "3,4", the form ConvertTo splits at the comma.
				return point.X + "," + point.Y;
			}
			if (value is SecureString secure)
			{
				return ENCRYPTED_PATTERN + Crypt.EncryptString(secure);
			}
			return value.ToString();
		}

		protected virtual void AfterInit(IDictionary<string, string> parameters)
		{
		}
	}
}
