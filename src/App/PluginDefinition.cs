/*
 * Represents one plugin entry from the features XML: its name, its enabled flag, the host
 * processes it is limited to or excluded from, and the paths of its PL and BL assemblies.
 * FromXmlReader builds a definition from a reader positioned on a Plugin element and reads host
 * and configuration children through ReadPluginOptionals. It drops the definition when the plugin
 * is disabled or when ValidatePluginHosts rejects the current AppCore.HostProcess. The assembly
 * paths are worked out lazily from the Hosts list and cached per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WelbeLio.Logger;

namespace WelbeLio.App
{
    public class PluginDefinition
    {
        private const string XML_ELEMENT_PLUGIN = "Plugin";
        private const string XML_ATTRIBUTE_NAME = "Name";
        private const string XML_ATTRIBUTE_ENABLED = "Enabled";

        private const string XML_ELEMENT_PLUGIN_HOSTS = "PluginHosts";
        private const string XML_ELEMENT_PLUGIN_HOSTS_INCLUSIVE = "Inclusive";

        private const string XML_ELEMENT_CONFIG_OPTIONS = "ConfigOptions";

        public string PluginName { get; set; }
        public bool PluginEnabled { get; set; }
        /// <summary>
        /// Set from the PluginHosts Inclusive attribute. It decides whether ValidatePluginHosts
        /// treats Hosts as an allow list or a deny list.
        /// </summary>
        protected bool HostInclusive { get; set; }

        private string _pluginsPath;
        /// <summary>
        /// The base directory plus Plugins, computed on first use and cached.
        /// </summary>
        private string PluginsPath
        { 
            get 
            {
                if (string.IsNullOrEmpty(_pluginsPath))
                {
                    _pluginsPath = AppDomain.CurrentDomain.BaseDirectory;
                    _pluginsPath = Path.Combine(_pluginsPath, "Plugins");
                }
                return _pluginsPath;
            }
        }

        public readonly List<PluginHost> Hosts = new List<PluginHost>();

        private string _fullNameBL = string.Empty;
        public string FullNamePL
        {
            get
            {
                // string.Empty marks "not computed yet". A null result is cached as well, because
                // null is not equal to string.Empty.
                if (_fullNamePL == string.Empty)
                {
                    // Only entries that name the current host process with aspect PL or Both
                    // count. HostInclusive is not consulted here.
                    bool found = Hosts.Where(h => h.HostProcess == AppCore.HostProcess && (h.Aspect == VCPluginAspect.PL || h.Aspect == VCPluginAspect.Both)).Any();
                    if (found || Hosts.Count == 0)
                    {
                        // E.g. PluginName Foo gives Plugins\Foo\FooPL.dll under the base
                        // directory.
                        _fullNamePL = Path.Combine(PluginsPath, string.Format(@"{0}\{0}PL.dll", PluginName));
                    }
                    else
                    {
                        _fullNamePL = null;
                    }
                }
                return _fullNamePL;
            }
        }

        private string _fullNamePL = string.Empty;
        public string FullNameBL
        {
            get
            {
                if (_fullNameBL == string.Empty)
                {
                    bool found = Hosts.Where(h => h.HostProcess == AppCore.HostProcess && (h.Aspect == VCPluginAspect.BL || h.Aspect == VCPluginAspect.Both)).Any();
                    if (found || Hosts.Count == 0)
                    {
                        _fullNameBL = Path.Combine(PluginsPath, string.Format(@"{0}\{0}BL.dll", PluginName));
                        if (!File.Exists(_fullNameBL))
                        {
                            // Falls back to the MockBL assembly when the BL one is absent, without
                            // checking that the fallback file exists.
                            _fullNameBL = Path.Combine(PluginsPath, string.Format(@"{0}\{0}MockBL.dll", PluginName));
                        }
                    }
                    else
                    {
                        _fullNameBL = null;
                    }
                }
                return _fullNameBL;
            }
        }

        public static PluginDefinition FromXmlReader(XmlReader reader)
        {
            PluginDefinition definition = null;

            // Closing Plugin tags also match this name. They have no attributes, so Enabled reads
            // as false and null is returned.
            if (reader.Name == XML_ELEMENT_PLUGIN)
            {
                try
                {
                    string pluginName = reader[XML_ATTRIBUTE_NAME];
                    string attribute = reader[XML_ATTRIBUTE_ENABLED];
                    if (attribute == null)
                    {
                        attribute = false.ToString();
                    }
                    // If bool.Parse rejects the Enabled text, it throws before the assignment, so
                    // definition stays null and null is returned after logging.
                    definition = new PluginDefinition { PluginName = pluginName, PluginEnabled = bool.Parse(attribute) };

                    if (!definition.PluginEnabled)
                    {
                        // A disabled plugin returns before its children are read. The reader stays
                        // on its start tag, and the caller walks on from there.
                        return null;
                    }

                    ReadPluginOptionals(reader, definition);

                    if (!ValidatePluginHosts(definition))
                    {
                        return null;
                    }
                }
                catch (Exception exc)
                {
                    // An exception thrown after the definition is built, such as one from
                    // ValidatePluginHosts, is logged here, and the already built definition is
                    // still returned.
                    var logger = AppCore.ApplicationService.GetInstanceOf<ILogger>();
                    logger.Log("Failed to parse features - could not create plugin definition!", Category.Exception, Priority.High);
                    logger.Log(exc.Message, Category.Exception, Priority.High);
                }
            }

            return definition;
        }

        private static void ReadPluginOptionals(XmlReader reader, PluginDefinition definition)
        {
            // A self-closing Plugin element has no children to read. Otherwise the reader is
            // advanced up to the matching Plugin end tag.
            if (!reader.IsEmptyElement)
            {
                try
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEMENT_PLUGIN)
                        {
                          break;
                        }
                        
                        if (reader.Name == XML_ELEMENT_PLUGIN_HOSTS && !reader.IsEmptyElement)
                        {  
                            // A missing Inclusive attribute means inclusive. Any value other than
                            // True, in any letter case, means exclusive.
                            var hostInclusive = reader.GetAttribute(XML_ELEMENT_PLUGIN_HOSTS_INCLUSIVE) ?? "True";
                            definition.HostInclusive = hostInclusive.Equals("True", StringComparison.OrdinalIgnoreCase);
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEMENT_PLUGIN_HOSTS)
                                {
                                    break;
                                }
                                  
                                // Nodes inside PluginHosts that are not Host elements come back
                                // null and are skipped.
                                var host = PluginHost.FromXmlReader(reader);
                                if (host != null)
                                {                          
                                    definition.Hosts.Add(host);
                                }
                            }
                        }

                        if (reader.Name == XML_ELEMENT_CONFIG_OPTIONS && !reader.IsEmptyElement)
                        {
                            // the options are read from the next element on
                            do
                            {
                                // The ConfigOptions start tag itself is passed first, then each
                                // following node until the ConfigOptions end tag.
                                ConfigManager.FromXmlReader(reader, definition.PluginName);
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEMENT_CONFIG_OPTIONS)
                                {
                                    break;
                                }
                            } while (reader.Read());
                        }
                    }
                }
                catch
                {
                    // Failures are only logged. The definition keeps any hosts read so far and
                    // still goes on to host validation.
                    var logger = AppCore.ApplicationService.GetInstanceOf<ILogger>();
                    logger.Log("ReadPluginOptionals exception", Category.Exception, Priority.Normal);
                }
            }
        }

        private static bool ValidatePluginHosts(PluginDefinition definition)
        {
            // No hosts listed means the plugin is allowed in every host. E.g. with Hosts listing
            // only A and current host B, an inclusive list rejects the plugin and an exclusive
            // list accepts it.
            if (definition.Hosts.Count == 0)
            {
                return true;
            }

            if (definition.HostInclusive)
            {
                if (definition.Hosts.Any(host => AppCore.HostProcess == host.HostProcess))
                {
                    return true;
                }
            }
            else
            {
                if (definition.Hosts.Any(host => AppCore.HostProcess == host.HostProcess))
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        public void ToXmlWriter(XmlWriter writer)
        {
            if (writer != null)
            {
                // Writes only Name and Enabled; hosts and configuration options are not written. A
                // null writer writes nothing.
                writer.WriteStartElement(XML_ELEMENT_PLUGIN);
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME, PluginName);
                writer.WriteAttributeString(XML_ATTRIBUTE_ENABLED, PluginEnabled.ToString());
                writer.WriteEndElement();
            }
        }
    }
}
