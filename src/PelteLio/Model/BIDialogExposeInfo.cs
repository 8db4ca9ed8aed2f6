/*
 * Exposure record for a shown dialog, holding its name and type on top of the base fields.
 */
namespace elvitro.PelteLio.Model
{
    public class BIDialogExposeInfo: BIExposeInfo
    {
        public BIDialogExposeInfo(BIAppPage _currentPage, BIShowWindowType _dialog_name, BIDialogType _dialog_type)
        {
            current_page = _currentPage;
            dialog_name = _dialog_name;
            dialog_type = _dialog_type;
        }

        public BIShowWindowType dialog_name { get; set; }

        /// <summary>
        /// The class has only one constructor, and it assigns dialog_type after this initializer
        /// runs.
        /// </summary>
        public BIDialogType dialog_type { get; set; } = BIDialogType.dialog_win;
      
    }
}
