/*
 * Maps one acceleration node from the service's JSON, whose lower-case keys "id", "ip", "port" and
 * "region" Newtonsoft binds to these properties.
 */
using Newtonsoft.Json;

namespace elvitro.NetService.Model
{
    /// <summary>
    /// 加速节点
    /// </summary>
    public class GameNodeInfo
    {
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ip")]
        public string IP { get; set; }

        [JsonProperty(PropertyName = "port")]
        public int Port { get; set; }

        [JsonProperty(PropertyName = "region")]
        public string Region { get; set; }
    }
}
