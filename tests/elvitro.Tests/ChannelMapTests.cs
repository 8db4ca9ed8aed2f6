/*
 * Writes four channel values into a new store, runs ChannelMapUtil.Current.MapChannel and reads
 * the values back through AppHelper's getters in a fixed order. The rows show which inputs map to
 * fixed numbers and which are kept or reset to "1".
 */
using elvitro.Utils;
using Xunit;

namespace elvitro.Tests
{
    public class ChannelMapTests
    {
        private static void SetChannels(string channel, string main, string second, string o_sc)
        {
            TestStore.Use();
            AppHelper.SetChannel("channel", channel);
            AppHelper.SetChannel("main_channel", main);
            AppHelper.SetChannel("second_channel", second);
            AppHelper.SetChannel("o_sc_channel", o_sc);
        }

        private static string[] Channels() => new[]
        {
            AppHelper.GetOriginalChannel(), AppHelper.GetChannel(), AppHelper.GetSecondChannel(), AppHelper.GetOriginalScChannel()
        };

        [Fact]
        public void BdsemWithAKnownSubChannelTakesItsNumber()
        {
            // Upper-case BDSEM with sub channel JiSu maps both channel values to 710003 and resets
            // the other two to "1".
            SetChannels("123", "BDSEM", "JiSu", "77");

            ChannelMapUtil.Current.MapChannel();

            Assert.Equal(new[] { "710003", "710003", "1", "1" }, Channels());
        }

        [Fact]
        public void SiyuTakesItsOwnNumber()
        {
            SetChannels("710004", "siyu", "5", "5");

            ChannelMapUtil.Current.MapChannel();

            Assert.Equal(new[] { "810002", "810002", "1", "1" }, Channels());
        }

        /// <summary>
        /// Lower-case bdsem with an unknown sub channel gets 810003 and keeps o_sc. Numeric 7100xx
        /// values stay as they are, and an empty o_sc becomes "1". Other values become 810003, and
        /// o_sc becomes "1".
        /// </summary>
        [Theory]
        [InlineData("5123", "bdsem", "abc", "12", "810003", "810003", "1", "12")]
        [InlineData("710004", "710005", "3", "", "710004", "710005", "3", "1")]
        [InlineData("web", "99", "4", "x", "810003", "810003", "4", "1")]
        public void OtherChannelsAreNormalised(string channel, string main, string second, string o_sc, string channelAfter, string mainAfter, string secondAfter, string o_scAfter)
        {
            SetChannels(channel, main, second, o_sc);

            ChannelMapUtil.Current.MapChannel();

            Assert.Equal(new[] { channelAfter, mainAfter, secondAfter, o_scAfter }, Channels());
        }
    }
}
