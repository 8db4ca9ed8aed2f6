/*
 * Sends a WeChat authorization code to the server to check whether it is linked to an account,
 * posted as the single form field code. After OPNetBase.Fire gets a success status, ProcessData
 * keeps the response code and, for codes 1 or 5 with data, the user info. Code 1 also logs the
 * user in by storing the user ID and token globally.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using elvitro.NetService.Model;
using elvitro.OPRespose.Model;
using RestSharp;

namespace elvitro.NetService
{
    public class NetWechatLoginCheck : OPNetBase
    {
        public int CodeType { get; private set; }
        public string Code { get; private set; }

        public OPUserInfo UserInfo {  get; private set; } 
        protected override void ProcessData(OPNetResposeBase res)
        {
            // Set for every parsed response, so callers can branch on it even when no user info
            // came back.
            CodeType = res.Code;
            // Code 5 deserializes user info without setting user ID or token; only code 1 stores
            // them. Without data neither code reads user info.
            if (res.Data != null && (res.Code == 1 || res.Code == 5))
            {
                UserInfo = SerializationHelper.ScriptDeserialize<OPUserInfo>(res.Data.ToString());
                if(res.Code == 1)
                {
                    OPNetGlobalSetting.SetOPUserID(UserInfo.Rid);
                    UpdateToken(UserInfo.Token);
                }
               
            }
        }
        public override object GetPostBody()
        {
            return new
            {
                code = Code
            };
        }

        public NetWechatLoginCheck(string code)
        {
            this.Code = code;
            Path = "/user/checkwxinfobycode";
            Method = Method.Post;
        }
    }
}
