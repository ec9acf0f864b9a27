/*
 * Returns common Windows folder paths by asking Environment.GetFolderPath and, for most folders,
 * substituting a fixed path on the C: drive when that call throws. The class keeps no state, so
 * the shared MEF export and direct construction, as LanguageMapping uses, behave the same.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;

namespace WelbeLio.KnownPath
{
    /// <summary>
    /// Used to manage known path: such as, GetProgramDataPath(), GetProgramFilesPath(), GetProgramFilesX86Path(), GetTempPath(), GetWindir(), and GetSystem32Path().
    /// Is a PELVOVAN Care internall service.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class KnownPathManager
    {               
        public string GetProgramDataPath()
        {
            // GetFolderPath returns an empty string rather than throwing when the folder does not
            // exist, so the literal fallback covers only exceptions and an empty result is passed
            // through unchanged; the same holds for every method here.
            string folderPath = string.Empty;
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            catch
            {
                // The fallback literals assume Windows is installed on drive C.
                folderPath = @"C:\ProgramData";
            }
            return folderPath;                       
        }

        public string GetProgramFilesPath()
        {
            string folderPath = string.Empty;
         
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
            catch
            {
                folderPath = @"C:\Program Files";
            }

            return folderPath;
        }

        public string GetProgramFilesX86Path()
        {
            string folderPath = string.Empty;        
            	
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            catch
            {
                folderPath = @"C:\Program Files (x86)";
            }

            return folderPath;
        }

        /// <summary>TEMP folder path.</summary>
        public string GetTempPath()
        {
            // The temp path is built as LocalApplicationData plus "Temp" instead of being read
            // from the TEMP variable; if GetFolderPath returns an empty string, Path.Combine
            // yields the relative path "Temp".
            string folderPath = string.Empty;
            
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                folderPath = Path.Combine(folderPath, "Temp");
            }
            catch
            {
                // Only this method falls back to an empty string instead of a literal path, so
                // callers must check for empty.
                folderPath = string.Empty;
            }

            return folderPath;
        }

        /// <summary>Windows Folder path.</summary>
        public string GetWindir()
        {
            string folderPath = string.Empty;
            
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            }
            catch
            {
                folderPath = @"C:\Windows";
            }

            return folderPath;
        }

        /// <summary>System 32 path.</summary>
        public string GetSystem32Path()
        {
            string folderPath = string.Empty;
            
            try
            {
                folderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            }
            catch
            {
                folderPath = @"C:\Windows\System32";
            }

            return folderPath;
        }
    }
}
