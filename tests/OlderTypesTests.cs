/*
 * Checks ValueList, which gathers values across its elements. One test adds two elements with
 * equal value codes and names, and the same three values under each. The other clones an element
 * that has no values.
 */
using System.Linq;
using NcsDummy.HelperClasses;
using Xunit;

namespace Tests
{
    // The value list of the older version's readers.
    public class OlderTypesTests
    {
        [Fact]
        public void ValueListCollectsValuesOfElementsSharingAHexCodeOrName()
        {
            var list = new ValueList();
            foreach (var start in new[] { 1, 2 })
            {
                list.Add(new Hex(new[] { start }), new Hex(new[] { 0x10, 0x20 }), "NAME", null);
                var values = list[list.Count - 1].Values;
                values.Add(new Hex(new[] { 0 }), new Hex(new[] { 5 }), "?", null);
                values.Add(new Hex(new[] { 0 }), new Hex(new[] { 5 }), "?", null);
                values.Add(new Hex(new[] { 0 }), new Hex(), "X", null);
            }
            // Each collection has one key whose entries come from both elements, so the count is 2
            // and the descriptions are "X" twice.
            Assert.Equal(2, list.DuplicateValueHexCodes.Single().Value.Count);
            Assert.Equal(2, list.UnresolvedValueHexCodes.Single().Value.Count);
            Assert.Equal(new[] { "X", "X" }, list.UnresolvedValueDescriptions.Single().Value);
        }

        [Fact]
        public void ElementWithoutValuesClones()
        {
            // The element is built with null values, and its clone keeps Values null instead of
            // creating an empty list.
            var element = (ValueListElement)new ValueListElement(new Hex(new[] { 1 }), new Hex(new[] { 2 }), "NAME", null, null).Clone();
            Assert.Null(element.Values);
        }
    }
}
