/*
 * Base exposure record for the button, dialog, content and import records. It holds page, site,
 * grid position, game, entry way, previous page and game name.
 */
namespace elvitro.PelteLio.Model
{
    public class BIExposeInfo
    {
        public BIAppPage current_page { get; set; }
        public string expose_site { get; set; }
        public string expose_row { get; set; }
        public string expose_column { get; set; }
        public BIGame bIGame { get; set; }
        public BIPageEnterWay enter_way { get; set; } = BIPageEnterWay.page_switch;//主页默认跳转
        public BIAppPage front_page { get; set; }        
        public string game_name { get; set; }
    }
}
