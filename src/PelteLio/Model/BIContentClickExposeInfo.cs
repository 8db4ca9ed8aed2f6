/*
 * Builds a content-click exposure record from a click type, page, site, content type, grid
 * position, an optional game and a link.
 */
using elvitro.NetService.Model;

namespace elvitro.PelteLio.Model
{
    public class BIContentClickExposeInfo : BIContentExpose
    {
        public BIClickType click_type { get; set; }

        /// <summary>
        /// Row and column default to "1". A null gameInfo still creates a BIGame, but its ID is
        /// null and game_name is null.
        /// </summary>
        public BIContentClickExposeInfo(BIClickType click_type,BIAppPage biCurrent_page, BIExposureSite bIExposureSite, BIContentType bIContentType, bool is_accelerating, string expose_row = "1", string expose_column = "1", OPGameInfo gameInfo = null, string content_link = "")
        {
            this.click_type = click_type;
            this.current_page = biCurrent_page;
            // Site and content type are stored as the strings GetDescription returns, not as the
            // enum values.
            this.expose_site = bIExposureSite.GetDescription();
            this.content_type = bIContentType.GetDescription();
            this.expose_row = expose_row;
            this.expose_column = expose_column;
            this.bIGame = new BIGame() { ID = gameInfo?.ID };
            this.content_link = content_link;
            this.game_name = gameInfo?.Name;
            this.is_accelerating = is_accelerating;
        }
    }
}
