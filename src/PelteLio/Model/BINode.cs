/*
 * Node id wrapper serialized as an object with key id, plus a list of them serialized under the
 * key node.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace elvitro.PelteLio.Model
{
    public class BINode
    {
        [JsonProperty(PropertyName = "id")]
        public string ID { get; set; }
    }
    public class BINodeEntity
    {
        [JsonProperty(PropertyName = "node")]
        public List<BINode> BINodes { get; set; }
    }
}
