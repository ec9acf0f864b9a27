/*
 * Keeps plugin settings in one process-wide dictionary keyed "<plugin>.<setting>", filled from XML
 * by the static FromXmlReader and read or overwritten through the shared MEF export; since
 * Settings is static, every instance and the static loader see the same values.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WelbeLio.Logger;
using System.ComponentModel.Composition;

namespace WelbeLio.App
{
  [Export(typeof(IConfigManager))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class ConfigManager : IConfigManager
  {
    private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
    private const string XML_ATTRIBUTE_VALUE = "Value";
    private const string XML_ELEMENT_CONFIG_OPTION = "ConfigOptions";
    /// <summary>
    /// Reads from the reader's current position until the closing ConfigOptions element or the end;
    /// each node with a Value attribute is stored under "&lt;pluginName&gt;.&lt;node name&gt;",
    /// later duplicates overwriting earlier ones. Example: &lt;Timeout Value="30"/&gt; for plugin
    /// "P" sets "P.Timeout" to "30". Any exception is logged, stops reading and keeps entries
    /// already stored.
    /// </summary>
    public static void FromXmlReader(XmlReader reader, string pluginName)
    {
      if (reader != null)
      {
        try
        {
          while (reader.Read())
          {
            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEMENT_CONFIG_OPTION)
            {
              break;
            }
            string key = string.Format("{0}.{1}", pluginName, reader.Name);
            string value = reader[XML_ATTRIBUTE_VALUE];
            if (value != null)
            {
              Settings[key] = value;
            }
          }
        }
        catch
        {
          var logger = AppCore.ApplicationService.GetInstanceOf<WelbeLio.Logger.ILogger>();
          logger.Log("FromXmlReader exception", Category.Exception, Priority.Normal);
        }
      }
    }
    public void SetConfig(string pluginName, string configName, string configValue)
    {
      var key = string.Format("{0}.{1}", pluginName, configName);
      Settings[key] = configValue;
    }
    /// <summary>
    /// Returns defaultValue, null unless given, only when the key was never set; a stored empty
    /// string is returned as is.
    /// </summary>
    public string GetConfig(string pluginName, string configName, string defaultValue = null)
    {
      var key = string.Format("{0}.{1}", pluginName, configName);
      if (!Settings.ContainsKey(key))
      {
        return defaultValue;
      }
      return Settings[key];
    }
  }
}
