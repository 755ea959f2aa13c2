/*
 * Holds a setting's default and an optional override; Value returns the override when one is set
 * and falls back to the default otherwise.
 */
using System;


namespace NcsDummy
{
	public struct ApplicationSetting
	{
		private object _defaultvalue;
		private object _value;

		#region Constructors

		public ApplicationSetting(object defaultvalue)
		{
			_defaultvalue = defaultvalue;
			_value = null;
		}

		#endregion Constructors

		#region Properties

		public object DefaultValue
		{
			get { return _defaultvalue; }
		}
		public object Value
		{
			// Assigning null clears the override, so IsSet turns false again and the default shows
			// through.
			get { return _value != null ? _value : _defaultvalue; }
			set { _value = value; }
		}
		public bool IsChanged { get { return !_defaultvalue.Equals(Value); } }

		public bool IsSet { get { return _value != null; } }

		#endregion Properties
	}
}
