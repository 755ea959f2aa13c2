using System.Linq;
using System.Reflection;
using EdiabasLibConfigTool.Resources;
using Xunit;

namespace Tests
{
    public class StringsTests
    {
        // Every string property of the resource class must resolve by name to a non-empty text.
        [Fact]
        public void EveryNameResolvesToText()
        {
            var props = typeof(Strings).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).ToList();
            Assert.True(props.Count > 50, "only " + props.Count + " string properties found");
            var missing = props.Where(p => string.IsNullOrWhiteSpace((string)p.GetValue(null))).Select(p => p.Name).ToList();
            Assert.Empty(missing);
        }
    }
}
