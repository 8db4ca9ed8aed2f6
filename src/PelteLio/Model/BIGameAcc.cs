/*
 * Records one game acceleration attempt. The constructor flattens the game, its node and the
 * outcome into text and number fields. It also fills the base game and node references.
 */
using elvitro.NetService.Model;

namespace elvitro.PelteLio.Model
{
    //游戏加速
    public class BIGameAcc : BIObBase
    {
        public string id { get; set; }//游戏id

        public string name { get; set; }//游戏名

        public string ip { get; set; }//加速节点ip

        public string status { get; set; }//加速启动：开始，终止加速

        public string area { get; set; } //加速节点所属地区

        public string is_succeed { get; set; }//是否加速成功

        public string failure_reason { get; set; }//失败原因

        public int handle_duration { get; set; }//加速请求响应时长，单位ms

        public long speed_duration { get; set; }//加速耗时，单位ms

        public int currentProtocol { get; set; }//加速协议类型，0-自动，1-用户指定
        public BIGameAcc(OPGameInfo game_info, GameNodeInfo node_info, string _status, string _area,
            bool _is_succeed, string _failure_reason, int _handle_duration, long _speed_duration, int _currentProtocol = 0)
        {
            //生成脏数据但是可以转换string
            int.TryParse(game_info?.ID, out int game_id);

            this.id = game_info?.ID;
            this.name = game_info?.Name;
            // When node_info is null, both IP and Port are null, so the result is a bare ":".
            this.ip = $"{node_info?.IP}:{node_info?.Port}";
            this.status = _status;
            this.area = _area;
            // The flag is stored as one of two fixed words rather than as a bool.
            this.is_succeed = _is_succeed ? "成功" : "失败";
            this.failure_reason = _failure_reason;
            this.handle_duration = _handle_duration;
            this.speed_duration = _speed_duration;
            // Uses the parsed number, not the raw text kept in id. An ID of "42" gives "42", but a
            // null or non-numeric ID fails TryParse and gives "0".
            this.bIGame = new BIGame() { ID = game_id.ToString() };
            // A null node gives an empty string here instead of a null ID.
            this.bINode = new BINode() { ID = node_info == null ? "" : node_info.ID.ToString() };
            this.currentProtocol = _currentProtocol;
        }
    }
}
