/*
 * Builds page-level analytics events for content exposure, button clicks, content clicks, dialog
 * display and page views. Each constructor reads one info model, turns its enums into description
 * text and, where present, booleans into 是/否, serializes the result into vo_params with
 * SerializationHelper, and then stamps local_time_ms. The exposure, content-click and page-view
 * events also attach a business-object string from BIBusinessObjectHelper.Current for the game
 * involved.
 */
using elvitro.PelteLio.Model;
using System.Linq;

namespace elvitro.PelteLio
{
    /// <summary>
    /// 内容曝光，记录展示的游戏数据
    /// </summary>
    public class ContentExpose : VoEvent
    {        
        public ContentExpose(BIContentExpose info)
        {
            this.opevent = "content_expose";
            // The business object comes from a new BIGame whose ID is info.id converted to text,
            // so only that ID reaches GetBusinessObjectStr. Position, content type and link pass
            // through raw.
            this.vo_params = SerializationHelper.GetSerialization(new {
                current_page= info.current_page.GetDescription(),
                expose_site= info.expose_site,
                expose_row=info.expose_row,
                expose_column= info.expose_column,
                content_type= info.content_type,
                content_link= info.content_link,
                game_name=info.game_name,
                is_accelerating = info.is_accelerating?"是":"否",
                BusinessObject = BIBusinessObjectHelper.Current.GetBusinessObjectStr(new BIGame() { ID=info.id.ToString()})
            });

            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public class ClickButtonEvent : VoEvent
    {
        /// <summary>
        /// 点击
        /// </summary>
        public ClickButtonEvent(BIButtonExposeInfo info)
        {
            this.opevent = "click_button";
            var current_page = info.current_page.GetDescription();
            var button_name = info.button_name.GetDescription();
            // A dialog_name of BIShowWindowType.None is sent as an empty string instead of the
            // description of None.
            var dialog_name = info.dialog_name == BIShowWindowType.None ? string.Empty : info.dialog_name.GetDescription();            
            var button_function = info.button_function.GetDescription();
            // If info.save_function is null, save_function stays null. Otherwise each element maps
            // to its description text. Select is deferred, so the descriptions are produced when
            // the sequence is enumerated during serialization.
            var save_function = info.save_function?.ToList().Select(x => x.GetDescription());

            this.vo_params = SerializationHelper.GetSerialization(new
            {
                current_page = current_page,
                button_name = button_name,
                dialog_name = dialog_name,
                button_function = button_function,
                save_function = save_function
            });

            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// 游戏内容点击
    /// </summary>
    public class ContentClickEvent : VoEvent
    {
        /// <summary>
        /// 游戏内容点击
        /// </summary>
        public ContentClickEvent(BIContentClickExposeInfo info)
        {
            this.opevent = "content_click";

            // Only current_page and click_type go through GetDescription. Position, content and
            // game name pass through raw, and the business object is built directly from
            // info.bIGame.
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                current_page = info.current_page.GetDescription(),
                expose_site = info.expose_site,
                expose_row = info.expose_row,
                expose_column = info.expose_column,
                content_type = info.content_type,
                content_link = info.content_link,
                click_type = info.click_type.GetDescription(),
                game_name = info.game_name,
                BusinessObject= BIBusinessObjectHelper.Current.GetBusinessObjectStr(info?.bIGame),
                is_accelerating = info.is_accelerating ? "是" : "否"
            });

            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// 弹窗展示
    /// </summary>
    public class DialogShowEvent : VoEvent
    {
        /// <summary>
        /// 弹窗展示
        /// </summary>
        public DialogShowEvent(BIDialogExposeInfo info)
        {
            // All three fields are enum descriptions. Unlike ClickButtonEvent, a None dialog name
            // gets no special case here.
            this.opevent = "dialog_show";
            vo_params = SerializationHelper.GetSerialization(new
            {
                current_page = info.current_page.GetDescription(),
                dialog_name = info.dialog_name.GetDescription(),
                dialog_type = info.dialog_type.GetDescription()
            });
            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }

    /// <summary>
    /// 页面浏览，记录页面的进入行为
    /// </summary>
    public class PageViewEvent : VoEvent
    {
        /// <summary>
        /// 页面浏览，记录页面的进入行为
        /// </summary>
        public PageViewEvent(BIExposeInfo info)
        {
            this.opevent = "page_view";
            // front_page and enter_way are sent as description text like current_page, and the
            // business object is built from info.bIGame.
            this.vo_params = SerializationHelper.GetSerialization(new
            {
                current_page = info.current_page.GetDescription(),
                front_page = info.front_page.GetDescription(),
                enter_way = info.enter_way.GetDescription(),
                game_name = info.game_name,
                BusinessObject = BIBusinessObjectHelper.Current.GetBusinessObjectStr(info?.bIGame)
            });

            this.local_time_ms = elvitro.ToolKit.Utils.TimeHelper.GetLocalTimestamp().ToString();
        }
    }
}
