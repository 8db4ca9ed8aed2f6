/*
 * Response envelope that Newtonsoft.Json fills from the JSON keys code, msg and data, where data
 * stays an untyped object.
 */
using Newtonsoft.Json;

namespace elvitro.OPRespose.Model
{
    public class OPNetResposeBase
    {     

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Msg { get; set; }

        [JsonProperty(PropertyName = "data")]
        public object Data { get; set; }
    }
}
