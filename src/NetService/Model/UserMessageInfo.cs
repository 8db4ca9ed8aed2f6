using System.Collections.Generic;

namespace elvitro.NetService.Model
{
    /// <summary>
    /// 用户消息
    /// </summary>
    public class UserMessageInfo
    {
        public string ID { get; set; }

        /// <summary>
        /// Unix seconds as text.
        /// </summary>
        public string EndTime { get; set; }
    }

    /// <summary>
    /// The messages kept on this machine for one user.
    /// </summary>
    public class LocalUsertMsgInfo
    {
        public string RID { get; set; }

        public List<UserMessageInfo> Msgs { get; set; }
    }

    /// <summary>
    /// The last message id one user has seen.
    /// </summary>
    public class LocalUserLastMsgInfo
    {
        public string RID { get; set; }

        public string LastMsgID { get; set; }
    }
}
