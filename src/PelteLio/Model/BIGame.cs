/*
 * Game id wrapper serialized as an object with key id, plus a list of them serialized under the
 * key game.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace elvitro.PelteLio.Model
{
    //加速游戏详情ob
    public class BIGame
    {
        [JsonProperty(PropertyName = "id")]
        public string ID { get; set; }
    }
    public class BIGameEntity
    {
        [JsonProperty(PropertyName = "game")]
        public List<BIGame> BIGames { get; set; }
    }
}
