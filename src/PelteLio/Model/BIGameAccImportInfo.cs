/*
 * Exposure record that adds a free-text action_type to the base fields.
 */
namespace elvitro.PelteLio.Model
{
    public class BIGameAccImportInfo : BIExposeInfo
    {
        public string action_type { get; set; }

    }
}
