using elvitro.PelteLio.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace elvitro.PelteLio
{
    public class BIBusinessObjectHelper
    {
        private static readonly Lazy<BIBusinessObjectHelper> _instance = new Lazy<BIBusinessObjectHelper>(() => new BIBusinessObjectHelper());

        public static BIBusinessObjectHelper Current => _instance.Value;

        /// <summary>
        /// The game under "game" and the node under "node", each in a list of one; a null game or
        /// node is left out.
        /// </summary>
        public string GetBusinessObjectStr(BIGame game, BINode node = null)
        {
            var business = new JObject();
            if (game != null)
            {
                business.Merge(JObject.FromObject(new BIGameEntity() { BIGames = new List<BIGame>() { game } }));
            }
            if (node != null)
            {
                business.Merge(JObject.FromObject(new BINodeEntity() { BINodes = new List<BINode>() { node } }));
            }
            return SerializationHelper.GetSerialization(business);
        }
    }
}
