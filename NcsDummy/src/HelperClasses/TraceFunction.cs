using System;

namespace NcsDummy.HelperClasses
{
	/// <summary>
	/// A function keyword read from a trace with its parameter keywords. Resolved marks a match
	/// with a definition during loading.
	/// </summary>
	public class TraceFunction : ICloneable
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
		private TraceParameters _traceparameters;
		public TraceParameters TraceParameters
		{
			get
			{
				return this._traceparameters;
			}
		}
		public TraceFunction(string functionkeyword)
		{
			this._resolved = false;
			this._keyword = functionkeyword;
			this._traceparameters = new TraceParameters();
		}
		public override string ToString()
		{
			return this.Keyword;
		}
		/// <summary>
		/// The clone and its parameters always start unresolved.
		/// </summary>
		public object Clone()
		{
			TraceFunction tracefunction = new TraceFunction((string)this.Keyword.Clone());
			foreach (TraceParameter traceparameter in this.TraceParameters)
			{
				tracefunction.TraceParameters.Add((TraceParameter)traceparameter.Clone());
			}
			return tracefunction;
		}
	}
}
