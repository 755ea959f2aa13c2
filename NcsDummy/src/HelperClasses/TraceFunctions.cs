using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Provides a collection of <see cref="TraceFunction"/> objects.
    /// </summary>
    public class TraceFunctions : Collection<TraceFunction>, ICloneable
    {
        /// <summary>
        /// Gets the <see cref="TraceFunction"/> by the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to retreive the <see cref="TraceFunction"/> for.</param>
        /// <returns>The <see cref="TraceFunction"/> identified by the specified keyword.</returns>
        /// <exception cref="System.InvalidOperationException">The collection does not contain a trace function with the specified keyword.</exception>
        public TraceFunction this[string functionkeyword] { get { return this.First(tracefunction => tracefunction.Keyword == functionkeyword); } }

        /// <summary>
        /// Determines whether the collection contains an element with the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to locate in the collection.</param>
        /// <returns>true if the collection contains an element with the specified keyword; otherwise, false.</returns>
        public bool Contains(string functionkeyword)
        {
            // Keyword comparison is exact and case-sensitive.
            return CountElements(functionkeyword) > 0;
        }

        /// <summary>
        /// Determines the number of occurences of elements with the specified keyword.
        /// </summary>
        /// <param name="functionkeyword">The keyword to locate in the collection.</param>
        /// <returns>The number of occurences of elements with the specified keyword.</returns>
        public int CountElements(string functionkeyword)
        {
            return this.Count(tracefunction => tracefunction.Keyword == functionkeyword);
        }

        /// <summary>
        /// Adds the specified keyword to the collection.
        /// </summary>
        /// <param name="functionkeyword">The keyword to add.</param>
        public void Add(string functionkeyword)
        {
            // Wraps the keyword in a new TraceFunction with no parameters.
            Add(new TraceFunction(functionkeyword));
        }

        /// <summary>
        /// Adds the specified parameter keyword to the last function in the collection.
        /// </summary>
        /// <param name="parameterkeyword">The keyword to add.</param>
        public void AddParameter(string parameterkeyword)
        {
            // Parameters go to the most recently added function; calling this on an empty
            // collection throws.
            this[Count - 1].TraceParameters.Add(new TraceParameter(parameterkeyword));
        }

        /// <summary>
        /// Holds a lazy query, not a snapshot, so it reflects later changes whenever it is
        /// enumerated.
        /// </summary>
        IEnumerable<TraceFunction> _unresolved = null;
        /// <summary>
        /// Gets the unresolved functions.
        /// </summary>
        public IEnumerable<TraceFunction> Unresolved
        {
            get
            {
                if (_unresolved == null)
                    _unresolved = this.Where(tracefunction => !tracefunction.Resolved);
                return _unresolved;
            }
        }

        /// <summary>
        /// Creates a new <see cref="TraceFunctions"/> object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new <see cref="TraceFunctions"/> object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Each function is cloned so changes to the copy do not reach this collection's items.
            TraceFunctions tracefunctions = new TraceFunctions();
            foreach (TraceFunction tracefunction in this)
            {
                tracefunctions.Add((TraceFunction) tracefunction.Clone());
            }
            return tracefunctions;
        }
    }
}
