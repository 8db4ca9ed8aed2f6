/*
 * Adds content type, link, game name, an id and an accelerating flag to the base exposure record.
 */
namespace elvitro.PelteLio.Model
{
    public class BIContentExpose : BIExposeInfo
    {
        public string content_type { get; set; }

        public string content_link { get; set; }

        public string game_name { get; set; }

        public int id { get; set; }

        public bool is_accelerating { get; set; }
    }
}
