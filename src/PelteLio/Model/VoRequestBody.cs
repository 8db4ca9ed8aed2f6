/*
 * Top-level JSON body posted for each batch: the sending user, the shared header and that batch's
 * events.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace elvitro.PelteLio.Model
{
    public class VoRequestBody
    {
        [JsonProperty(PropertyName = "user")]
        public VoUser user { get; set; }

        [JsonProperty(PropertyName = "header")]
        public VoHeader header { get; set; }

        [JsonProperty(PropertyName = "events")]
        public List<VoEvent> events { get; set; }

    }
}
