/*
 * Holds process-wide client settings and user state as static members and persists user data
 * through an Mmkv key-value store. OPSettingIni fills the app, channel and product values that
 * OPNetBase reads when building its device header, and SetMmkv must be called before any member
 * that touches MK. The user ID is kept both in memory and under user_rid, and the token is kept
 * under token. Two JSON-serialized lists, one of last message IDs and one of stored messages per
 * user, are cached in static lists and written back whole after each change.
 */
using Alampy.ManagedMmkv;
using elvitro.NetService.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace elvitro.NetService
{
    /// <summary>
    /// 设置类
    /// </summary>
    public static class OPNetGlobalSetting
    {
        /// <summary>
        /// 当前软件版本  
        /// </summary>
        public static string AppVer { get; private set; }
        /// <summary>
        /// 当前客户端账户ID
        /// </summary>
        public static int UserID { get; private set; }
        /// <summary>
        /// 当前软件版本号
        /// </summary>
        public static int AppVerNumber { get; private set; }
        /// <summary>
        /// 当前软件渠道号
        /// </summary>
        public static int AppChannel { get; private set; }
        /// <summary>
        /// 当前软件渠道名称
        /// </summary>
        public static string AppChannelName { get; private set; }
        /// <summary>
        /// 当前二次渠道号
        /// </summary>
        public static string SecondAppChannelName { get; private set; }
        /// <summary>
        /// 原始渠道
        /// </summary>
        public static string OriginalChannelName { get; private set; }
        /// <summary>
        /// 产品标识
        /// </summary>
        public static string Product { get; private set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public static int ProductId{ get; private set; }

        /// <summary>
        /// Null until SetMmkv; every store read and write goes through it.
        /// </summary>
        public static Mmkv MK { get; private set; }

        /// <summary>
        /// Only sets in-memory values; nothing is written to MK here, so the user_id passed in is
        /// not persisted.
        /// </summary>
        public static void OPSettingIni(string appver, string product,int app_channel =1, int app_ver_number = 1, int user_id = 0,int productId = 67, string channel_name = "", string second_channel_name = "", string original_channel_name = "")
        {
            AppVer = appver;
            UserID = user_id;
            AppVerNumber = app_ver_number;
            AppChannel = app_channel;
            Product = product;
            ProductId = productId;
            AppChannelName = channel_name;
            SecondAppChannelName = second_channel_name;
            OriginalChannelName = original_channel_name;
        }
        public static bool GetRememberAccountStatus()
        {
            // Defaults to true when no value has been stored.
            return MK.GetBooleanOrDefault("remember_user_status", true);

        }
        public static void SetRememberAccountStatus(bool status)
        {
            MK.TrySet("remember_user_status", status);
        }

        /// <summary>
        /// 设置当前客户端ID
        /// </summary>
        /// <param name="user_id"></param>
        public static void SetOPUserID(int user_id)
        {
            // Updates memory and store together so that a later session, or OPNetBase.AddHeaders,
            // can restore the ID.
            UserID = user_id;
            MK.TrySet("user_rid", user_id);
        }

        /// <summary>
        /// 清楚本地用户保存信息
        /// </summary>
        public static void ClearLocalUserInfo()
        {
            MK.TrySet("user_id", "");
            MK.TrySet("user_pw", "");
        }
        /// <summary>
        /// 清除本地token
        /// </summary>
        public static void ClearToken()
        {
            MK.TrySet("token", "");
            // Also resets the user ID to 0, in memory and in the store.
            SetOPUserID(0);
        }

        /// <summary>
        /// Cache of the last_msg_info list; once it holds entries it is reused rather than reread
        /// from the store.
        /// </summary>
        static List<LocalUserLastMsgInfo> currentLocalUserLastMsgInfos = new List<LocalUserLastMsgInfo>();
        public static string GetCurrentLastMsgID(string user_id)
        {
            MK.TryGetString("last_msg_info", out var res);
            // Loads only when the cache is an empty list. A null cache is left null, and the
            // method then returns "0".
            if (currentLocalUserLastMsgInfos?.Any() == false)
            {
                currentLocalUserLastMsgInfos = SerializationHelper.ScriptDeserialize<List<LocalUserLastMsgInfo>>(res);
            }
            if (currentLocalUserLastMsgInfos?.Any(x => x.RID == user_id) == true)
            {
                var user = currentLocalUserLastMsgInfos.FirstOrDefault(x => x.RID == user_id);
                if (user != null)
                {
                    return user.LastMsgID;
                }
            }
            // "0" is returned for an unknown user or an empty list.
            return "0";
        }
        public static void SetCurrentLastMsgID(string user_id, string lastMsgID)
        {
            // Loads the stored list first if this session has not read it yet, so other users'
            // entries are kept when the list is written back.
            GetCurrentLastMsgID(user_id);
            if (currentLocalUserLastMsgInfos == null)
            {
                currentLocalUserLastMsgInfos = new List<LocalUserLastMsgInfo>();
            }
            // Replaces any earlier entries for the user, so each user has at most one entry after
            // this call.
            if (currentLocalUserLastMsgInfos.Any(id => id.RID == user_id))
            {
                currentLocalUserLastMsgInfos.RemoveAll(x => x.RID == user_id);
            }
            currentLocalUserLastMsgInfos.Add(new LocalUserLastMsgInfo()
            {
                RID = user_id,
                LastMsgID = lastMsgID
            });
            MK.TrySet("last_msg_info", SerializationHelper.GetSerialization(currentLocalUserLastMsgInfos));
        }


        /// <summary>
        /// Unlike the last-message cache, this list is replaced from the store on every
        /// GetCurrentUserLocalMsgs call that finds a non-blank stored value.
        /// </summary>
        static List<LocalUsertMsgInfo> LocalUserMsgList = new List<LocalUsertMsgInfo>();
        public static List<UserMessageInfo> GetCurrentUserLocalMsgs(string user_id)
        {
            MK.TryGetString("user_msgs", out var res);

            if (!string.IsNullOrWhiteSpace(res))
            {
                LocalUserMsgList = SerializationHelper.ScriptDeserialize<List<LocalUsertMsgInfo>>(res);
                var lmf = LocalUserMsgList.Find(x => x.RID == user_id);
                if (lmf != null)
                {
                    // Drops messages whose EndTime, converted by TimeHelper.GetDateTimeSeconds, is
                    // already past; an EndTime that does not parse as a long keeps the message.
                    // The pruning changes only the cached list and reaches the store only when
                    // SetCurrentUserLocalMsgs later saves the cache.
                    lmf.Msgs.RemoveAll(x =>
                    {
                        if (long.TryParse(x.EndTime, out var l))
                        {
                            if (TimeHelper.GetDateTimeSeconds(l).CompareTo(DateTime.Now) < 0)
                            {
                                return true;
                            }
                        }
                        return false;
                    });
                    // Returns the cached list itself, so changes made by the caller alter the
                    // cache that SetCurrentUserLocalMsgs writes back.
                    return lmf.Msgs;
                }
            }
            // Empty when nothing is stored or the user has no entry.
            return new List<UserMessageInfo>();
        }

        public static void SetCurrentUserLocalMsgs(string user_id, List<UserMessageInfo> msgs)
        {
            #region 1.2215 优化代码 判断是否已存储 若没有则添加     //选择性写入数据

            // Loads the stored messages first if nothing is cached yet, so other users' messages
            // are kept when the list is written back.
            if (LocalUserMsgList?.Any() != true)
            {
                GetCurrentUserLocalMsgs(user_id);
            }
            // A user without an entry gets the given list as a whole. For an existing user, only
            // messages whose ID is not yet stored are appended and stored ones stay unchanged; for
            // example, stored IDs 1,2 plus incoming 2,3 gives 1,2,3.
            if (LocalUserMsgList?.Any(x => x.RID == user_id) == false)
            {
                LocalUserMsgList.Add(new LocalUsertMsgInfo()
                {
                    RID = user_id,
                    Msgs = msgs
                });
            }
            else
            {
                msgs.ForEach(m =>
                {
                    //记录一下本地之前是否保存过
                    if (LocalUserMsgList.First(x => x.RID == user_id)?.Msgs.Any(c => c.ID == m.ID) != true)
                    {
                        LocalUserMsgList.First(x => x.RID == user_id)?.Msgs.Add(m);
                    }
                });
            }
            #endregion
            // The whole list, for all users, is serialized and written back.
            MK.TrySet("user_msgs", SerializationHelper.GetSerialization(LocalUserMsgList));
        }

        /// <summary>
        /// Must run before any method that reads or writes MK.
        /// </summary>
        public static void SetMmkv(Mmkv mk)
        {
            MK = mk;
        }
    }
}
