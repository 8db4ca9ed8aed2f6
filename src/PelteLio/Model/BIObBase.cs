/*
 * Base for records that carry a game reference and a node reference.
 */
namespace elvitro.PelteLio.Model
{
    public class BIObBase
    {
        public BIGame bIGame { get; set; }

        public BINode bINode { get; set; }
    }
}
