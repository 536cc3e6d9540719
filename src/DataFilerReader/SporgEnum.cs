/*--------------------------------------------------------------------------------*/
/*
 * Description: This file contain all of the emumerator  that help readin EXCEL sfor retriving
 * localized data
 */
/*-------------------------------------------------------------------------------*/

namespace USB_link.DataFilerReader
{
    /// <summary>
    /// Enum order gives each language its integer value; reordering it changes those values
    /// wherever they are stored or cast.
    /// </summary>
    public enum Sprog
    {
        English, Dansk,French,Spanish,German,Swedish,Polish
    }
    /// <summary>
    /// The ToString() of these names is passed as a sheet name; renaming a member changes that
    /// string.
    /// </summary>
    public enum ExcelFileSheetNames
    {
        Main_window_Interface,      //Main Window Interface
        Main_window_Messages,       //Main Window Messages
        OptionDialog_Interface,     //Option Dialog Interface
        OptionDialog_Messages,      //Option Dialog Messages
        AboutBox1_Interface,         //About Box 1 Interface
        AboutBox1_Messages,         //About Box 1 Messages
        ProgramSprogPakke_Interface,    // ProgramSprogPakke Interface
        ProgramSprogPakke_Messages,        // ProgramSprogPakke message
        LogTransfere_Interface,          // LogTransfere Interface
        LogTransfere_Messages              //LogTransfere Messages
    }
    public class SporgEnum
    {
        public SporgEnum() { }
    }
}
