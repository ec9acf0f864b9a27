/*
 * Holds the string constants the program shares: keys, process and application names, command-line
 * style switches, registry value names and feature names. The class has no state and no behaviour.
 * Each member is a public const, so its value is copied at compile time into every assembly that
 * uses it, and a changed value only takes effect in those assemblies once they are rebuilt. In the
 * files shown, APPIDVC labels every notification that VGNotification builds, and
 * VSSUUPDATE_FEATURE_NAME is read as a property-bag key by WcfAction.
 */
namespace WelbeLio
{
    /// <summary>
    /// Members are read through the type name. An instance can be created, but it carries nothing.
    /// </summary>
    public class MiteVelStrings
    {
        public const string RefreshIolo = "CheckIoloLicense";
        public const string DEFAULT_LOGGER = "DefaultLogger";
        public const string BUSINESS = "BusinessLogic";
        public const string PRESENTATION = "PresentationLayer";
        /// <summary>
        /// These two names include the .exe extension, which Process.GetProcessesByName does not
        /// expect. Code that compares them with Process.ProcessName has to strip the extension or
        /// append it to both sides, as IsProcessExistsInActiveSession in WcfAction does.
        /// </summary>
        public const string PROCESS_VAIOSHELL = "vaioshell.exe";
        public const string PROCESS_VCSYSTRAY = "vcsystemtray.exe";
        public const string ACTION_INSTALL_APP_DR = "INSTALL_APP_DRV";
        public const string ACTION_LONG_TEST = "LongTest";
        public const string ACTION_VCSUPPORT = "VCSupport";
        public const string ACTION_NETWORK = "Network";
        public const string ACTION_VIEW_REPORT = "ViewReport";
        public const string ACTION_VIEW_HISTORY = "ViewHistory";
        public const string ACTION_VIEW_MANAGEUPDATE = "ViewManageMyUpdate";
        public const string ACTION_VIEW_MESSAGES = "ViewMessages";
        public const string ACTION_VIEW_MANAGEMYSOFTWARE = "ViewManageMySoftware";
        public const string ACTION_VIEW_SECURITY = "ViewSecurity";
        public const string ACTION_VIEW_SYSTEM_SETTINGS = "ViewSystemSettings";
        public const string ACTION_VIEW_REMINDER = "reminder";

        // application id must match with BVS 
        public const string APP_PELVOVAN_SHELL = "PELVOVANShell";
        public const string APP_VC_SYSTEM_TRAY = "VCSystemTray";
        public const string APP_VC_ADMIN = "VCAdmin";
        public const string APP_VC_AGENT = "VCAgent";
        /// <summary>
        /// Most values from here on start with a hyphen and have the shape of command-line
        /// switches. None contains a space, so each stays a single argument when it is placed in an
        /// argument string.
        /// </summary>
        public const string AUTO_UPDATE = "-autoupdate";
        public const string CONTINUE_TO_INSTALL = "-keeptoinstall";

        public const string HISTORY_CHANGED = "-historychanged";
        public const string HISTORY_DELETE = "-historydelete";
        public const string MESSAGE = "-message";
        public const string MANAGEMYSOFTWARE = "-managemysoftware";
        public const string LAUNCHSELFHEAL = "-launchSefHeal";
        public const string NAVIGATE_DIAGNOSTIC_PAGE = "-navigatediagnostic";
        public const string AUTO_SELFHEAL = "-selfheal";
        public const string AUTO_UPDATECONTACT = "-updatecontact";
        /// <summary>
        /// This differs from AUTO_UPDATECONTACT only in letter case. An ordinal, case-sensitive
        /// comparison treats the two as distinct values, so code that accepts either spelling has
        /// to test both.
        /// </summary>
        public const string AUTO_UPDATECONTACT_UPPER = "-UPDATECONTACT";
        public const string PELVOVAN_CARE_SELF_UPDATE = "-selfupdate"; 
        public const string PELVOVAN_CARE_SELF_MANUAL_UPDATE = "-selfmanualupdate";
        public const string PELVOVAN_CARE_SELF_UPDATE_MANUAL = "-selfupdatemanual";
        public const string PARAM_VCR_AUTOLOG = "-VCRAUTOLOG";
        public const string PARAM_AUDIT_MODE = "-auditmode";
        public const string PARAM_UNINTALL_VGNOTIFICATION = "-uninstall";
        public const string PARAM_CREATE_DISC = "-create_disc";
        public const string PARAM_METRICS = "-metrics";
        public const string PARAM_REMINDER = "-reminder";
        
        // This parameter is only use when save a new pelvovan care version from VCE
        // Changed other parameter by "-versionsave" may show a lot of bug
        public const string PARAM_VERSION_SAVE = "-versionsave"; // only use when deploy PELVOVAN Care
        public const string PARAM_OCC_AUTOCHECK = "-autocheck";
        public const string PARAM_VSSU_RUNNING = "-vssurunning";
        public const string PARAM_VSSU_CREATECONNECTPOINT = "-vssuobjectcreate";
		public const string PARAM_BATTERY_COLLECTRSOC = "-rsoc";
        public const string PARAM_HW_DIAG = "-hwhelp";
        public const string PARAM_SOLUTION_CENTER = "-solutioncenter";

        /// <summary>
        /// Unlike the switches around it, this value has no leading hyphen, so a check that tests
        /// for a hyphen prefix would not see it as a switch.
        /// </summary>
        public const string PARAM_PROTOCOL_MLD = "launchvcd";
        public const string PARA_TROUBLE_SHOOTER = "-troubleshooter";
        public const string VCCHECKICON = "-vccheckicon";
        public const string VCCREATEDATABASE = "-createdatabase";
        public const string MMS_CONTINUETOINSTALL = "-mmscontinuetoinstall";
        public const string VCUPDATELEARNINFO = "-updatelearninfo";
        public const string AUTOCHECKMESSAGE = "-autocheckmessage";
        public const string RESTARTLATERPROMPT = "-restartlaterprompt";
        public const string CHECKUPDATE = "-vccheckupdate";

        //MiteVel test
        public const string CHECK_SELF_UPDATE_BY_SYSTRAY = "-selfupdatecheck";

        //pelvovan care log
        public const string REGISTRYVALUE_FIRSTBOOTTIME = "FirstBoot";
        public const string REGISTRYVALUE_LASTMANUALUPDATE = "LastManualUpdate";
        public const string REGISTRYVALUE_LASTMANUALUPDATERESULT = "LastManualUpdateResult";
        public const string REGISTRYVALUE_DEPLOYMANUALCONTENTS = "DeployManualContents";
        public const string NTF_NAME = "CreateDisc";
        public const string ATO_NOSE = "AtoNose";

        public const string PARAM_SOLVE = "-nointernethelp";
        public const string INTERNETCONNECTED = "InternetConnected";

        public const string PAYG_SETTING_ITEM = "UsePayAsYouGo";
        
        //Support Aliases
        public const string MANAGEMYUPDATE_FEATURE_NAME = "ManageMyUpdate";
        /// <summary>
        /// WcfAction.IsActionRunning reads this key from AppCore.PropertyBag as a bool. When it is
        /// true, a plugin flagged as running there is reported as not running.
        /// </summary>
        public const string VSSUUPDATE_FEATURE_NAME = "VSSUUpdate";
        public const string CONFIGOPTINOS_VALUE = "EnableGURU";


        public const string MANAGEMYSOFTWARE_FEATURE = "ManageMySoftware";

        public const string MANAGEVAIOUPDATE_FEATURE_NAME = "MiteVelUpdate";
        /// <summary>
        /// This has the same value as PREINSTALL_CONFIGOPTINOS_VALUE, so a string comparison cannot
        /// tell which of the two constants produced a value.
        /// </summary>
        public const string VAIOUPDATE_CONFIGOPTINOS_VALUE = "PreInstall";

        public const string ADVANCEDTOOLS_FEATURE_NAME = "AdvancedTools";        
        public const string ENABLEVHD_CONFIGOPTINOS_VALUE = "EnableVHD";
        public const string ENABLESEAGATE_CONFIGOPTINOS_VALUE = "EnableSeagate";

        public const string SELFHEAL_FEATURE_NAME = "SelfHeal";                        
        public const string PREINSTALL_CONFIGOPTINOS_VALUE = "PreInstall";

        public const string ENABLE_INTRL_MONITOR = "RunIntelMonitor";
              
        //MiteVelUI_VAIOUPDATE
        public const string VU_SUPPORT_WEBSITE = "SupportWebsite";
        public const string VU_SUPPORT_INFO_BY_PRODUCT = "SupportInfoByProduct"; 

        //Updating PELVOVAN Care
        public const string VC_SELF_UPDATE_KEY = "SelfUpdate";
        /// <summary>
        /// This is a relative subkey path with no hive, so the code that opens it chooses the root
        /// key. The doubled backslashes are escapes in a regular string literal and produce single
        /// separators.
        /// </summary>
        public const string REGISTRY_SUB_KEY_MITEVEL = "SOFTWARE\\Sony Corporation\\PELVOVAN Care";

        //PluginsLoading
        public const string PLUGINS_LOADING = "PluginsLoading";



        //CheckMiteVelUpdate
        public const string VC_GET_AVAILABLE_SELF_UPDATE = "SelfUpdateAvailable";
        public const string VC_CHECKING_SELF_UPDATE = "CheckingSelfUpdate";
        public const string VC_CHECKING_DATABASE_STATUS = "CheckingDatabaseStatus";
        public const string VC_RESTART_LATER_PROMPT = "RestartLaterPrompt";
        public const string VC_CHECKING_SETTING = "CheckingMiteVelSetting";

        //pelvovan care log
        public const string REFRESH_MESSAGE_PAGE = "-refreshmessagepage";
        public const string TRIGGER_REQUERYSUGGESTED = "-triggerrequerysuggested";

        /// <summary>
        /// This one and LAUNCH_BY_VCLOADER start with a slash instead of a hyphen, so a parser has
        /// to accept both prefixes.
        /// </summary>
        public const string HELP_PARAMETER = "/ShowHelp";

        //MiteVelUI_VAIOUPDATE
        public const string LAUNCH_BY_VCLOADER = "/launchbyvcloader";

        public const string SYSTEM_LOG_OFF = "-systemlogoff";
        public const string CHANGE_ADVANCE_SETTING = "changeadvancesetting";
        /// <summary>
        /// This is a bare file name with no folder, so the directory is supplied where the file is
        /// created or checked. Every process that uses the constant refers to the same file name.
        /// </summary>
        public const string VC_LAUNCHED_FLAG_FILE = "3bf1ccdf-1e97-405d-8f91-e57ebaa65c44.dat";
        public const string VC_LAUNCH_VAIOMANUAL_PARAM = "-VAIOMANUAL";
        public const string VC_LAUNCH_CONTACT_SONY_PARAM = "-CONTACTSONY";
        public const string VC_LAUNCH_ONTHEWEB_PARAM = "-ONTHEWEB";
        public const string VC_LAUNCH_OTHERLINKS_PARAM = "-OTHERLINKS";
        public const string VC_OPEN_MANUAL_HTML = "-openmanualhtml";
        //PC Doctor
        public const string PARAM_CHECK_SYSTEMINFO = "-checksysteminfo";
        public const string PARAM_UPDATE_SYSTEMINFO = "-getsysteminfo";
        public const string VC_COLLECT_DATA = "-getcollectdata";
        public const string VC_UPLOAD_DATA = "-uploaddata";

        public const string SHUT_DOWN_APP = "shutdownapp";
        public const string REINSTSLL = "Reinstall";
        public const string VCRECOVERYCHANGE = "VCRchange";

        public const string LOAD_CONTACT_INFO = "loadcontactsinfo";
        public const string CONTACTS_INFO_LOADED = "contactsinfoloaded";

        /// <summary>
        /// Both InitialNotificationConfig overloads write APPIDVC into each notification as its
        /// application label. APPIDVCD has the same value, so the two cannot be told apart at run
        /// time.
        /// </summary>
        public const string APPIDVC = "PELVOVAN Care";
        public const string APPIDVCD = "PELVOVAN Care";

        //SupportInformation
        public const string ACCEPT_EULA_COMMAND = "AcceptEULA";
        public const string ACCEPT_EULA_PARAMETER = "-enableTask";
        /// <summary>
        /// The Global\ prefix places a named Windows kernel object in the global namespace, so
        /// processes in different sessions that open this name reach the same event.
        /// </summary>
        public const string GLOBAL_EULA_SYNC_EVENT = @"Global\EULAACCEPT_Snyc_Event";
        
    }
}
