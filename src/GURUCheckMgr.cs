/*
 * Reads one feature setting from the registered config manager and reports whether it is switched
 * on.
 */
using System;
using WelbeLio.App;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Windows;
using System.Xml.Serialization;


namespace WelbeLio
{
    public class GURUCheckMgr
    {
        public static Boolean GURUIsEnbale()
        {
            Boolean result = false;
            string enable = string.Empty;
            // With no config manager registered, enable stays empty, so the result is false.
            IConfigManager configMgr = AppCore.ApplicationService.GetInstanceOf<IConfigManager>();
            if (null != configMgr)
            {
                enable = configMgr.GetConfig(MiteVelStrings.MANAGEMYUPDATE_FEATURE_NAME, MiteVelStrings.CONFIGOPTINOS_VALUE, "false");
            }
            // Lowercasing first means "True" or "TRUE" also enable; the "false" default and any
            // other value do not.
            if (String.Equals(enable.ToLower(), "true"))
            {
                result = true;
            }
            return result;
        }
    }
}
