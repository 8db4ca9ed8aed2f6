/*
 * Pairs a list of VoEvent records with the user info they belong to, and can test whether another
 * object describes the same user by Rid and IsAdult.
 */
using System.Collections.Generic;
using elvitro.NetService.Model;
using elvitro.PelteLio.Model;

namespace elvitro.PelteLio
{
    public class RetryEntity
    {
        public OPUserInfo oPUserInfo { get; set; }  
        public List<VoEvent> Events { get; set; }

        /// <summary>
        /// Two nulls count as equal. The argument must be exactly OPUserInfo, so a subclass fails
        /// the GetType check. After that, only Rid and IsAdult are compared and other fields are
        /// ignored.
        /// </summary>
        public bool UserInfoEquals(object obj) 
        {
            if (oPUserInfo == null && obj == null) return true;
            else if (oPUserInfo == null && obj != null) return false;
            else if (oPUserInfo != null && obj == null) return false;
            else if (obj.GetType() != typeof(OPUserInfo)) return false;
            else
            {
                var oPUserInfo2 = obj as OPUserInfo;
                return oPUserInfo.Rid == oPUserInfo2.Rid && oPUserInfo.IsAdult == oPUserInfo2.IsAdult;
            }
        }
    }
}
