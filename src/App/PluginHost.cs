/*
 * Parses a Host element of the features XML into a pair of host process and plugin aspect, for use
 * by PluginDefinition.
 */
using System;
using System.Xml;
using WelbeLio.Logger;

namespace WelbeLio.App
{
    public class PluginHost
    {
        private const string XML_ELEMENT_HOST = "Host";
        private const string XML_ATTRIBUTE_PROCESS = "Process";
        private const string XML_ATTRIBUTE_ASPECT = "Aspect";
        
        public VCHostProcess HostProcess { get; set; }
        public VCPluginAspect Aspect { get; set; }

        public static PluginHost FromXmlReader(XmlReader reader)
        {
            // Nodes not named Host yield null, so callers can pass every node through.
            if (reader.Name != XML_ELEMENT_HOST) return null;

            PluginHost host = null;

            try
            {
                string aspectString = string.Empty;
                string processString = reader[XML_ATTRIBUTE_PROCESS];
                // Aspect is read only when the element has exactly two attributes. Otherwise
                // aspectString stays empty, parsing fails and Aspect keeps its enum default.
                if (reader.AttributeCount == 2)
                {
                    aspectString = reader[XML_ATTRIBUTE_ASPECT];
                }

                host = new PluginHost();
                VCHostProcess hostProcess;
                // A missing or unparsable Process likewise leaves HostProcess at its enum default
                // instead of failing.
                if (Enum.TryParse(processString, out hostProcess))
                {
                    host.HostProcess = hostProcess;
                }

                VCPluginAspect aspect;
                if (Enum.TryParse(aspectString, out aspect))
                {
                    host.Aspect = aspect;
                }
            }
            catch (Exception exc)
            {
                var logger = AppCore.ApplicationService.GetInstanceOf<ILogger>();
                logger.Log("Failed to parse features - could not create plugin host!", Category.Exception, Priority.High);
                logger.Log(exc.Message, Category.Exception, Priority.High);
            }

            return host;
        }
    }
}
