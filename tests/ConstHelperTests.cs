/*
 * Checks ConstHelper's request header round trip and its hex and byte-string conversions in
 * memory, with no device or server.
 */
using CommUtility;
using Xunit;

namespace Tests
{
    public class ConstHelperTests
    {
        [Fact]
        public void RequestHeaderIsAcceptedOnBothSidesAndRefusedWhenChanged()
        {
            string rand = string.Empty;
            string header = ConstHelper.GeneralHttpRequestHeader(ref rand);
            Assert.Equal(32, header.Length);
            Assert.True(ConstHelper.CheckRequestString(header));

            string back = string.Empty;
            Assert.True(ConstHelper.CheckRequestString("?SeedRequestMode=" + header, ref back));
            Assert.Equal(rand, back);

            char[] changed = header.ToCharArray();
            // Flipping one character between '0' and '1' must make the check fail.
            changed[3] = changed[3] == '0' ? '1' : '0';
            Assert.False(ConstHelper.CheckRequestString(new string(changed)));
        }

        [Fact]
        public void HexConversionsRoundTrip()
        {
            byte[] bytes = { 0x00, 0x1a, 0xbc, 0xff };
            Assert.Equal("001ABCFF", ConstHelper.HexToString(bytes));

            byte[] upper = new byte[4];
            ConstHelper.StrToHex("001ABCFF", ref upper, 8);
            Assert.Equal(bytes, upper);
            byte[] lower = new byte[4];
            ConstHelper.StrToHex("001abcff", ref lower, 8);
            Assert.Equal(bytes, lower);

            // The zero bytes do not appear in the resulting string: 41 00 42 00 gives "AB".
            Assert.Equal("AB", ConstHelper.ChangeByteToString(new byte[] { 0x41, 0x00, 0x42, 0x00 }));

            // InitByteArry zeroes the array in place, keeping its length of 4.
            ConstHelper.InitByteArry(ref bytes);
            Assert.Equal(new byte[4], bytes);
        }
    }
}
