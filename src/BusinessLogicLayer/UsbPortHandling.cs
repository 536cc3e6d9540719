/*--------------------------------------------------------------------------------*/
/*
 * Description: This file contain description of  business logic  object UsbPortHandling
 * used to differentiate  port of  various device  connecting to pc
 */
/*--------------------------------------------------------------------------------*/
using System;
using Microsoft.Win32;
using System.Diagnostics;
using USB_link.Properties;

namespace USB_link.BusinessLogicLayer
{
    /// <summary>
    /// Looks up which COM port Windows assigned to one specific USB device and checks it against
    /// the port the user saved in the settings.
    /// </summary>
    class UsbPortHandling
    {
       
        /// <summary>
        /// Reads the PortName value under the registry key for one fixed device instance (vendor
        /// and product ids in the path, instance 0001). It returns "" when the key or value is
        /// missing, or when opening the key throws.
        /// </summary>
        public static string GetUsbConnectedPortNummerFraComputer()
        {



            RegistryKey rk = null;
            // Starts as "" so that a missing key or a caught exception still returns an empty
            // string rather than null.
            object testValue = "";
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(
                                    @"SYSTEM\CurrentControlSet\Enum\USB\VID_10C4&PID_8506\0001\Device Parameters",
                                    false);
                if (rk != null)
                {
                    // The second argument makes GetValue return "" instead of null when PortName
                    // is absent.
                    testValue = rk.GetValue("PortName", "");
                    rk.Close();
                }
            }
            catch (Exception ex)
            {

                Debug.WriteLine("GetUsbConnectedPortNummerFraComputer: " + ex.Message.ToString() + "\n");

            }

            // ToString turns the registry object into text, e.g. "COM4".
            return testValue.ToString();   //testValue to get the port no
        }
        public static string GetUsbConnectedPortNummerFraSetting()
        {
            return Settings.Default.comPort;
        }

        /// <summary>
        /// Returns true when the setting is exactly "Auto" (case-sensitive), or when both port
        /// names match ignoring case. For example, registry "com3" against setting "COM3" gives
        /// true. A setting of "auto" is not treated as Auto and is compared as a port name. An
        /// empty registry result matches only an empty setting.
        /// </summary>
        public static bool CompareCompAndSettingPortNummer()
        {
            String compPort = GetUsbConnectedPortNummerFraComputer();
            String comPortFromSetting = GetUsbConnectedPortNummerFraSetting();

            if (comPortFromSetting == "Auto")
                return true;
            else if (compPort.ToUpper() == comPortFromSetting.ToUpper())
                return true;
            else
                return false;
        }
    }
}
