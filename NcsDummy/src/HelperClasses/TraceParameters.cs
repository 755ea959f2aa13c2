using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Provides a collection of <see cref="TraceParameter"/> objects.
    /// </summary>
    public class TraceParameters : Collection<TraceParameter>
    {
        /// <exception cref="System.InvalidOperationException">The collection does not contain a trace parameter with the specified keyword.</exception>
        public TraceParameter this[string parameterkeyword] { get { return this.First(traceparameter => traceparameter.Keyword == parameterkeyword); } }

        public bool Contains(string parameterkeyword)
        {
            return this.Any(traceparameter => traceparameter.Keyword == parameterkeyword);
        }

        /// <summary>
        /// Gets the unresolved parameters; the query reflects later changes whenever it is
        /// enumerated.
        /// </summary>
        public IEnumerable<TraceParameter> Unresolved { get { return this.Where(traceparameter => !traceparameter.Resolved); } }
    }
}
