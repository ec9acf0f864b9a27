/*
 * Builds a fixed table from numeric help topic IDs to help topic names and hands out that table
 * through the Dictionary property. The table is filled once in the constructor and nothing else in
 * the class changes it. Keys fall into blocks by their ten-thousands digit, and most values are a
 * section name with an optional dot-separated subtopic.
 */
using System.Collections.Generic;

namespace WelbeLio
{
    /// <summary>
    /// HelpDictionary.
    /// </summary>
    public class HelpDictionary
    {
        /// <summary>
        /// Created and filled only in the constructor; after that the class only reads it.
        /// </summary>
        private Dictionary<int, string> _dictionary;

        /// <summary>
        /// Dictionary.
        /// </summary>
        public Dictionary<int, string> Dictionary
        {
            // Returns the same instance every time, not a copy, so a caller that adds or removes
            // entries changes the table for every other reader of this object.
            get
            {
                return _dictionary;
            }
        }

        /// <summary>
        /// Help Dictionary.
        /// </summary>
        public HelpDictionary()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so a new entry with an ID
            // already listed anywhere below makes construction fail. The order of the Add calls
            // does not affect lookups.
            _dictionary = new Dictionary<int, string>();

            // Keys 0 and 10000 map to the same topic, so an ID of zero still finds the welcome
            // page. IDs that are not listed, such as 10207 or 20215, are simply absent, and
            // looking them up with the indexer throws KeyNotFoundException.
            this._dictionary.Add(0, "Welcome_to_PELVOVAN_Care");
            this._dictionary.Add(10000, "Welcome_to_PELVOVAN_Care");
            // Within a block, a key ending in 00 names a section, and the next keys (01, 02 and so
            // on) name its subtopics with the section name as a prefix. For example, 10100 is
            // "Notifications_Area" and 10101 is "Notifications_Area.Notifications".
            this._dictionary.Add(10100, "Notifications_Area");
            this._dictionary.Add(10101, "Notifications_Area.Notifications");
            this._dictionary.Add(10102, "Notifications_Area.PELVOVAN_Care_Icon");
            this._dictionary.Add(10200, "Settings");
            this._dictionary.Add(10201, "Settings.Advanced");
            this._dictionary.Add(10202, "Settings.Disk_cleaner");
            this._dictionary.Add(10203, "Settings.Hard disk cleaner");
            this._dictionary.Add(10204, "Settings.Hard_disk_defragmenter");
            this._dictionary.Add(10205, "Settings.Metrics");
            this._dictionary.Add(10206, "Settings.Notifications");
            this._dictionary.Add(10209, "Settings.Registry_defragmenter");
            this._dictionary.Add(10210, "Settings.Status_check");
            this._dictionary.Add(10211, "Settings.System_tune_up");
            this._dictionary.Add(10212, "Settings.Updates");

            // Block 2xxxx: status topics, with performance, security and system settings as
            // sections.
            this._dictionary.Add(20000, "PELVOVAN_Status");
            this._dictionary.Add(20100, "Messages");
            this._dictionary.Add(20200, "Performance");
            this._dictionary.Add(20201, "Performance.Application_Failures");
            this._dictionary.Add(20202, "Performance.Battery_Care_Function");
            this._dictionary.Add(20203, "Performance.Battery_Health");
            this._dictionary.Add(20204, "Performance.CPU_Available");
            this._dictionary.Add(20205, "Performance.Diagnostics");
            this._dictionary.Add(20206, "Performance.Disk_Bandwidth");
            this._dictionary.Add(20207, "Performance.Disk_Cleaner");
            this._dictionary.Add(20208, "Performance.Disk_Defragmenter");
            this._dictionary.Add(20209, "Performance.Hard_drive_usage");
            this._dictionary.Add(20210, "Performance.Most_CPU_Intensive_Programs");
            this._dictionary.Add(20211, "Performance.Most_Frequently_Used_Applications");
            this._dictionary.Add(20212, "Performance.Most_Intensive_Background_Programs");
            this._dictionary.Add(20213, "Performance.Network_Bandwidth");
            this._dictionary.Add(20214, "Performance.Network_Info");
            this._dictionary.Add(20216, "Performance.Registry_Defragmenter");
            this._dictionary.Add(20217, "Performance.Startup_Applications");
            this._dictionary.Add(20218, "Performance.Windows_Failures");
            this._dictionary.Add(20219, "Performance.Windows_Shutdown_Time");
            this._dictionary.Add(20220, "Performance.Windows_Startup_Time");
            this._dictionary.Add(20300, "Security");
            this._dictionary.Add(20301, "Security.Antispyware");
            this._dictionary.Add(20302, "Security.Antivirus");
            this._dictionary.Add(20303, "Security.Firewall");
            this._dictionary.Add(20304, "Security.PELVOVAN_Update");
            this._dictionary.Add(20305, "Security.Windows_Update");
            this._dictionary.Add(20400, "System_Settings");
            this._dictionary.Add(20401, "System_Settings.Backup_Files");
            this._dictionary.Add(20402, "System_Settings.Create_Recovery_Media");
            this._dictionary.Add(20403, "System_Settings.Device_Manager");
            this._dictionary.Add(20404, "System_Settings.Internet_Connectivity");
            this._dictionary.Add(20405, "System_Settings.Internet_Security");
            this._dictionary.Add(20406, "System_Settings.User_Account_Control1");
            this._dictionary.Add(20407, "System_Settings.Windows_Automatic_Update");
            this._dictionary.Add(20408, "System_Settings.Windows_Restore_Point");

            // Block 3xxxx: one entry per section, all prefixed "About_Your_PELVOVAN", with no
            // subtopic numbers.
            this._dictionary.Add(30000, "About_Your_PELVOVAN");
            this._dictionary.Add(30100, "About_Your_PELVOVAN.System_Information");
            this._dictionary.Add(30200, "About_Your_PELVOVAN.PELVOVAN_Manual");
            this._dictionary.Add(30300, "About_Your_PELVOVAN.Registration");
            this._dictionary.Add(30400, "About_Your_PELVOVAN.HotTopic");
            this._dictionary.Add(30500, "About_Your_PELVOVAN.Safety_Information");
            this._dictionary.Add(30600, "About_Your_PELVOVAN.Introduction_MiteVel");

            // Here sections after 50100 drop the "Troubleshooting" prefix, so the value name alone
            // does not show which block an ID belongs to.
            this._dictionary.Add(50000, "Troubleshooting");
            this._dictionary.Add(50100, "Troubleshooting.PELVOVAN_Care_Assist_Button");
            this._dictionary.Add(50200, "System_Tune_up");
            this._dictionary.Add(50300, "Network_and_Wireless");
            this._dictionary.Add(50400, "Self_Heal");

            this._dictionary.Add(60000, "Advanced_Tools");
            // Subtopic values in this block, such as 60101 and 60201, carry no section prefix,
            // unlike the 1xxxx and 2xxxx blocks.
            this._dictionary.Add(60100, "Diagnostics");
            this._dictionary.Add(60101, "Advanced_Hard_Disk_Testing");
            this._dictionary.Add(60200, "Restore_and_Recovery");
            this._dictionary.Add(60201, "System_Restore");
            this._dictionary.Add(60202, "Reboot_to_BIOS");
            this._dictionary.Add(60203, "PELVOVAN_Startup_Setting_Tool");
            this._dictionary.Add(60204, "Create_Recovery_Media");
            this._dictionary.Add(60205, "Recover_Computer");
            this._dictionary.Add(60206, "Reinstall_Applications_and_Drivers");
            this._dictionary.Add(60300, "History");

            // Block 7xxxx: contact and support links, all prefixed with the section name.
            this._dictionary.Add(70000, "Contact_and_Support");
            this._dictionary.Add(70100, "Contact_and_Support.OnTheWeb");
            this._dictionary.Add(70200, "Contact_and_Support.OtherLink");
            this._dictionary.Add(70300, "Contact_and_Support.ContactSony");

            // These entries are added outside their blocks and not in numeric order. Their keys
            // (10213, 2022x, 604xx, 60500) do not clash with any earlier key, which is what keeps
            // the Add calls from throwing.
            this._dictionary.Add(10213, "Settings.Premium_tools");
            this._dictionary.Add(60401, "Premium_Tools.Internet_Performance");
            this._dictionary.Add(60400, "Premium_Tools");
            this._dictionary.Add(60403, "Premium_Tools.Memory_Defragmenter");
            this._dictionary.Add(20221, "Performance.Interenet_Performance");
            this._dictionary.Add(20223, "Performance.Memory_Defragmenter");
            this._dictionary.Add(20222, "Performance.Program_Accelerator");
            this._dictionary.Add(60402, "Premium_Tools.Program_Accelerator");
            this._dictionary.Add(60500, "Solution_Center");
        }
    }
}
