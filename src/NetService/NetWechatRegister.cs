/*
 * Registers a new account from a WeChat open ID, nickname, mobile number, verification code and
 * password, posted as form fields to the registration path. On a parsed response, ProcessData
 * records the code as OPCodeType. Only for code 1 with data does it read the user info, and it may
 * then store that user ID and token for later requests.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using elvitro.NetService.Enum;
using System.Windows.Media.Media3D;
using Serilog;
using elvitro.NetService.Model;
using elvitro.OPRespose.Model;

namespace elvitro.NetService
{
    public class NetWechatRegister : OPNetBase
    {
        public string OpenId {  get; private set; }
        public string WXNickName {  get; private set; }
        public string Mobile {  get; private set; }
        public string VerifyCode {  get; private set; }
        public string Password {  get; private set; }
        public OPCodeType CodeType {  get; private set; }

        public OPUserInfo UserInfo { get; private set; }

        protected override void ProcessData(OPNetResposeBase res)
        {
            CodeType = (OPCodeType)res.Code;
            if (res.Data != null &&  res.Code == 1)
            {
                UserInfo = SerializationHelper.ScriptDeserialize<OPUserInfo>(res.Data.ToString());
                // The update is skipped only when the returned token is non-empty and equal to the
                // shared OPNetBase.Token. An empty returned token still overwrites the stored user
                // ID and token.
                if (string.IsNullOrEmpty(UserInfo.Token) || UserInfo.Token != Token)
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
                open_id = OpenId,
                wxnickname=WXNickName,
                mobile=Mobile,
                verificationCode=VerifyCode,
                password=Password
            };
        }


        public NetWechatRegister(string open_id,string wx_nickname,string mobile,string verifyCode,string password)
        {
            OpenId = open_id;
            WXNickName = wx_nickname;
            Mobile = mobile;
            VerifyCode = verifyCode;
            Password = password;
            Path = "/user/wxregister";
            Method = Method.Post;
        }
    }
}
