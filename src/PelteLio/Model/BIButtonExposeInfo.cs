/*
 * Exposure record for a button in a dialog. The constructor copies the page, dialog, button, the
 * button's function and any saved settings onto the base exposure fields.
 */
namespace elvitro.PelteLio.Model
{
    public class BIButtonExposeInfo: BIExposeInfo
    {
        /// <summary>
        /// save_function is a params array, so a call with no trailing settings stores an empty
        /// array.
        /// </summary>
        public BIButtonExposeInfo(BIAppPage _currentPage, BIShowWindowType _dialogName, BIControlType _buttonName, BIControlFunType _buttonFun, params BIAppSettingConfigType[] _save_function) 
        {
            current_page = _currentPage;
            dialog_name = _dialogName;
            button_name = _buttonName;
            button_function = _buttonFun;
            save_function = _save_function;
        }

        public BIShowWindowType dialog_name { get; set; }     
        public BIControlType button_name { get; set; }
        public BIControlFunType button_function { get; set; }

        public BIAppSettingConfigType[] save_function { get; set; }
    }
}
