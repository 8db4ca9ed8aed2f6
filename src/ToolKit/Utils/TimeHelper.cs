using System;

namespace elvitro.ToolKit.Utils
{
    public static class TimeHelper
    {
        /// <summary>
        /// Milliseconds since the Unix epoch, now.
        /// </summary>
        public static long GetLocalTimestamp()
        {
            return DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// The local time of a count of Unix seconds.
        /// </summary>
        public static DateTime GetDateTimeSeconds(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
    }
}
