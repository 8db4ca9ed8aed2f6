/*
 * Data models that Newtonsoft.Json fills from API response data, with each JsonProperty mapping a
 * server field name to a property.
 */
using Newtonsoft.Json;
using elvitro.NetService.Model;
using System.Collections.Generic;

namespace elvitro.NetService.OPRespose
{
    /// <summary>
    /// 获取当先节点列表
    /// </summary>
    public class OPGetNodesRes
    {
        /// <summary>
        /// The node list and the three single nodes come from separate fields, so any one of them
        /// can be absent from the JSON and left null.
        /// </summary>
        [JsonProperty(PropertyName = "proxys")]
        public List<GameNodeInfo> Nodes { get; set; }
        [JsonProperty(PropertyName = "downloadProxy")]
        public GameNodeInfo DownloadNode {  get; set; }
        [JsonProperty(PropertyName = "loginProxy")]
        public GameNodeInfo LoginProxy { get; set; }
        [JsonProperty(PropertyName = "cfDownloadProxy")]
        public GameNodeInfo CfDownloadProxy {  get; set; }

    }

    public class OPGameListRs
    {
        [JsonProperty(PropertyName = "list")]
        public List<OPGameInfo> Games { get; set; }
    }
    public class BIGaemListRs
    {
        [JsonProperty(PropertyName = "list")]
        public List<elvitro.PelteLio.Model.BIGame> Games { get; set; }
    }

    public class OPNoticeRes
    {
        [JsonProperty(PropertyName = "list")]
        public List<OPNoticeInfo> OPNoticeInfos { get; set; }
    }

    public class OPTokenRes
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
        [JsonProperty(PropertyName = "expire")]
        public int Expire { get; set; }
    }
    public class OPUidStatusRs
    {
        /// <summary>
        /// The JsonProperty attribute lets Newtonsoft set this through its private setter, while
        /// other code can only read it.
        /// </summary>
        [JsonProperty(PropertyName = "isRegister")]
        public int IsRegister { get; private set; }
        [JsonProperty(PropertyName = "isSetPwd")]
        public int IsSetPwd { get; set; }
    }
}
