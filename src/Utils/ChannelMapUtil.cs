/*
 * Rewrites the app's stored channel settings through AppHelper, as a single shared instance
 * reached through Current. MapChannel reads four stored values and applies the first rule that
 * matches. A "bdsem" channel with a second channel found in the table gets that table code, and a
 * "siyu" channel gets a fixed code; both also set the second and o_sc values to "1". Otherwise the
 * values are normalized: a channel that is not numeric or is below 100000 becomes "810003", and a
 * non-numeric second or o_sc value becomes "1". Any exception ends the mapping silently.
 */
using System;
using System.Collections.Generic;

namespace elvitro.Utils
{
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public class ChannelMapUtil
    {
        public static ChannelMapUtil Current => _instance.Value;

        /// <summary>
        /// Created on the first read of Current; the constructor stays public, so separate
        /// instances can still be made.
        /// </summary>
        private static readonly Lazy<ChannelMapUtil> _instance = new Lazy<ChannelMapUtil>(() => new ChannelMapUtil());
        /// <summary>
        /// Keys are lowercase and the current second channel is lowered before comparison, so the
        /// match ignores case.
        /// </summary>
        Dictionary<string, string> sub_channel = new Dictionary<string, string>();

        public ChannelMapUtil()
        {
            sub_channel["jiujiu"] = "710001";
            sub_channel["kuangbiao"] = "710002";
            sub_channel["jisu"] = "710003";
            sub_channel["jiebao"] = "710004";
            sub_channel["shunyou"] = "710005";
            sub_channel["dianguang"] = "710006";
            sub_channel["jinfeng"] = "710007";
            sub_channel["mengqin"] = "710008";
            sub_channel["guangnian"] = "710009";
            sub_channel["changlian"] = "710010";
        }

        /// <summary>
        /// Example: channel "BDSEM" with second channel "Jisu" sets channel and main_channel to
        /// "710003", sets second_channel and o_sc_channel to "1", then returns before the later
        /// rules run.
        /// </summary>
        public void MapChannel()
        {
            // A null value from AppHelper throws on ToLower, and the empty catch then leaves the
            // remaining settings untouched.
            try
            {
                string ori_channel = AppHelper.GetOriginalChannel();
                string now_channel = AppHelper.GetChannel();
                string now_second_channel = AppHelper.GetSecondChannel();
                string ori_o_sc_channel = AppHelper.GetOriginalScChannel();

                foreach (string k in sub_channel.Keys)
                {
                    if (now_channel.ToLower() == "bdsem" && now_second_channel.ToLower() == k)
                    {
                        AppHelper.SetChannel("channel", sub_channel[k]);
                        AppHelper.SetChannel("second_channel", "1");
                        AppHelper.SetChannel("main_channel", sub_channel[k]);
                        AppHelper.SetChannel("o_sc_channel", "1");
                        return;
                    }
                }

                if (now_channel.ToLower() == "siyu")
                {
                    AppHelper.SetChannel("channel", "810002");
                    AppHelper.SetChannel("second_channel", "1");
                    AppHelper.SetChannel("main_channel", "810002");
                    AppHelper.SetChannel("o_sc_channel", "1");

                    return;
                }

                // Example: "12345" parses below 100000 and becomes "810003", "710003" is kept, and
                // "abc" fails to parse and becomes "810003".
                if (int.TryParse(ori_channel, out int oc))
                {
                    if (oc < 100000)
                    {
                        AppHelper.SetChannel("channel", "810003");
                    }
                }
                else
                {
                    AppHelper.SetChannel("channel", "810003");
                }

                if (int.TryParse(now_channel, out int nc))
                {
                    if (nc < 100000)
                    {
                        AppHelper.SetChannel("main_channel", "810003");
                    }
                }
                else
                {
                    // A failed TryParse leaves nc at 0, so this branch always sets main_channel.
                    if (nc < 100000)
                    {
                        AppHelper.SetChannel("main_channel", "810003");
                    }
                }

                // The parsed values are discarded; only whether the text is an integer decides the
                // reset.
                if (!int.TryParse(now_second_channel, out int sc))
                {
                    AppHelper.SetChannel("second_channel", "1");
                }

                if (!int.TryParse(ori_o_sc_channel, out int osc))
                {
                    AppHelper.SetChannel("o_sc_channel", "1");
                }
            }
            catch { }
        }
    }
}
