/*
 * Checks the string Bash extension and the Copy helpers. Bash runs a shell line and returns what
 * it wrote to standard output. CopyCommonProperties matches properties by name across two types
 * and converts text to the target's type, and CloneObject makes deep copies. Source and Target
 * share property names with different types, so each conversion is exercised.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using HelperClassesCore;
using Xunit;

namespace Tests
{
    public class HelperClassesTests
    {
        public class Source
        {
            /// <summary>
            /// Source holds as text the values Target needs as bool, DateTime and Guid.
            /// </summary>
            public string Flag { get; set; }
            public string When { get; set; }
            public string Key { get; set; }
            public int Count { get; set; }
            /// <summary>
            /// Target has no OnlyHere, so the copy must pass over it.
            /// </summary>
            public string OnlyHere { get; set; }
            public int Total { get; set; }
        }

        public class Target
        {
            public bool Flag { get; set; }
            public DateTime When { get; set; }
            public Guid Key { get; set; }
            public int Count { get; set; }
            public Target Child { get; set; }
            /// <summary>
            /// Total is read-only on Target, so the copy can't set it.
            /// </summary>
            public int Total => Count * 2;
            public List<Target> Children { get; set; }
            public Dictionary<string, int> Counts { get; set; }
        }

        [Fact]
        public void BashReturnsStandardOutputOnly()
        {
            // The stderr line "oops" is left out. The double space survives quoting, and the
            // trailing newline is kept.
            Assert.Equal("a  b\n", "echo \"a  b\"; echo oops >&2".Bash());
        }

        [Fact]
        public async Task BashReadsMuchStandardErrorWithoutHanging()
        {
            // Writes 200000 bytes to stderr. WaitAsync fails the test after 30 seconds instead of
            // letting a stuck call block the run.
            Assert.Equal("done\n", await Task.Run(() => "head -c 200000 /dev/zero >&2; echo done".Bash()).WaitAsync(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void CopyCommonPropertiesConvertsStringsAndPassesOverReadOnlyTargets()
        {
            var key = Guid.NewGuid();
            var from = new Source { Flag = "true", When = "2024-02-29 13:45:00", Key = key.ToString(), Count = 7, OnlyHere = "x", Total = 1 };
            var to = new Target();

            // The target is passed by ref.
            Copy.CopyCommonProperties(from, ref to);

            Assert.True(to.Flag);
            Assert.Equal(new DateTime(2024, 2, 29, 13, 45, 0), to.When);
            Assert.Equal(key, to.Key);
            Assert.Equal(7, to.Count);
            // Total stays Count * 2 = 14 rather than taking Source's 1.
            Assert.Equal(14, to.Total);
        }

        [Fact]
        public void CopyCommonPropertiesRejectsTextThatIsNoBool()
        {
            var to = new Target();
            // The other fields are valid, so only "yes", which is no bool text, can raise the
            // FormatException.
            Assert.Throws<FormatException>(() => Copy.CopyCommonProperties(new Source { Flag = "yes", When = "2024-01-01" , Key = Guid.Empty.ToString() }, ref to));
        }

        [Fact]
        public void CloneObjectCopiesDeep()
        {
            var original = new Target { Count = 3, Child = new Target { Count = 4 } };

            var clone = (Target)Copy.CloneObject(original);

            Assert.Equal(3, clone.Count);
            Assert.Equal(4, clone.Child.Count);
            // The child is a new instance, so the clone is deep.
            Assert.NotSame(original.Child, clone.Child);
        }

        [Fact]
        public void CloneObjectCopiesListsAndDictionaries()
        {
            var original = new Target { Children = new List<Target> { new Target { Count = 5 } }, Counts = new Dictionary<string, int> { ["a"] = 1 } };

            var clone = (Target)Copy.CloneObject(original);

            Assert.Equal(5, Assert.Single(clone.Children).Count);
            Assert.NotSame(original.Children[0], clone.Children[0]);
            // The clone has the same entries in a different dictionary.
            Assert.Equal(original.Counts, clone.Counts);
            Assert.NotSame(original.Counts, clone.Counts);
        }
    }
}
