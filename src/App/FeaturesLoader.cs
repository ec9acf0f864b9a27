/*
 * Builds the list of enabled plugin definitions for the current host from a culture-specific
 * Features.xml, and answers single-plugin enabled queries from the same file. PopulatePlugins and
 * FeatureStatus both find the file through LocateFeaturesXml and pass it through Aes.DecryptFile
 * into a memory stream, whose contents are read as XML. PopulatePlugins hands each node to
 * PluginDefinition.FromXmlReader and keeps the non-null results in Plugins, while FeatureStatus
 * scans the attributes itself. Failures are logged and swallowed, so callers get an empty or
 * partial list, or false, rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WelbeLio.Localization;
using WelbeLio.Logger;
using WelbeLio.Utilities;

namespace WelbeLio.App
{
    public class FeaturesLoader
    {
        private const string XML_ELEMENT_PLUGIN = "Plugin";
        private const string XML_ATTRIBUTE_NAME = "Name";
        private const string XML_ATTRIBUTE_ENABLED = "Enabled";
        private const string FEATURES_FILE_NAME = "Features.xml";

        private readonly ILogger _logger;
        /// <summary>
        /// Filled only by ReadFeatures, which clears it first. Plugins exposes this same list
        /// instance, so callers see any later repopulation.
        /// </summary>
        private readonly List<PluginDefinition> _plugins = new List<PluginDefinition>();

        public FeaturesLoader(ILogger logger)
        {
            _logger = logger;
        }

        public List<PluginDefinition> Plugins {  get { return _plugins; } }

        #region Plugins Xml

        /// <summary>
        /// Populates the Plugin list
        /// </summary>
        public void PopulatePlugins()
        {            
            // A missing file leaves Plugins exactly as it was; it is not cleared.
            string path = LocateFeaturesXml();
            
            if (path != null)
            {
                // load xml
                try
                {
                    _logger.Log("Loading from " + path, Category.Debug, Priority.Low);
                    var memoryStream = new MemoryStream();
                    Aes.DecryptFile(path, ref memoryStream);
                    if (memoryStream != null)
                    {
                        var streamReader = new StreamReader(memoryStream);
                        ReadFeatures(streamReader);
                        streamReader.Close();
                    }
                }
                catch (Exception)
                {
                    _logger.Log("Failed to populate Plugins " + path, Category.Debug, Priority.Low);
                }
            }
        }

        public string LocateFeaturesXml()
        {
            // create path to the culture-specific file
            var localization = AppCore.ApplicationService.GetInstanceOf<ILocalizationSupport>();
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // E.g. a base directory of C:\App and a language path of en-US give
            // C:\App\en-US\Features.xml. Null is returned when that file does not exist.
            path = Path.Combine(path, localization.GetLangPath());
            path = Path.Combine(path, FEATURES_FILE_NAME);
            if (File.Exists(path))
            {
                return path;
            }
            return null;
        }

        // Xml gets read in here.
        private void ReadFeatures(StreamReader stream)
        {
            // The list is cleared before reading, so an XML error part-way through leaves only the
            // plugins read before it.
            Plugins.Clear();
            if (stream != null)
            {
                try
                {
                    XmlReader reader = XmlReader.Create(stream);

                    while (reader.Read())
                    {
                        // FromXmlReader returns null for nodes not named Plugin and for disabled
                        // or host-excluded plugins. For an enabled plugin it advances the reader
                        // through the plugin's children, so this loop resumes after that plugin.
                        PluginDefinition definition = PluginDefinition.FromXmlReader(reader);
                        if (definition != null)
                        {
                            Plugins.Add(definition);
                        }
                    }
                }
                catch
                {
                    _logger.Log("ReadFeatures exception", Category.Exception, Priority.Normal);
                }
            }
        }

        #endregion

        #region Tools

        /// <summary>
        /// Checks the feature status for selecting plugins in the navigation - defaults to false
        /// </summary>
        public bool FeatureStatus(string pluginName)
        {
            // Rereads the file on every call instead of using Plugins, so plugins that
            // PopulatePlugins filtered out by host are still answered from the file.
            bool status = false;
            try
            {
                string path = LocateFeaturesXml();
                if ( path != null)
                {                    
                    var memoryStream = new MemoryStream();
                    Aes.DecryptFile(path, ref memoryStream);
                    var streamReader = new StreamReader(memoryStream);
                    XmlReader reader = XmlReader.Create(streamReader);

                    while (reader.Read())
                    {
                        // The loop does not stop at a match, so the last matching Plugin element
                        // decides the result.
                        if (reader.Name == XML_ELEMENT_PLUGIN)
                        {
                            string name = reader[XML_ATTRIBUTE_NAME];
                            if (string.Equals(name, pluginName))
                            {
                                string attribute = reader[XML_ATTRIBUTE_ENABLED];
                                if (attribute == null)
                                {
                                    attribute = false.ToString();
                                }

                                // A missing Enabled attribute reads as false. A value that
                                // bool.Parse rejects throws; the exception is logged below and
                                // status keeps its previous value.
                                status = bool.Parse(attribute);
                            }
                        }
                    }
                    streamReader.Close();
                }
            }
            catch
            {
                _logger.Log("FeatureStatus exception", Category.Exception, Priority.Normal);
            }

            return status;
        }

        #endregion
    }
}
