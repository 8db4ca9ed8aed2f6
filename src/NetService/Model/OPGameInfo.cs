using Newtonsoft.Json;

namespace elvitro.NetService.Model
{
    /// <summary>
    /// A game as the service lists it; games are told apart by ID.
    /// </summary>
    public class OPGameInfo
    {
        [JsonProperty(PropertyName = "id")]
        public string ID { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
