/*
 * Stores the license agreement state as empty marker files in one folder under the ProgramData
 * path, and picks which agreement document to show from the current culture. A file's presence
 * alone is the state. Two schemes share that folder. SetEulaState and GetEulaState keep one
 * accepted marker per agreement type. SetSEulaState and GetSEULAState keep three markers
 * (accepted, not accepted, closed) for the agreement type whose document comes from a country-code
 * mapping, called the mapped type below. That type's accepted marker is the same file in both
 * schemes. Each SetSEulaState call then opens a named global event and signals it, but only if
 * some process created that event earlier through CreateGloableEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelbeLio.App;
using WelbeLio.APIs;
using WelbeLio.KnownPath;
using WelbeLio.Eula;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;

namespace WelbeLio.Eula
{
    /// <summary>
    /// MEF hands out one shared instance to IEula imports, while code that constructs EulaBL
    /// directly gets its own object; every instance still reads the same marker files and the same
    /// static event field.
    /// </summary>
    [Export(typeof(WelbeLio.APIs.IEula))]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public class EulaBL : IEula
    {
        /// <summary>
        /// Accepted marker of the mapped type; GetEulaKeyPath and GetSonyEulaKeyPath both resolve
        /// to this name, so an acceptance written by either scheme is seen by both.
        /// </summary>
        private const string EULA_ACCEPTED_FILE = "52e3b1eb-7b51-4724-9127-5ff54b167058.dat";
        private const string EULA_CLOSED_FILE = "9a8c661b-7cd9-485c-86da-5d9457443c7f.dat";
        private const string EULA_NOTACCEPTED_FILE = "68595f4f-6666-4ee3-b09f-fa02de3ccb6d.dat";
        /// <summary>
        /// Accepted marker shared by every agreement type other than the mapped one.
        /// </summary>
        private const string EULA_SEAGATE_FILE = "1cf99acd-32e3-4a8d-98cf-432e36ab219c.dat";
        /// <summary>
        /// Static, so the handle from the latest CreateGloableEvent or SetSEulaState call replaces
        /// the earlier one for all instances in the process.
        /// </summary>
        public static EventWaitHandle _eulaAppceptedGlobalEvent;

        #region IEula Members

        /// <summary>
        /// True creates the type's marker file and false deletes it; this scheme has no separate
        /// declined marker.
        /// </summary>
        public void SetEulaState(bool bIsAccepted, EulaType eulaType)
        {
            if (bIsAccepted)
                AcceptEula(eulaType);
            else
                DeclineEula(eulaType);
        }

        /// <summary>
        /// Only the marker's presence is checked, so a type that was never answered and one that
        /// was declined both come back as Rejected.
        /// </summary>
        public APIs.EulaState GetEulaState(APIs.EulaType eulaType)
        {
            if (!IsEulaAccepted(eulaType))
                return EulaState.Rejected;
            else
                return EulaState.Accepted;
        }

        /// <summary>
        /// Returns a candidate path even when no file exists at it, so callers must check
        /// existence; a type that matches no switch case gets an empty string.
        /// </summary>
        public string GetEulaPath(EulaType eulaType)
        {         
            string appPath = string.Empty;
            string filePath = string.Empty;
            string cultureInfo = string.Empty;
            string appendPath = string.Empty;

            string postFix = string.Empty;
            try
            { 

                // The mapped type takes its document from a country-code lookup instead of the
                // culture-named files tried below.
                if (eulaType == EulaType.SonyEULA)
                {
                    filePath = this.GetSonyEulaPath();
                    return filePath;
                }

                // Culture name such as fr-CA; a name with no hyphen makes the Substring calls
                // below throw once the exact file is missing, which lands in the catch fallbacks.
                cultureInfo = CultureInfo.CurrentCulture.ToString();
                appPath = AppDomain.CurrentDomain.BaseDirectory;
                switch (eulaType)
                {
                    case EulaType.SeagateEULA:
                        // The prefix ends in a dot, so candidate names take the form
                        // <prefix>fr-CA.rtf.
                        appendPath = appPath + @"Eula\" + @"Seagate\" + EulaType.SeagateEULA.ToString() + ".";
                        break;
                    case EulaType.SonyEULA:
                        appendPath = appPath + @"Eula\" + @"Sony\" + EulaType.SonyEULA.ToString() + "_";
                        break;
                }

                if (!string.IsNullOrEmpty(appendPath))
                {
                    filePath = appendPath + cultureInfo + postFix + ".rtf";

                    if (!File.Exists(filePath))
                    {
                        // The hyphen is kept: for fr-CA the suffix is -CA, giving
                        // <prefix>default-CA.rtf.
                        int i_suffix = cultureInfo.LastIndexOf('-');
                        filePath = appendPath + "default" + cultureInfo.Substring(i_suffix, cultureInfo.Length - i_suffix) + ".rtf";

                        if (!File.Exists(filePath))
                        {
                            // Only Spanish gets a language-wide file: es-MX tries
                            // <prefix>default-ES.rtf here, while fr-CA skips this step and
                            // re-tests the default-CA name that already failed.
                            int i = cultureInfo.IndexOf('-');
                            string languagePart = cultureInfo.Substring(0, i).ToUpperInvariant();
                            if (languagePart.Equals("ES"))
                            {
                                filePath = appendPath + "default" + "-" + languagePart + ".rtf";
                            }
                            if (!File.Exists(filePath))
                            {                                       
                                // English-International and then default-US are the last
                                // fallbacks; the default-US name is returned whether or not that
                                // file exists.
                                filePath = appendPath + @"English-International.rtf";
                                if (!File.Exists(filePath))
                                {
                                    filePath = appendPath + @"default-US.rtf";
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached on any exception, such as a culture name without a hyphen; it applies
                // the same two final fallbacks.
                filePath = appendPath + @"English-International.rtf";
                if (!File.Exists(filePath))
                {
                    filePath = appendPath + @"default-US.rtf";
                }
            }

            return filePath;
        }


        /// <summary>
        /// Get The path of Sony EULA document based on culture info
        /// </summary>
        public string GetSonyEulaPath()
        {
            string appPath = string.Empty;
            string filePath = string.Empty; 
            string cultureInfo = string.Empty;
            string appendPath = string.Empty;
            try
            {          
                // For ja-JP the country code below is JP; with no hyphen, LastIndexOf gives -1 and
                // the whole name is used, so fr becomes FR.
                cultureInfo = CultureInfo.CurrentCulture.ToString();
               
                appPath = AppDomain.CurrentDomain.BaseDirectory;
                appendPath = appPath + @"Eula\" + @"Sony\" + @"Sony_EULA_";

                int i_suffix = cultureInfo.LastIndexOf('-');
                string countryCode = cultureInfo.Substring(i_suffix + 1, cultureInfo.Length - i_suffix - 1).ToUpperInvariant();

                Dictionary<string, string> mapping = EULAMappingHelper.EULAContentMapping;

                // A country code that is not a key in the mapping falls back to the
                // INTERNATIONAL_ENG suffix.
                string postFixValue = (mapping.ContainsKey(countryCode)) ? mapping[countryCode] : "INTERNATIONAL_ENG";

                filePath = appendPath + postFixValue + ".rtf";

                // If the mapped file is missing, INTERNATIONAL_ENG and then US are tried; the US
                // name is returned even if that file is absent.
                if(!File.Exists(filePath))
                {
                    filePath = appendPath + @"INTERNATIONAL_ENG.rtf";
                    if (!File.Exists(filePath))
                    {
                        filePath = appendPath + @"US.rtf";
                    }
                }

            }
            catch
            {
                // Any exception during the lookup leads to the same two fallbacks.
                filePath = appendPath + @"INTERNATIONAL_ENG.rtf";
                if (!File.Exists(filePath))
                {
                    filePath = appendPath + @"US.rtf";
                }
            }

            return filePath;
        }
        #endregion

        /// <summary>
        /// Accepted-marker path for the single-marker scheme: the mapped type uses
        /// EULA_ACCEPTED_FILE and every other type shares one separate marker.
        /// </summary>
        private string GetEulaKeyPath(EulaType type)
        {
            string akPath = string.Empty;
            try
            {
                var pathManager = AppCore.ApplicationService.GetInstanceOf<KnownPathManager>();
                akPath = pathManager.GetProgramDataPath();
            }
            catch
            {
                // Used when the path service cannot be resolved or throws.
                akPath = @"C:\ProgramData";
            }
            return akPath + @"\Sony Corporation\PELVOVAN Care\" + ((type == EulaType.SonyEULA) ? EULA_ACCEPTED_FILE : EULA_SEAGATE_FILE);
        }

        private void AcceptEula(EulaType type)
        {
            // Dispose releases the handle at once; an existing marker is truncated to empty, which
            // has no effect because only presence is read.
            File.Create(GetEulaKeyPath(type)).Dispose();
        }

        private void DeclineEula(EulaType type)
        {
            // Deleting a marker that does not exist is not an error, so declining twice changes
            // nothing.
            File.Delete(GetEulaKeyPath(type));
        }

        private bool IsEulaAccepted(EulaType type)
        {
            return File.Exists(GetEulaKeyPath(type));
        }

        #region Methods to set EULA states for Sony EULA in Common/API level

        /// <summary>
        ///  Set the state of Sony EULA
        /// </summary>
        /// <param name="flag">State of Sony EULa</param>
        public void SetSEulaState(EULAStateFlag flag)
        {
            // Accepted and NoAccepted each clear the other and the Closed marker; Closed clears
            // nothing, so it can sit beside an earlier marker and is then hidden by the order in
            // GetSEULAState.
            switch (flag)
            {
                // Accepted & Close & NoAccepted Sony EULApsw 
                case EULAStateFlag.Accepted:
                    this.DeleteSEULAFlag(EULAStateFlag.NoAccepted);
                    this.DeleteSEULAFlag(EULAStateFlag.Closed);
                    break;

                case EULAStateFlag.NoAccepted:
                    this.DeleteSEULAFlag(EULAStateFlag.Accepted);
                    this.DeleteSEULAFlag(EULAStateFlag.Closed);
                    break;
            }

            // Failures creating the marker are swallowed, so the state can stay as it was while
            // the event below is still signaled.
            string akPath = GetSonyEulaKeyPath(flag);
            if (!string.IsNullOrEmpty(akPath))
            {
                if (!File.Exists(akPath))
                {
                    try
                    {
                        File.Create(akPath).Dispose();
                    }
                    catch (Exception)
                    { }
                }
            }

            // Runs on every call, whichever flag was set.
            this.SetGloableEvent();
        }


        /// <summary>
        /// Get EULA Result
        /// </summary>
        /// <returns>EULA Result</returns>
        public EULAResult GetSEULAState()
        {
            EULAResult res = EULAResult.none;

            // Checked in priority order: Accepted, then NotAccepted, then Closed; none is returned
            // when no marker exists.
            if (File.Exists(GetSonyEulaKeyPath(EULAStateFlag.Accepted)))
            {
                return EULAResult.Accepted;
            }         
            else if (File.Exists(GetSonyEulaKeyPath(EULAStateFlag.NoAccepted)))
            {               
                return EULAResult.NotAccepted;
            }        
            else if (File.Exists(GetSonyEulaKeyPath(EULAStateFlag.Closed)))
            {
                return EULAResult.Closed;
            }           

            return res;
        }

        /// <summary>
        /// Delete Sony EULA states file
        /// </summary>
        public void DeleteSEULAFlag(EULAStateFlag flag)
        {        
            // Missing markers and failed deletes are both ignored.
            string akPath = GetSonyEulaKeyPath(flag);
            if (File.Exists(akPath))
            {
                try
                {
                    File.Delete(akPath);
                }
                catch (Exception)
                { }
            }
        }
        #endregion
        /// <summary>
        /// Creates the shared event if it is absent and keeps the handle; SetSEulaState signals
        /// only when it finds the event already existing, so this must run first for any signal to
        /// happen.
        /// </summary>
        public void CreateGloableEvent()
        {
            // The Global\ prefix puts the name in the namespace shared by all sessions;
            // SetGloableEvent uses the same name.
            bool isCreated = false;
            _eulaAppceptedGlobalEvent = GetEventHandle(MiteVelStrings.GLOBAL_EULA_SYNC_EVENT, ref isCreated);
        }

        /// <summary>
        /// Open or create the global EULA event and signal it when it already existed
        /// </summary>
        private void SetGloableEvent()
        {
            bool isCreated = false;

            _eulaAppceptedGlobalEvent = GetEventHandle(MiteVelStrings.GLOBAL_EULA_SYNC_EVENT, ref isCreated);
            // isCreated is true only when this call created the event, and then nothing is
            // signaled; otherwise Set leaves the manual-reset event signaled until something
            // resets it.
            if (!isCreated)
            {
                if (_eulaAppceptedGlobalEvent != null)
                    _eulaAppceptedGlobalEvent.Set();
            }
        }

        /// <summary>
        /// Get Key Path
        /// </summary>
        private string GetSonyEulaKeyPath(EULAStateFlag flag)
        {
            string akPath = string.Empty;
            string eulaFileName = string.Empty;

            // A flag not listed here leaves the file name empty, so the result is just the folder
            // path.
            switch (flag)
            {
                case EULAStateFlag.Accepted:
                    eulaFileName = EULA_ACCEPTED_FILE;
                    break;

                case EULAStateFlag.NoAccepted:
                    eulaFileName = EULA_NOTACCEPTED_FILE;
                    break;

                case EULAStateFlag.Closed:
                    eulaFileName = EULA_CLOSED_FILE;
                    break;
            }

            try
            {
                var pathManager = AppCore.ApplicationService.GetInstanceOf<KnownPathManager>();
                akPath = pathManager.GetProgramDataPath();
            }
            catch
            {
                akPath = @"C:\ProgramData";
            }
            return akPath + @"\Sony Corporation\PELVOVAN Care\" + eulaFileName;
        }


        /// <summary>
        /// Opens the named event, creates it with an access list when it does not exist, or
        /// rewrites its access list when opening is refused; isCreated reports only whether this
        /// call created the event, and null means creation or rewriting failed.
        /// </summary>
        static EventWaitHandle GetEventHandle(string ewhName, ref bool isCreated)
        {
            EventWaitHandle ewt = null;

            // Open an existing event
            bool notFound = false;
            bool isAcl = false;
            bool isCreateNew = false;
            try
            {
                ewt = EventWaitHandle.OpenExisting(ewhName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // No event by this name exists yet, which leads to the creation branch below.
                notFound = true;
            }
            catch (UnauthorizedAccessException)
            {
                // The event exists but its access list refuses full access to this caller.
                isAcl = true;
            }

            // The world SID (Everyone) is translated to its account name on every call, even after
            // a successful open; everyoneName holds that translated name.
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var everyoneAcct = everyone.Translate(typeof(NTAccount)) as NTAccount;
            string everyoneName = everyoneAcct.ToString();

            if (notFound)
            {
                try
                {
                    // A new event denies Everyone Modify and Synchronize but allows them to read
                    // and change permissions; the handle is created manual-reset and unsignaled.
                    var eventSecurity = new EventWaitHandleSecurity();

                    // deny modify and synchronize of this EventWaitHandle
                    var denyRule = new EventWaitHandleAccessRule(everyoneName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Deny);
                    eventSecurity.AddAccessRule(denyRule);

                    // but we will allow that same user to change permissions
                    var allowRule = new EventWaitHandleAccessRule(everyoneName, EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.ChangePermissions, AccessControlType.Allow);
                    eventSecurity.AddAccessRule(allowRule);

                    //create the event with the given security settings
                    ewt = new EventWaitHandle(false, EventResetMode.ManualReset, ewhName, out isCreateNew, eventSecurity);
                }
                catch
                {
                    // Any failure while creating the event gives null.
                    ewt = null;
                }
            }

            // Insufficient privilege to open the existing event object?
            else if (isAcl)
            {
                // Opens with only the permission rights that the creation rule allows, replaces
                // the Everyone deny rule with an allow for Modify and Synchronize, saves that,
                // then reopens with full rights.
                try
                {
                    // Open an existing EventWaitHandle, but request only permission 
                    // to read and change permissions.
                    ewt = EventWaitHandle.OpenExisting(ewhName, EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.ChangePermissions);
                    EventWaitHandleSecurity ewSecurity = ewt.GetAccessControl();

                    //remove globalized permissions rules
                    var denyRule = new EventWaitHandleAccessRule(everyoneName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Deny);
                    // The removal matches the rule added at creation by its identity, rights and
                    // type, so those must stay the same as in the creation branch.
                    ewSecurity.RemoveAccessRule(denyRule);
                    var allowRule = new EventWaitHandleAccessRule(everyoneName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
                    ewSecurity.AddAccessRule(allowRule);

                    //modify the current security settings - all we are 
                    //changing is the permissions.
                    ewt.SetAccessControl(ewSecurity);

                    //re-open the objects (same as above)
                    ewt = EventWaitHandle.OpenExisting(ewhName);
                }
                catch (UnauthorizedAccessException)
                {
                    // A refusal during the rewrite gives null.
                    ewt = null;
                }

                catch
                {
                }
            }

            // The open and rewrite paths both leave isCreated false.
            isCreated = isCreateNew;

            return ewt;
        }

    }
}
