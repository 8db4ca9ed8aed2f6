/*
 * Builds analytics events for game acceleration, launch, install, acceleration errors, feedback,
 * clicks, node switches, traffic and per-interval game reports. Each constructor sets three
 * inherited VoEvent members in the same order: opevent gets a fixed event code, vo_params gets an
 * anonymous object serialized by SerializationHelper, and local_time_ms gets the local timestamp
 * as a string. Booleans are turned into 是/否 (yes/no) text and enums into their GetDescription text
 * before serialization, so the payload carries display text rather than raw values. Several events
 * also attach a business-object string that BIBusinessObjectHelper.Current builds from game and
 * node models. GameStartEvent, GameInsatll2 and GameInstall are declared inside GameAccEvent, so
 * outside code names them through it, for example GameAccEvent.GameInstall.
 */
using elvitro.NetService.Model;
using elvitro.PelteLio.Model;
using Newtonsoft.Json;

namespace elvitro.PelteLio
{
    /// <summary>
    /// Reports the acceleration state of one game, combining BIGameAcc fields with the exposure
    /// position and page taken from BIGameAccImportInfo.
    /// </summary>
    public class GameAccEvent : VoEvent
    {
        public GameAccEvent(BIGameAcc info,BIGameAccImportInfo accImportInfo)
        {
            this.opevent = "game_acc";
            // The after_node_* fields read the same info.name, info.ip and info.area as game_name,
            // node_ip and node_area, so both sides carry identical values here. acctual_acc_status
            // adds a readable label that AccStatusConverter derives from the raw info.status,
            // which is also sent unchanged as acc_status.
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                game_id = info.id,
                game_name = info.name,
                node_ip = info.ip,
                acc_status = info.status,
                node_area = info.area,
                after_node_game_name = info.name,
                after_node_ip = info.ip,
                after_node_area = info.area,
                is_succeed = info.is_succeed,
                failure_reason = info.failure_reason,
                handle_duration = info.handle_duration,
                speed_duration = info.speed_duration,
                expose_row=accImportInfo.expose_row,
                expose_column = accImportInfo.expose_column,
                action_type = accImportInfo.action_type,
                expose_site =accImportInfo.expose_site,
                current_page =accImportInfo?.current_page.GetDescription(),
                acctual_acc_status = AccStatusConverter(info.status),
                BusinessObject = BIBusinessObjectHelper.Current.GetBusinessObjectStr(info.bIGame, info.bINode)
            });
            // The timestamp is a separate member set after vo_params, so it is not inside the
            // serialized payload.
            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }

        /// <summary>
        /// Maps the raw status to a Chinese label for exactly three values: "starting", "started"
        /// and "stop". Any other value, including null, falls to the default branch, so both
        /// "accelerating" and null give 加速中.
        /// </summary>
        private string AccStatusConverter(string status) 
        {
            switch (status)
            {
                case "starting":
                    return "准备中";
                case "started":
                    return "开启";
                case "stop":
                    return "停止";
                default:
                    return "加速中";
            }
        }

        /// <summary>
        /// Reports a game launch: the path, how it was started, install and path checks, the
        /// exposure position and the node in use.
        /// </summary>
        public class GameStartEvent : VoEvent
        {
            public GameStartEvent(BIGameStart gameStart, BIGameAccImportInfo accImportInfo)
            {
                opevent = "game_start";

                // Values are read into locals first, turning the three booleans into 是/否 and the
                // start_type and start_situation enums into description text before the payload is
                // built.
                var game_name = gameStart.game_name;
                var start_path = gameStart.start_path;
                var start_type = gameStart.start_type.GetDescription();
                var is_local_path = gameStart.is_local_path ? "是" : "否";
                var is_default_path = gameStart.is_default_path ? "是" : "否";
                var is_local_install = gameStart.is_local_install ? "是" : "否";
                var start_situation = gameStart.start_situation.GetDescription();
                var expose_row = accImportInfo.expose_row;
                var expose_column = accImportInfo.expose_column;
                var action_type = accImportInfo.action_type;
                var expose_site = accImportInfo.expose_site;

                vo_params = SerializationHelper.GetSerialization(new
                {
                    game_name = game_name,
                    start_path = start_path,
                    start_type = start_type,
                    is_local_path = is_local_path,
                    is_default_path = is_default_path,
                    is_local_install = is_local_install,
                    start_situation = start_situation,
                    expose_row = expose_row,
                    expose_column = expose_column,
                    action_type = action_type,
                    expose_site = expose_site,
                    node_info = $"{gameStart.current_node?.IP}:{gameStart.current_node?.Port}",
                    node_area = gameStart.current_node?.Region,
                    current_page = accImportInfo.current_page.GetDescription(),
                    BusinessObject = BIBusinessObjectHelper.Current.GetBusinessObjectStr(gameStart.bIGame,gameStart.bINode)
                });

                local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
            }
        }

        /// <summary>
        /// Sends only the install URL, under its own event code, game_install_api2.
        /// </summary>
        public class GameInsatll2 : VoEvent
        {
            public GameInsatll2(string url)
            {
                this.opevent = "game_install_api2";
                this.vo_params = SerializationHelper.GetSerialization(new
                {
                    install_url = url       
                });
                local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
            }
        }


        public class GameInstall : VoEvent 
        {
            /// <summary>
            /// Only gameInfo, bIContentExpose and game_acquisition are required. With the defaults,
            /// the event reports a successful install with operation type BIGameInstallStatus.None,
            /// zero duration and an empty failure reason.
            /// </summary>
            public GameInstall(OPGameInfo gameInfo, 
                BIContentExpose bIContentExpose,
                BIGameAcquisitionType game_acquisition,
                BIGameInstallStatus bIGameInstall = BIGameInstallStatus.None,
                long kit_duration = 0, 
                bool success = true, 
                string failure_reason = "") 
            {
                this.opevent = "game_install";
                // frontpage_type and frontpage_location reuse the exposure row and column from
                // bIContentExpose. platform is fixed to "PC". The business object is built from a
                // new BIGame that carries only the game ID.
                this.vo_params = SerializationHelper.GetSerialization(new
                {
                    game_operation_type = bIGameInstall.GetDescription(),
                    game_acquisition = game_acquisition.GetDescription(),
                    install_duration = kit_duration,
                    game_name = gameInfo.Name,           
                    current_page  = bIContentExpose.current_page.GetDescription(),
                    frontpage_type = bIContentExpose.expose_row,
                    frontpage_location = bIContentExpose.expose_column,
                    failure_reason = failure_reason,                   
                    is_succeed = success?"是":"否",
                    platform = "PC",
                    BusinessObject=BIBusinessObjectHelper.Current.GetBusinessObjectStr(new BIGame() { ID = gameInfo?.ID })
                });

                this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
            }
        }
    }

    /// <summary>
    /// Reports an acceleration error with the game ID and name, the log path and an error type, all
    /// passed through as given strings.
    /// </summary>
    public class GameAccErrEvent : VoEvent
    {
        public GameAccErrEvent(string current_game_id, string current_game_name, string logpath, string err_type)
        {
            this.opevent = "game_acc_err";
            this.vo_params = SerializationHelper.GetSerialization(new { game_id = current_game_id,
                  game_name = current_game_name,
                  error_log = logpath,
                  error_type = err_type
            });
            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// Records the feedback question type with the game name, both sent unchanged.
    /// </summary>
    public class FeedBackAppEvent : VoEvent
    {
        public FeedBackAppEvent(string app_question_type, string current_game_name)
        {
            this.opevent = "feedback_app";
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                app_question_type = app_question_type,
                current_game_name = current_game_name
            });

            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    public class ClickEvent : VoEvent
    {
        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="button_name">按钮名称</param>
        public ClickEvent(string button_name) 
        {
            // The payload holds only the button name as a plain string, whereas ClickButtonEvent
            // sends described enum values.
            this.opevent = "click_event";
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                button_name = button_name
            });

            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    public class NodeStartChange : VoEvent
    {
        /// <summary>
        /// 节点切换事件
        /// </summary>
        /// <param name="button_name">按钮名称</param>
        public NodeStartChange(string game_id, string game_name, string node_ip, string node_area, string after_node_ip, string after_node_area, string button_name, bool is_succeed, string switch_failure_reason, bool is_current_acc, bool is_auto_change)
        {
            // Sends the node IP and area before and after the switch. The three flags become 是/否
            // text, so is_succeed false with is_auto_change true serializes as "否" and "是".
            this.opevent = "node_start_change";
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                game_id = game_id,
                game_name = game_name,
                node_ip = node_ip,
                node_area = node_area,
                after_node_ip = after_node_ip,
                after_node_area = after_node_area,
                button_name = button_name,
                is_succeed = is_succeed ? "是" : "否",
                switch_failure_reason = switch_failure_reason,
                is_current_acc = is_current_acc ? "是" : "否",
                is_auto_change = is_auto_change ? "是" : "否"
            });

            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// 游戏流量数据
    /// </summary>
    public class GameFlowEvent : VoEvent
    {        
        /// <summary>
        /// Copies all sixteen arguments into the payload under their own names, with no conversion,
        /// rounding or range checks.
        /// </summary>
        public GameFlowEvent(string game_id, string game_name, string node_ip, string node_area, long total_traffic, long game_total_traffic, long download_total_traffic, long limit_total_traffic,long current_total_traffic, long current_game_traffic, long current_download_traffic, long current_limit_traffic, double time_interval,int current_total_rate, string download_delay, string game_delay)
        {
            this.opevent = "game_flow_event";
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                game_id = game_id,
                game_name = game_name,
                node_ip = node_ip,
                node_area = node_area,
                total_traffic = total_traffic,
                game_total_traffic = game_total_traffic,
                download_total_traffic = download_total_traffic,
                limit_total_traffic = limit_total_traffic,
                current_total_traffic = current_total_traffic,
                current_game_traffic = current_game_traffic,
                current_download_traffic = current_download_traffic,
                current_limit_traffic = current_limit_traffic,
                time_interval = time_interval,
                current_total_rate = current_total_rate,
                download_delay = download_delay,
                game_delay = game_delay
            });

            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    public class GameBeat : VoEvent 
    {
        /// <summary>
        /// Sends the game and node from BIGameAcc with the caller's time_interval and the current
        /// protocol. The business object is built from the same bIGame and bINode pair that
        /// GameAccEvent uses.
        /// </summary>
        public GameBeat(BIGameAcc info,double time_interval) 
        {
            this.opevent = "game_beat";
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                game_name = info.name,
                node_ip = info.ip,
                node_area = info.area,
                time_interval = time_interval,
                current_protocol = info.currentProtocol,
                BusinessObject =BIBusinessObjectHelper.Current.GetBusinessObjectStr(info.bIGame,info.bINode)
            });
            local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }
}
