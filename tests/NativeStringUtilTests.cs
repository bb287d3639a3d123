/*
 * Checks StringUtil's flat string forms of one-, two- and three-level string arrays: fields are
 * quoted and joined with ',', '&' joins the second level and '@' the third, and a backslash
 * escapes these marks and itself. Round trips must keep every value, including "" apart from null.
 */
using bririlin.unity.native.util;
using Xunit;

namespace Tests
{
    public class NativeStringUtilTests
    {
        [Fact]
        public void ArraysSurviveTheRoundTrip()
        {
            string[] one = { "a,b", "c&d", "e@f\\g", "", null };
            string[][] two = { new[] { "a", "b,c" }, new[] { "d&e" } };
            string[][][] three = { new[] { new[] { "a", "b@" }, new[] { "c" } }, new[] { new[] { "d", "e" } } };
            // The empty string and null are both in the array and must come back as they were.
            Assert.Equal(one, StringUtil.GetStrArray(StringUtil.GetString(one)));
            Assert.Equal(two, StringUtil.GetStrArray2(StringUtil.GetString(two)));
            Assert.Equal(three, StringUtil.GetStrArray3(StringUtil.GetString(three)));
        }

        [Fact]
        public void FieldsAreQuotedAndSeparatorsEscaped()
        {
            // Inside quotes the ',' is escaped, a backslash is doubled, and a null field is
            // written as nothing after the last ','.
            Assert.Equal("\"a\\,b\",\"c\\\\\",", StringUtil.GetString(new[] { "a,b", "c\\", null }));
            Assert.Equal("\"a\",\"b\"&\"c\"", StringUtil.GetString(new[] { new[] { "a", "b" }, new[] { "c" } }));
            Assert.Equal("\"a\"&\"b\"@\"c\"", StringUtil.GetString(new[] { new[] { new[] { "a" }, new[] { "b" } }, new[] { new[] { "c" } } }));
            // A null array gives a null string, and a null string gives a null array.
            Assert.Null(StringUtil.GetString((string[])null));
            Assert.Null(StringUtil.GetStrArray2(null));
        }
    }
}
