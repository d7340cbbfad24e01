using System;

namespace alleNor.CommonBL.Entities
{
	/// <summary>
	/// Represents a weakly typed setting value.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{Type} = {Value}")]
	public class SettingValue
	{
		/// <summary>
		/// Gets the type of Value.
		/// </summary>
		public Type Type { get; set; }

		/// <summary>
		/// Gets or sets the contained value. It's guaranteed that this value will be castable into <see cref="Type"/>.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Creates an instance for the malleable type. Value will be null.
		/// </summary>
		public SettingValue(Type type)
		{
			Type = type;
		}

		/// <summary>
		/// Creates an instance using the type of <paramref name="value"/>, or typeof(object) if it is null. Value will be <paramref name="value"/>.
		/// </summary>
		public SettingValue(object value)
		{
			// A null value has no runtime type, so object is used.
			Type = value == null ? typeof(object) : value.GetType();
			Value = value;
		}

		/// <summary>
		/// Creates an instance for the specified type. Value will be <paramref name="value"/> and needs to be castable.
		/// </summary>
		public SettingValue(Type type, object value)
		{
			// Nothing checks that value is castable to type, so the documented guarantee depends
			// on the caller.
			Type = type;
			Value = value;
		}

		/// <see cref="Object.ToString"/>
		public override string ToString()
		{
			return string.Format("{0} = {1}", Type.FullName, Value);
		}

		/// <summary>
		/// T comes from the static type, so Create&lt;object&gt;("a") records object, unlike
		/// SettingValue(object), which records String.
		/// </summary>
		public static SettingValue<T> Create<T>(T value)
		{
			return new SettingValue<T>(value);
		}
	}

	/// <summary>
	/// Represents a strongly typed key-value-pair.
	/// </summary>
	public class SettingValue<T> : SettingValue
	{
		/// <summary>
		/// Creates an instance. The value is initially undefined.
		/// </summary>
		public SettingValue()
			: base(typeof(T))
		{
		}

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public SettingValue(T value)
			: base(typeof(T), value)
		{
		}

		/// <summary>
		/// Gets or sets the contained value. It's guaranteed that this value will be castable into <see cref="SettingValue.Type"/>.
		/// </summary>
		public new T Value
		{
			get
			{
				// For a value-type T with base.Value still null, unboxing throws
				// NullReferenceException. An incompatible object assigned through the base class
				// throws InvalidCastException.
				return (T)base.Value;
			}

			set
			{
				base.Value = value;
			}
		}
	}
}
