/*
 * One event in a request body: its name, its params as a string and its local time in ms.
 */
using Newtonsoft.Json;

namespace elvitro.PelteLio.Model
{
    public class VoEvent
    {
        [JsonProperty(PropertyName = "event")]
        public string opevent { get; set; }

        [JsonProperty(PropertyName = "params")]
        public string vo_params { get; set; }

        [JsonProperty(PropertyName = "local_time_ms")]
        public string local_time_ms { get; set; }

        /// <summary>
        /// This base returns null. Subclasses may override it.
        /// </summary>
        public virtual object GetParamsItem()
        {
            return null;
        }
    }
}
