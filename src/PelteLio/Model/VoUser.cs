/*
 * Identifies the sender in each request body by user_unique_id and device_id.
 */
using Newtonsoft.Json;

namespace elvitro.PelteLio.Model
{
    public class VoUser
    {
        [JsonProperty(PropertyName = "user_unique_id")]
        public string user_unique_id { get; set; }

        [JsonProperty(PropertyName = "device_id")]
        public string device_id { get; set; }
    }
}
