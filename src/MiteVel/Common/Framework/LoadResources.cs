/*
 * Merges one style dictionary into the running WPF application's resources, chosen by the system
 * high-contrast setting. It can read loose XAML from a View\Styles folder under the current
 * directory, or reference a compiled resource dictionary in the WelbeLio assembly. A WPF
 * Application must exist, since the dictionary is added to Application.Current.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media;
using WelbeLio;
using WelbeLio.APIs;
using WelbeLio.App;
using System.Windows.Automation.Peers;
using System.IO.Compression;
using WelbeLio.Localization;
using System.Windows.Interop;


namespace MiteVel.Common.Framework
{
    public class LoadResources
    {
        /// <summary>
        /// Embedded reads compiled resources from the assembly; Loose parses XAML files on disk at
        /// run time.
        /// </summary>
        public enum Mode { Embedded, Loose };
        /// <summary>
        /// Load NormalStyle.xaml or HighContrastStyles.xaml into Application resources
        /// </summary>
        /// <param name="mode">
        /// The mode : 
        ///     Embedded : Loads embedded resources
        ///     Loose : Loads files located on disk directly
        /// </param>
        /// <returns>True if loaded properly otherwise False</returns>
        public static bool LoadNormalOrHighContrastResources(Mode mode)
        {
            bool isSucceeded = true;
            //Deal with loose resources
            if (mode == Mode.Loose)
            {
                // The path is relative to the process's current directory, not the executable's
                // folder.
                string rootDirectory = Environment.CurrentDirectory + @"\View\Styles\";
                if (SystemInformation.HighContrast)
                {
                    rootDirectory += "HighContrastStyles.xaml";
                }
                else
                {
                    rootDirectory += "NormalStyles.xaml";
                }
                if (File.Exists(rootDirectory))
                {
                    try
                    {
                        using (FileStream stream = new FileStream(rootDirectory, FileMode.Open, FileAccess.Read))
                        {
                            // The whole file must parse as a ResourceDictionary; parse or cast
                            // errors are caught below and reported as false.
                            ResourceDictionary resourceDictionary = (ResourceDictionary)XamlReader.Load(stream);
                            Collection<ResourceDictionary> MergedDics = System.Windows.Application.Current.Resources.MergedDictionaries;
                            MergedDics.Add(resourceDictionary);
                        }
                    }
                    catch (Exception)
                    {
                        isSucceeded = false;
                    }
                }
                else
                {
                    // A missing style file returns false, and no dictionary is added.
                    isSucceeded = false;
                }
            }
            else if (mode == Mode.Embedded)//Deal with Embedded resources
            {
                // Pack URI relative to the WelbeLio assembly's component resources.
                string rootDirectory = @"/WelbeLio;component/Styles/";
                // A high-contrast theme with a white desktop gets the white variant, and other
                // high-contrast themes get the plain high-contrast file.
                if (SystemInformation.HighContrast && SystemColors.DesktopColor == Colors.White)
                {
                    //If High Contract and BackGround Color -> White
                    rootDirectory += "HighContrastStylesWhite.xaml";
                }
                else if (SystemInformation.HighContrast)
                {
                    rootDirectory += "HighContrastStyles.xaml";
                }
                else
                {
                    rootDirectory += "NormalStyles.xaml";
                }
                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // Setting Source loads the dictionary at once; this branch has no failure path of
                // its own and leaves the result true.
                resourceDictionary.Source = new Uri(rootDirectory, UriKind.Relative);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            // False only when loose loading failed; embedded mode always returns true here.
            return isSucceeded;
        }
    }
}
