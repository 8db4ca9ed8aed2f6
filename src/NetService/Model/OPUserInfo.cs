using Newtonsoft.Json;

namespace elvitro.NetService.Model
{
    /// <summary>
    /// The account in the data of a login or register answer.
    /// </summary>
    public class OPUserInfo
    {
        [JsonProperty(PropertyName = "rid")]
        public int Rid { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        /// <summary>
        /// 0 when the account is not verified as an adult.
        /// </summary>
        [JsonProperty(PropertyName = "isAdult")]
        public int IsAdult { get; set; }
    }
}
