/*
 * Names one parameter read from a trace, with a Resolved flag that matching sets once a template
 * function is found to hold it; Clone copies only the name, so a copy starts unresolved.
 */
using System;

namespace NcsDummy.HelperClasses
{
	public class TraceParameter : ICloneable
	{
		private bool _resolved;
		public bool Resolved
		{
			get
			{
				return this._resolved;
			}
			set
			{
				this._resolved = value;
			}
		}
		private string _keyword;
		public string Keyword
		{
			get
			{
				return this._keyword;
			}
		}
		public TraceParameter(string parameterkeyword)
		{
			this._resolved = false;
			this._keyword = parameterkeyword;
		}
		public override string ToString()
		{
			return this.Keyword;
		}
		public object Clone()
		{
			return new TraceParameter((string)this.Keyword.Clone());
		}
	}
}
