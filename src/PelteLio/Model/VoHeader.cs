/*
 * Request header holding the app name, channel and version and the OS name and version. custom
 * takes any object, and PelteLioHelper fills it with an anonymous object of device and channel
 * fields.
 */
using Newtonsoft.Json;

namespace elvitro.PelteLio.Model
{
    public class VoHeader
    {
        [JsonProperty(PropertyName = "app_name")]
        public string app_name { get; set; }

        [JsonProperty(PropertyName = "app_channel")]
        public string app_channel { get; set; }

        [JsonProperty(PropertyName = "app_version")]
        public string app_version { get; set; }

        [JsonProperty(PropertyName = "os_name")]
        public string os_name { get; set; }

        [JsonProperty(PropertyName = "os_version")]
        public string os_version { get; set; }

        [JsonProperty(PropertyName = "custom")]
        public object custom { get; set; }
    }
}
