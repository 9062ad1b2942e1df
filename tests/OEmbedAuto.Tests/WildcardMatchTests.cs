/*
 * Checks the EqualsWildcard string extension: * spans a run of characters, ? stands for exactly
 * one, and ignoreCase decides whether letter case matters.
 */
using OEmbedAuto;
using Xunit;

namespace OEmbedAuto.Tests
{
    public class WildcardMatchTests
    {
        [Fact]
        public void EqualsWildcardMatchesStarAndQuestionMarkAndCase()
        {
            Assert.True("https://www.youtube.com/watch?v=1".EqualsWildcard("https://*.youtube.com/watch*"));
            // Literal text after a wildcard must still match, so embed fails where watch is
            // required.
            Assert.False("https://www.youtube.com/embed/1".EqualsWildcard("https://*.youtube.com/watch*"));

            Assert.True("abc".EqualsWildcard("a?c"));
            Assert.False("abd".EqualsWildcard("a?c"));
            Assert.True("a1c-x".EqualsWildcard("a?c*"));
            Assert.False("a1d-x".EqualsWildcard("a?c*"));
            // A single character is too short to fill both the literal c and the ? before it, so
            // the match fails.
            Assert.False("a".EqualsWildcard("a?c*"));

            Assert.True("https://YouTu.be/X".EqualsWildcard("https://youtu.be/*", ignoreCase: true));
            Assert.False("https://YouTu.be/X".EqualsWildcard("https://youtu.be/*", ignoreCase: false));
        }
    }
}
