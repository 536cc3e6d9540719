/*
 * Declares how localized string tables are built per culture and fetched for the configured
 * language, separately for messages and interface.
 */
using System;
using System.Collections;

namespace USB_link.SprogPakke
{
    public interface ISprogPakke
    {
        string[] Get_language_table_for_Messages();
        bool Create_international_Messages();
        bool Create_International_Interface();
        string[] Get_language_table_for_interface();
        Hashtable Create_and_Get_language_table(String nameOfSheet);
    }
}
