/*
 * Compares the module function lists of two traces and keeps only the entries whose selection
 * state differs between them, so that the result can be written as a two-column report. Read
 * stores both file names and Nettodata flags, clones both lists and hands the clones to Compare.
 * Compare walks the heads of the two lists like a merge: matching entries are combined into one
 * function that keeps both selection flags, and entries present on one side only are copied with
 * one column set. Group6/7/8 entries are held back as pending headers and are written only ahead
 * of a later difference that falls inside their address range. The writer overrides then render
 * the stored list with selection columns 1 and 2, so Read must run before any output is written.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Reuses the list, settings and line writing of ValueListReaderWriter. The content here is
    /// built from two already parsed traces, not read from a stream.
    /// </summary>
    internal class TraceDifferencesReaderWriter : ValueListReaderWriter
    {
        #region " Fields "
        /// <summary>
        /// Set by Compare whenever it adds an entry to the output. WriteSettings prints it as "Yes"
        /// or "No".
        /// </summary>
        private bool Differences { get; set; }
        /// <summary>
        /// The name of the second trace, paired with the inherited FileNameInput. Both names appear
        /// in the summary message and in the settings block.
        /// </summary>
        protected string FileNameInput2 { get; set; }
        /// <summary>
        /// Copied from each input's ModuleFunctions so that WriteSettings can label each trace as
        /// "Nettodata" or "FSW/PSW".
        /// </summary>
        protected bool Nettodata { get; set; }
        protected bool Nettodata2 { get; set; }
        #endregion

        #region " Methods "
        /// <summary>
        /// Returns true when the comparison ran to completion, even when it found no differences.
        /// It returns false only when Compare threw.
        /// </summary>
        public bool Read(string filename, ModuleFunctions modulefunctions, string filename2, ModuleFunctions modulefunctions2)
        {
            // The names and flags are stored before the comparison runs, because Compare's summary
            // message reads both file names.
            FileNameInput = filename;
            FileNameInput2 = filename2;
            Nettodata = modulefunctions.Nettodata;
            Nettodata2 = modulefunctions2.Nettodata;
            // This starts as false, so when Compare throws, the value stays false and the reset
            // below runs.
            var success = false;
            // Both inputs are cloned because Compare removes entries from the lists it walks;
            // without the clones the caller's trace data would be emptied by the comparison.
            try { success = Compare(modulefunctions.Clone() as ModuleFunctions, modulefunctions2.Clone() as ModuleFunctions); }
            catch (Exception e) { Log.AppendLine(string.Format("An error occurred while reading trace file differences: {0}", e.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error); }
            // Any exception, or a false result, leaves the reader reset, so a half-built
            // difference list is never kept.
            if (!success) Reset();
            return success;
        }

        /// <summary>
        /// Both arguments are consumed: entries are removed from the heads of both lists until the
        /// lists are empty. The results go to ModuleFunctions in output order.
        /// </summary>
        private bool Compare(ModuleFunctions modulefunctions, ModuleFunctions modulefunctions2)
        {
            // Cleared first so that a second call does not carry over the flag from an earlier
            // comparison.
            Differences = false;
            // A new instance replaces the earlier result, so each comparison builds its output
            // from an empty list.
            _modulefunctions = new ModuleFunctions();
            // These hold the most recent Group6/7/8 entry seen in trace 1 and in trace 2 that has
            // not been written yet. They are null when no header is pending, and a header is
            // written at most once.
            ModuleFunction lastmodulefunction = null;
            ModuleFunction lastmodulefunction2 = null;
            // This is a merge of two lists that are assumed to be sorted by address, then by mask.
            // Each pass consumes the head of one list or both, so the loop ends once both are
            // empty.
            while (modulefunctions.Count > 0 || modulefunctions2.Count > 0)
            {
                // A null head means that list is used up. The branches below then drain the other
                // list one entry per pass.
                var modulefunction = modulefunctions.Count > 0 ? modulefunctions[0] : null;
                var modulefunction2 = modulefunctions2.Count > 0 ? modulefunctions2[0] : null;
                // Both heads are present. Which head is consumed depends first on the lengths,
                // then on the address, the mask and the keyword.
                if (modulefunction != null && modulefunction2 != null)
                {
                    // Entries with a length carry an address and take part in the address/mask
                    // ordering. Entries with zero length can only be matched by keyword.
                    if (modulefunction.EcuLength > 0 && modulefunction2.EcuLength > 0)
                    {
                        // When the addresses match, the masks decide the order. When the masks
                        // also match, the keywords decide whether the entries count as the same
                        // function.
                        if (modulefunction.EcuAddress == modulefunction2.EcuAddress)
                        {
                            // EcuMask equality needs the same length and the same bytes. Two null
                            // masks have length 0 and so count as equal.
                            if (modulefunction.EcuMask == modulefunction2.EcuMask)
                            {
                                // The address and the mask match, so the keyword decides whether
                                // both heads describe the same function.
                                if (modulefunction.Keyword == modulefunction2.Keyword)
                                {
                                    // Group6/7/8 entries are never compared as differences. They
                                    // are remembered as the current header, so they can be emitted
                                    // ahead of a later differing entry that falls inside their
                                    // address range.
                                    if ((modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8) && (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8))
                                    {
                                        // Both headers are replaced at once. An earlier header
                                        // that no difference needed is dropped without being
                                        // written.
                                        lastmodulefunction = modulefunction;
                                        lastmodulefunction2 = modulefunction2;
                                    }
                                    else
                                    {
                                        // The merged function keeps the selection state from both
                                        // traces, so that the report can show both columns, 1 and
                                        // 2.
                                        var mergedmodulefunction = new ModuleFunction(modulefunction.Type, modulefunction.HexCode, modulefunction.EcuAddress, modulefunction.EcuLength, modulefunction.EcuMask, modulefunction.Keyword, modulefunction.Translation, new ModuleParameters(), modulefunction.Unresolved, modulefunction.MultiWord, modulefunction.Selected, modulefunction2.Selected);
                                        // Each trace-1 parameter is looked up in trace 2 and gets
                                        // its trace-2 selection state, which is false when the
                                        // parameter is absent there.
                                        foreach (var moduleparameter in modulefunction.ModuleParameters)
                                        {
                                            var moduleparameterselected2 = false;
                                            // Parameters are matched on keyword, custom flag and
                                            // data together. A match is removed from the second
                                            // list, so whatever is left after this loop exists
                                            // only in trace 2.
                                            if (modulefunction2.ModuleParameters.Contains(moduleparameter.Keyword, moduleparameter.Custom, moduleparameter.EcuData))
                                            {
                                                // This indexer takes the same keyword, custom flag
                                                // and data triple as the Contains check above.
                                                var moduleparameter2 = modulefunction2.ModuleParameters[moduleparameter.Keyword, moduleparameter.Custom, moduleparameter.EcuData];
                                                moduleparameterselected2 = moduleparameter2.Selected;
                                                modulefunction2.ModuleParameters.Remove(moduleparameter2);
                                            }
                                            // Only parameters whose selection differs are kept. A
                                            // parameter that is missing from trace 2 counts as
                                            // unselected there.
                                            if (moduleparameter.Selected != moduleparameterselected2) mergedmodulefunction.ModuleParameters.Add(new ModuleParameter(moduleparameter.HexCode, moduleparameter.EcuData, moduleparameter.Keyword, moduleparameter.Translation, moduleparameter.Unresolved, false, moduleparameter.Custom, moduleparameter.Selected, moduleparameterselected2));
                                        }
                                        // After the first loop, only parameters that trace 1 lacks
                                        // remain in this list.
                                        foreach (var moduleparameter in modulefunction2.ModuleParameters)
                                        {
                                            // Parameters found only in trace 2 are listed only
                                            // when selected, with trace 1 marked as unselected.
                                            if (moduleparameter.Selected) mergedmodulefunction.ModuleParameters.Add(new ModuleParameter(moduleparameter.HexCode, moduleparameter.EcuData, moduleparameter.Keyword, moduleparameter.Translation, moduleparameter.Unresolved, false, moduleparameter.Custom, false, moduleparameter.Selected));
                                        }
                                        // A function whose parameters all agree is dropped, so
                                        // matching functions never appear in the output.
                                        if (mergedmodulefunction.ModuleParameters.Differences)
                                        {
                                            // The remembered header is emitted only when its range
                                            // covers this entry. For example, a header at 0x10
                                            // with length 4 covers addresses 0x10 to 0x13 and so
                                            // covers 0x12, but it does not cover 0x14.
                                            if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > mergedmodulefunction.EcuAddress.Value)
                                            {
                                                // Only the trace-1 header is written here. Trace 2's
                                                // matching header is cleared on the next line, so it
                                                // is never written twice.
                                                ModuleFunctions.Add(lastmodulefunction);
                                                lastmodulefunction = null;
                                                // Both headers are cleared, so a shared header is
                                                // written at most once.
                                                lastmodulefunction2 = null;
                                            }
                                            // The merged function is added after its header, so
                                            // the header heads its block in the output.
                                            ModuleFunctions.Add(mergedmodulefunction);
                                            Differences = true;
                                        }
                                    }
                                    // Both heads are consumed together only on a full match of
                                    // address, mask and keyword.
                                    modulefunctions.Remove(modulefunction);
                                    // Removing the head lets the next pass compare the following
                                    // entries of both lists.
                                    modulefunctions2.Remove(modulefunction2);
                                }
                                else
                                {
                                    // When the keywords differ at the same address and mask, only
                                    // the trace-2 entry is consumed and reported as a trace-2-only
                                    // entry. The trace-1 head is compared again on the next pass.
                                    if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                                    {
                                        // This becomes the pending trace-2 header. Trace 1's
                                        // pending header is left as it is.
                                        lastmodulefunction2 = modulefunction2;
                                    }
                                    else
                                    {
                                        // This is the same range test as for trace 1, applied to
                                        // the trace-2 header. For example, a header at 0x20 with
                                        // length 2 covers 0x20 and 0x21.
                                        if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                                        {
                                            ModuleFunctions.Add(lastmodulefunction2);
                                            lastmodulefunction2 = null;
                                        }
                                        // With true, only selection column 2 carries the entry's
                                        // state. Column 1 is false.
                                        Add(modulefunction2, true);
                                        Differences = true;
                                    }
                                    // Only trace 2 advances, so the trace-1 head stays for the
                                    // next comparison.
                                    modulefunctions2.Remove(modulefunction2);
                                }
                            }
                            else if (modulefunction.EcuMask < modulefunction2.EcuMask)
                            {
                                // Trace 1's mask orders lower at the same address, for example 01
                                // before 02, so the trace-1 entry counts as trace-1-only. Masks of
                                // different lengths make that comparison throw; Read then logs the
                                // error and resets.
                                if (modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8)
                                {
                                    lastmodulefunction = modulefunction;
                                }
                                else
                                {
                                    // The trace-1 header is written only when its range covers
                                    // this entry, and then it is cleared.
                                    if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > modulefunction.EcuAddress.Value)
                                    {
                                        ModuleFunctions.Add(lastmodulefunction);
                                        lastmodulefunction = null;
                                    }
                                    // With false, only selection column 1 carries the entry's
                                    // state.
                                    Add(modulefunction, false);
                                    Differences = true;
                                }
                                // Only trace 1 advances here. The trace-2 head, which has the
                                // higher mask, waits for the next pass.
                                modulefunctions.Remove(modulefunction);
                            }
                            else
                            {
                                // Trace 2's mask orders lower at the same address, so its entry is
                                // consumed as trace-2-only. This mirrors the branch above.
                                if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                                {
                                    lastmodulefunction2 = modulefunction2;
                                }
                                else
                                {
                                    if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                                    {
                                        ModuleFunctions.Add(lastmodulefunction2);
                                        lastmodulefunction2 = null;
                                    }
                                    Add(modulefunction2, true);
                                    Differences = true;
                                }
                                // Only trace 2 advances, and the trace-1 head waits.
                                modulefunctions2.Remove(modulefunction2);
                            }
                        }
                        else if (modulefunction.EcuAddress < modulefunction2.EcuAddress)
                        {
                            // Trace 1 has the lower address, so no entry in trace 2 can match it
                            // yet, and it is reported as trace-1-only.
                            if (modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8)
                            {
                                lastmodulefunction = modulefunction;
                            }
                            else
                            {
                                // A header at 0x10 with length 4 covers this entry only when the
                                // entry's address is 0x13 or lower.
                                if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > modulefunction.EcuAddress.Value)
                                {
                                    ModuleFunctions.Add(lastmodulefunction);
                                    lastmodulefunction = null;
                                }
                                Add(modulefunction, false);
                                Differences = true;
                            }
                            // Trace 1 advances past its lower address, and the trace-2 head is
                            // compared again on the next pass.
                            modulefunctions.Remove(modulefunction);
                        }
                        else
                        {
                            // Trace 2 has the lower address, so its entry is consumed as
                            // trace-2-only.
                            if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                            {
                                lastmodulefunction2 = modulefunction2;
                            }
                            else
                            {
                                if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                                {
                                    ModuleFunctions.Add(lastmodulefunction2);
                                    lastmodulefunction2 = null;
                                }
                                Add(modulefunction2, true);
                                Differences = true;
                            }
                            // Trace 2 advances, and the trace-1 head waits.
                            modulefunctions2.Remove(modulefunction2);
                        }
                    }
                    else if (modulefunction.EcuLength == 0 && modulefunction2.EcuLength == 0)
                    {
                        // Zero-length entries carry no address to order by, so the keyword alone
                        // decides whether they are the same function.
                        if (modulefunction.Keyword == modulefunction2.Keyword)
                        {
                            if ((modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8) && (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8))
                            {
                                // Both pending headers are replaced together, just as for
                                // addressed entries.
                                lastmodulefunction = modulefunction;
                                lastmodulefunction2 = modulefunction2;
                            }
                            else
                            {
                                // Parameters are merged the same way as in the addressed branch:
                                // mismatched selections are kept, and entries found only in trace
                                // 2 are kept when selected.
                                var mergedmodulefunction = new ModuleFunction(modulefunction.Type, modulefunction.HexCode, modulefunction.EcuAddress, modulefunction.EcuLength, modulefunction.EcuMask, modulefunction.Keyword, modulefunction.Translation, new ModuleParameters(), modulefunction.Unresolved, modulefunction.MultiWord, modulefunction.Selected, modulefunction2.Selected);
                                foreach (var moduleparameter in modulefunction.ModuleParameters)
                                {
                                    var moduleparameterselected2 = false;
                                    if (modulefunction2.ModuleParameters.Contains(moduleparameter.Keyword, moduleparameter.Custom, moduleparameter.EcuData))
                                    {
                                        var moduleparameter2 = modulefunction2.ModuleParameters[moduleparameter.Keyword, moduleparameter.Custom, moduleparameter.EcuData];
                                        moduleparameterselected2 = moduleparameter2.Selected;
                                        modulefunction2.ModuleParameters.Remove(moduleparameter2);
                                    }
                                    if (moduleparameter.Selected != moduleparameterselected2) mergedmodulefunction.ModuleParameters.Add(new ModuleParameter(moduleparameter.HexCode, moduleparameter.EcuData, moduleparameter.Keyword, moduleparameter.Translation, moduleparameter.Unresolved, false, moduleparameter.Custom, moduleparameter.Selected, moduleparameterselected2));
                                }
                                foreach (var moduleparameter in modulefunction2.ModuleParameters)
                                {
                                    if (moduleparameter.Selected) mergedmodulefunction.ModuleParameters.Add(new ModuleParameter(moduleparameter.HexCode, moduleparameter.EcuData, moduleparameter.Keyword, moduleparameter.Translation, moduleparameter.Unresolved, false, moduleparameter.Custom, false, moduleparameter.Selected));
                                }
                                // A merged function with no differing parameter is dropped,
                                // together with any header that only it would have brought out.
                                if (mergedmodulefunction.ModuleParameters.Differences)
                                {
                                    // The header test still uses the address values, even though
                                    // this entry has zero length.
                                    if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > mergedmodulefunction.EcuAddress.Value)
                                    {
                                        ModuleFunctions.Add(lastmodulefunction);
                                        lastmodulefunction = null;
                                        lastmodulefunction2 = null;
                                    }
                                    ModuleFunctions.Add(mergedmodulefunction);
                                    Differences = true;
                                }
                            }
                            // Both heads are consumed because their keywords matched.
                            modulefunctions.Remove(modulefunction);
                            modulefunctions2.Remove(modulefunction2);
                        }
                        else
                        {
                            // The keywords differ, so the trace-2 entry is reported on its own.
                            // The trace-1 head is compared again on the next pass.
                            if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                            {
                                lastmodulefunction2 = modulefunction2;
                            }
                            else
                            {
                                if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                                {
                                    ModuleFunctions.Add(lastmodulefunction2);
                                    lastmodulefunction2 = null;
                                }
                                Add(modulefunction2, true);
                                Differences = true;
                            }
                            // Only trace 2 advances, and the trace-1 head waits.
                            modulefunctions2.Remove(modulefunction2);
                        }
                    }
                    else if (modulefunction.EcuLength == 0)
                    {
                        // Only trace 1's head has zero length. It cannot match the addressed head
                        // of trace 2, so it is consumed as trace-1-only.
                        if (modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8)
                        {
                            lastmodulefunction = modulefunction;
                        }
                        else
                        {
                            // The zero-length entry's address value is used in the header range
                            // test, just as for addressed entries.
                            if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > modulefunction.EcuAddress.Value)
                            {
                                ModuleFunctions.Add(lastmodulefunction);
                                lastmodulefunction = null;
                            }
                            Add(modulefunction, false);
                            Differences = true;
                        }
                        // Trace 1 advances, and the addressed trace-2 head waits.
                        modulefunctions.Remove(modulefunction);
                    }
                    else
                    {
                        // Only trace 2's head has zero length here, so it is consumed as
                        // trace-2-only, mirroring the branch above.
                        if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                        {
                            lastmodulefunction2 = modulefunction2;
                        }
                        else
                        {
                            if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                            {
                                ModuleFunctions.Add(lastmodulefunction2);
                                lastmodulefunction2 = null;
                            }
                            Add(modulefunction2, true);
                            Differences = true;
                        }
                        // Trace 2 advances, and the addressed trace-1 head waits.
                        modulefunctions2.Remove(modulefunction2);
                    }
                }
                else if (modulefunction == null)
                {
                    // Trace 1 is used up, so each remaining trace-2 entry is trace-2-only, or is a
                    // header that is written only when a later entry falls in its range.
                    if (modulefunction2.Type == Types.Group6 || modulefunction2.Type == Types.Group7 || modulefunction2.Type == Types.Group8)
                    {
                        lastmodulefunction2 = modulefunction2;
                    }
                    else
                    {
                        if (lastmodulefunction2 != null && lastmodulefunction2.EcuAddress.Value + lastmodulefunction2.EcuLength.Value > modulefunction2.EcuAddress.Value)
                        {
                            ModuleFunctions.Add(lastmodulefunction2);
                            lastmodulefunction2 = null;
                        }
                        Add(modulefunction2, true);
                        Differences = true;
                    }
                    // Each pass removes one entry, so this branch ends once trace 2 is also empty.
                    modulefunctions2.Remove(modulefunction2);
                }
                else if (modulefunction2 == null)
                {
                    // Trace 2 is used up, so each remaining trace-1 entry is trace-1-only, or
                    // becomes a pending header.
                    if (modulefunction.Type == Types.Group6 || modulefunction.Type == Types.Group7 || modulefunction.Type == Types.Group8)
                    {
                        lastmodulefunction = modulefunction;
                    }
                    else
                    {
                        if (lastmodulefunction != null && lastmodulefunction.EcuAddress.Value + lastmodulefunction.EcuLength.Value > modulefunction.EcuAddress.Value)
                        {
                            ModuleFunctions.Add(lastmodulefunction);
                            lastmodulefunction = null;
                        }
                        Add(modulefunction, false);
                        Differences = true;
                    }
                    // Each pass removes one entry, so the loop ends once trace 1 is also empty.
                    modulefunctions.Remove(modulefunction);
                }
            }
            // A header left pending at the end of the loop is never written, because headers are
            // added only ahead of a difference.
            var message = string.Empty;
            // An empty output means no entry was added, which also means Differences stayed false.
            if (!ModuleFunctions.Any()) message = string.Format("No differences found between \"{0}\" and \"{1}\"", GetFileNameWithoutPath(FileNameInput), GetFileNameWithoutPath(FileNameInput2));
            else
            {
                // Collects one count phrase per kind of entry present. Counts joins the phrases
                // into the message.
                var list = new Collection<string>();
                // A kind with a count of zero gets no phrase.
                if (ModuleFunctions.FunctionCount > 0)
                {
                    var multiword = string.Empty;
                    // MultiWordCount is halved, which assumes each multiword function is counted
                    // twice. For example, a count of 4 is reported as 2.
                    if (ModuleFunctions.MultiWordCount > 0) multiword = string.Format(" with {0} multiword {1}", ModuleFunctions.MultiWordCount / 2, TypeName(ModuleFunctions.MultiWordCount / 2, TypeNames.Function).ToLower());
                    // The function phrase carries the multiword suffix only when the multiword
                    // count is above zero.
                    list.Add(string.Format("{0} {1}{2}", ModuleFunctions.FunctionCount, TypeName(ModuleFunctions.FunctionCount, TypeNames.Function).ToLower(), multiword));
                }
                // Properties and unoccupied entries get the same count and type name phrase as
                // functions, without a multiword part.
                if (ModuleFunctions.PropertyCount > 0) list.Add(string.Format("{0} {1}", ModuleFunctions.PropertyCount, TypeName(ModuleFunctions.PropertyCount, TypeNames.Property).ToLower()));
                if (ModuleFunctions.UnoccupiedCount > 0) list.Add(string.Format("{0} {1}", ModuleFunctions.UnoccupiedCount, TypeName(ModuleFunctions.UnoccupiedCount, TypeNames.Unoccupied).ToLower()));
                // The file names are shown without their paths, so the message names both traces
                // briefly.
                message = string.Format("Differences found in {0} between \"{1}\" and \"{2}\"", Counts(list), GetFileNameWithoutPath(FileNameInput), GetFileNameWithoutPath(FileNameInput2));
            }
            // The summary is logged at Info level in both cases, with a period appended.
            Log.AppendLine(message + ".", LogSeverity.Info);
            // Reaching this point always returns true. A failure can only come from an exception,
            // which Read catches.
            return true;
        }

        /// <summary>
        /// Adds a one-sided function together with its selected parameters. trace2 chooses which
        /// selection column is set, and the other column is always false.
        /// </summary>
        private void Add(ModuleFunction modulefunction, bool trace2)
        {
            // For example, with trace2 false and Selected true, the copy gets column 1 true and
            // column 2 false. With trace2 true, the columns swap.
            ModuleFunctions.Add(new ModuleFunction(modulefunction.Type, modulefunction.HexCode, modulefunction.EcuAddress, modulefunction.EcuLength, modulefunction.EcuMask, modulefunction.Keyword, modulefunction.Translation, new ModuleParameters(), modulefunction.Unresolved, modulefunction.MultiWord, !trace2 && modulefunction.Selected, trace2 ? modulefunction.Selected : false));
            // Unselected parameters of a one-sided function are left out, so only set parameters
            // appear under it.
            foreach (var moduleparameter in modulefunction.ModuleParameters)
            {
                // Each selected parameter is added after its function, with the same column rule
                // as the function itself.
                if (moduleparameter.Selected) ModuleFunctions.Add(new ModuleParameter(moduleparameter.HexCode, moduleparameter.EcuData, moduleparameter.Keyword, moduleparameter.Translation, moduleparameter.Unresolved, false, moduleparameter.Custom, !trace2 && moduleparameter.Selected, trace2 ? moduleparameter.Selected : false));
            }
        }
        #endregion

        #region " Overrides "
        /// <summary>
        /// Overridden only to satisfy the base class. Any call to it throws.
        /// </summary>
        protected override bool ReadCharacters(Stream stream)
        {
            // Input comes only from the two ModuleFunctions passed to Read, so reading characters
            // from a stream is not supported here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base settings come first, and the three lines for this report follow them.
        /// </summary>
        protected override void WriteSettings(StringBuilder stringbuilder)
        {
            base.WriteSettings(stringbuilder);
            // The label is left-aligned in a 12-character field. "Trace file 1" fills it exactly,
            // and "Differences" gets one trailing space, so the colons line up.
            stringbuilder.AppendFormat(string.Concat("{0,-", 12, "} : \"{1}\" ({2})"), "Trace file 1", FileNameInput, Nettodata ? "Nettodata" : "FSW/PSW");
            stringbuilder.AppendLine();
            stringbuilder.AppendFormat(string.Concat("{0,-", 12, "} : \"{1}\" ({2})"), "Trace file 2", FileNameInput2, Nettodata2 ? "Nettodata" : "FSW/PSW");
            stringbuilder.AppendLine();
            // This reflects the last Compare call, whose value Read leaves on the reader.
            stringbuilder.AppendFormat(string.Concat("{0,-", 12, "} : {1}"), "Differences", Differences ? "Yes" : "No");
            stringbuilder.AppendLine();

        }

        /// <summary>
        /// Two header rows come first, one for function rows and one for parameter rows, then a
        /// blank line, then the base writes the entries.
        /// </summary>
        protected override void WriteList(StringBuilder stringbuilder)
        {
            // This header row uses the 13-argument overload with sub set to false, the same layout
            // as function rows.
            WriteListLine(stringbuilder, "HEX CODE", "ADDRESS", "MASK", string.Empty, string.Empty, "U", "M", "C", "1", "2", "FUNCTION KEYWORD", "FUNCTION KEYWORD TRANSLATION");
            // The parameter header leaves the address, mask and flag headers empty and fills the
            // DATA and MASKED headers instead.
            WriteListLine(stringbuilder, "HEX CODE", string.Empty, string.Empty, "DATA", "MASKED", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "PARAMETER KEYWORD", "PARAMETER KEYWORD TRANSLATION", true);
            stringbuilder.AppendLine();
            base.WriteList(stringbuilder);
        }

        /// <summary>
        /// AddGroupNewLines receives the current and the previous type together with two width
        /// sums: one for the five flag columns and one for the five text columns.
        /// </summary>
        protected override void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, Types lasttype)
        {
            AddGroupNewLines(stringbuilder, modulefunction.Type, lasttype, ColumnWidthMultiWord + ColumnWidthCustom + ColumnWidthSelected1 + ColumnWidthSelected2 + ColumnWidthUnresolved, ColumnWidthHexCode + ColumnWidthKeyword + ColumnWidthEcuAddress + ColumnWidthEcuMask + ColumnWidthTranslation);
            // On function rows the custom and selection columns stay empty, even though merged
            // functions store both selection flags.
            WriteListLine(stringbuilder, modulefunction.HexCode.ToString(), modulefunction.EcuAddress.ToString(), modulefunction.EcuMask.ToString(), string.Empty, string.Empty, modulefunction.Unresolved ? "?" : string.Empty, modulefunction.MultiWord ? "#" : string.Empty, string.Empty, string.Empty, string.Empty, modulefunction.Keyword, modulefunction.Translation, false);
        }

        /// <summary>
        /// A parameter row marks unresolved with "?", custom with "+" and each trace's selection
        /// with "*".
        /// </summary>
        protected override void WriteListLine(StringBuilder stringbuilder, ModuleFunction modulefunction, ModuleParameter moduleparameter)
        {
            // Data is printed 16 bytes per line. The masked column is left empty for zero-length
            // functions, which have no mask to apply.
            WriteListLine(stringbuilder, moduleparameter.HexCode.ToString(), string.Empty, string.Empty, moduleparameter.EcuData.ToString(0, moduleparameter.EcuData.Length > 16 ? 16 : moduleparameter.EcuData.Length), modulefunction.EcuLength > 0 ? moduleparameter.GetEcuDataMasked(modulefunction.EcuMask).ToString(0, moduleparameter.EcuData.Length > 16 ? 16 : moduleparameter.EcuData.Length) : string.Empty, moduleparameter.Unresolved ? "?" : string.Empty, string.Empty, moduleparameter.Custom ? "+" : string.Empty, moduleparameter.Selected ? "*" : string.Empty, moduleparameter.Selected2 ? "*" : string.Empty, moduleparameter.Keyword, moduleparameter.Translation, true);
            // Each further 16-byte chunk goes on its own continuation line. For example, 40 bytes
            // print as 16 + 16 + 8.
            if (ColumnWidthEcuData > 0 && moduleparameter.EcuData.Length > 16) for (var i = 16; i < moduleparameter.EcuData.Length; i += 16) WriteListLine(stringbuilder, string.Empty, string.Empty, string.Empty, moduleparameter.EcuData.ToString(i, i + 16 > moduleparameter.EcuData.Length ? moduleparameter.EcuData.Length - i : 16), modulefunction.EcuLength > 0 ? moduleparameter.GetEcuDataMasked(modulefunction.EcuMask).ToString(i, i + 16 > moduleparameter.EcuData.Length ? moduleparameter.EcuData.Length - i : 16) : string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true);
        }

        /// <summary>
        /// This is a shorthand for function rows: sub is false.
        /// </summary>
        protected void WriteListLine(StringBuilder stringbuilder, string hexcode, string ecuaddress, string ecumask, string ecudata, string ecudatamasked, string unresolved, string multiword, string custom, string selected, string selected2, string keyword, string translation)
        {
            WriteListLine(stringbuilder, hexcode, ecuaddress, ecumask, ecudata, ecudatamasked, unresolved, multiword, custom, selected, selected2, keyword, translation, false);
        }

        /// <summary>
        /// The five flag columns are written first, each padded to its own width, and the base
        /// overload then writes the shared columns.
        /// </summary>
        protected void WriteListLine(StringBuilder stringbuilder, string hexcode, string ecuaddress, string ecumask, string ecudata, string ecudatamasked, string unresolved, string multiword, string custom, string selected, string selected2, string keyword, string translation, bool sub)
        {
            // A column whose width is 0 is omitted altogether, so the header rows and the data
            // rows keep the same layout.
            if (ColumnWidthUnresolved > 0) stringbuilder.Append(string.Format(string.Concat("{0,-", ColumnWidthUnresolved, "}"), unresolved));
            // These columns appear only when ExportEcuData is set and at least one entry carries
            // the matching flag, as the width properties below decide.
            if (ColumnWidthMultiWord > 0) stringbuilder.Append(string.Format(string.Concat("{0,-", ColumnWidthMultiWord, "}"), multiword));
            if (ColumnWidthCustom > 0) stringbuilder.Append(string.Format(string.Concat("{0,-", ColumnWidthCustom, "}"), custom));
            // Both selection widths are fixed, so columns 1 and 2 are always written.
            if (ColumnWidthSelected1 > 0) stringbuilder.Append(string.Format(string.Concat("{0,-", ColumnWidthSelected1, "}"), selected));
            if (ColumnWidthSelected2 > 0) stringbuilder.Append(string.Format(string.Concat("{0,-", ColumnWidthSelected2, "}"), selected2));
            // The remaining columns and the sub flag are passed on to the base overload.
            WriteListLine(stringbuilder, hexcode, ecuaddress, ecumask, ecudata, ecudatamasked, keyword, translation, sub);
        }

        /// <summary>
        /// Each width is the longest of the header and marker texts, plus 3 spaces of padding. For
        /// example, max(1, 1) + 3 gives 4.
        /// </summary>
        protected virtual int ColumnWidthUnresolved { get { return (ModuleFunctions.UnresolvedCount > 0 || ModuleFunctions.UnresolvedParametersCount > 0) ? new[] { "U".Length, "?".Length }.Max() + 3 : 0; } }
        /// <summary>
        /// Multiword markers are shown only when ECU data is exported and at least one multiword
        /// function is present.
        /// </summary>
        protected virtual int ColumnWidthMultiWord { get { return ExportEcuData && ModuleFunctions.MultiWordCount > 0 ? new[] { "M".Length, "#".Length }.Max() + 3 : 0; } }
        /// <summary>
        /// The custom column follows the same rule, counting custom parameters instead.
        /// </summary>
        protected virtual int ColumnWidthCustom { get { return ExportEcuData && ModuleFunctions.CustomParametersCount > 0 ? new[] { "C".Length, "+".Length }.Max() + 3 : 0; } }
        /// <summary>
        /// Both selection columns are always shown, because they are the reason the report exists.
        /// </summary>
        protected virtual int ColumnWidthSelected1 { get { return new[] { "1".Length, "*".Length }.Max() + 3; } }
        /// <summary>
        /// Width 4 comes from a one-character header or marker plus 3 spaces, the same as column 1.
        /// </summary>
        protected virtual int ColumnWidthSelected2 { get { return new[] { "2".Length, "*".Length }.Max() + 3; } }
        #endregion
    }
}
