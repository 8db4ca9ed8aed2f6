/*
 * Builds the keyword-search analytics event. The keyword is sent both as keyword_search and as
 * expose_location, the two flags become 是/否, research_type is a fixed label, and the timestamp is
 * added last.
 */
using elvitro.PelteLio.Model;

namespace elvitro.PelteLio
{
    public class Research : VoEvent
    {
        public Research(string keyword_search,bool is_succeed, bool is_research_none, string errmsg, string result_count)
        {
            this.opevent = "research";
            // research_result follows is_research_none, not is_succeed. So a successful search
            // with no hits sends is_succeed "是" and research_result "是".
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                keyword_search = keyword_search,
                expose_location = keyword_search,
                is_succeed = is_succeed ? "是" : "否",
                is_research_none = is_research_none ? "是" : "否",
                research_type = "关键字搜索",
                research_result= is_research_none ?"是" : "否",
                failure_reason = errmsg,
                result_count = result_count
            });

            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }
}
