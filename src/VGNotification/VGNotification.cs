/*
 * Registers and removes notifications through a COM notification object, and keeps a local XML
 * file that maps each caller-chosen name to the ID that object returned. The constructor creates
 * the COM object and keeps it through the newer interface when it is supported, otherwise through
 * the older one. If creation throws, both interface fields stay null and RegisterNotification,
 * RemoveNotification and RemoveAll all return false. Callers fill a ConfigNotification with
 * InitialNotificationConfig, then pass it to RegisterNotification, which checks the file with
 * GetRecord and the COM side with GetStatus before adding. The record file is reloaded from disk
 * on every call, so no record state is held in memory between calls.
 */
using System;
using VGOPERA;
using System.IO;
using System.Xml;
using WelbeLio.App;
using WelbeLio.KnownPath;

namespace WelbeLio.VGNotification
{
    ///<summary>
    /// The object model / public API of VGNotification class 
    ///</summary>
    public class VGNotification
    {

        /// <summary>
        /// This is the created COM object; the two interface fields below are casts of it.
        /// </summary>
        PELVOVANGateNotifications vgObject = null;//login agent coclass object
        /// <summary>
        /// The constructor sets at most one of vgOpera and vgOpera3: vgOpera3 when the object
        /// supports the newer interface, otherwise vgOpera. Both stay null when creation throws or
        /// neither cast succeeds.
        /// </summary>
        IVAIOGateNotifications vgOpera = null;
        IVAIOGateNotifications3 vgOpera3 = null;//GUI agent interface object

        /// <summary>
        /// Both paths are set at the end of the constructor from GetUserDatapath. If that returns
        /// string.Empty they become the relative paths Notification\ and
        /// Notification\NotificationInfor.xml, which resolve against the current directory.
        /// </summary>
        private string _notificationFolderPath = string.Empty;
        private string _notificationFileName = string.Empty;

        public VGNotification()
        {
            try
            {
                //login agent coclass object
                if (vgObject == null)
                {
                    vgObject = new PELVOVANGateNotifications();
                    vgOpera3 = vgObject as IVAIOGateNotifications3;
                }
                // This branch is reached only when the object lacks the newer interface, so it is
                // used through the older one instead.
                if (vgOpera3 == null)
                {
                    if (vgObject == null)
                    {
                        vgObject = new PELVOVANGateNotifications();
                    }
                    if (vgOpera == null)
                    {
                        vgOpera = vgObject as IVAIOGateNotifications;
                    }
                }
            }
            catch (Exception)
            { //VGNotification.dll is not exists, all method is automatically disabled 
            }
            // This runs even when COM creation failed, so the record paths are always set.
            _notificationFolderPath = GetUserDatapath() + @"Notification\";
            _notificationFileName = _notificationFolderPath + @"NotificationInfor.xml";
        }

        /// <summary>
        /// Fills configNtf in place for a notification that, when clicked, opens MiteVel.exe from
        /// the application base directory with the given arguments. BeginDate is one day in the
        /// past so the notification is eligible at once, EndDate never expires, and there is no
        /// spacing in reboots between displays. The description fields are not written here, so
        /// RegisterNotification chooses the add call from whatever strDescriptionText the caller
        /// left in place.
        /// </summary>
        public void InitialNotificationConfig(string notification, string TargetParameters,
            int numberOfDisplays, int minNumberOfSecondsBetweenDisplays,
            ref ConfigNotification configNtf)
        {
            configNtf.strApplication = MiteVelStrings.APPIDVC;
            configNtf.strMessageText = notification;

            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory ends with a directory separator, so plain concatenation gives a path
            // inside the Assets folder next to the executable.
            configNtf.strIconUrl = appPath + @"Assets\app_icon.ico";

            configNtf.strTargetOperation = "Open";
            configNtf.strTargetFile = "MiteVel.exe";
            configNtf.strTargetParameters = TargetParameters;
            configNtf.strTargetDirectory = appPath;

            configNtf.iTargetDisplay = 0x1; //Start Button

            configNtf.iNumberOfDisplays = numberOfDisplays;
            configNtf.BeginDate = DateTime.Now.AddDays(-1);
            configNtf.EndDate = DateTime.MaxValue;
            configNtf.bEndOnClick = false;
            configNtf.iMinNumberOfSecondsBetweenDisplays = minNumberOfSecondsBetweenDisplays;
            configNtf.iMinNumberOfRebootsBetweenDisplays = 0;
            configNtf.iPriority = 3; // Warning priority   
        }

        /// <summary>
        /// Sets the same fields as the overload above, plus bForCurrentUserOnly and the description
        /// text and image. A non-empty descriptionText makes RegisterNotification use
        /// AddNotification3 when the newer interface is present.
        /// </summary>
        public void InitialNotificationConfig(string notification, string TargetParameters,
             int numberOfDisplays, int minNumberOfSecondsBetweenDisplays,
            string descriptionText,string descriptionImage,
             ref ConfigNotification configNtf)
        {
            configNtf.strApplication = MiteVelStrings.APPIDVC;
            configNtf.strMessageText = notification;

            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            configNtf.strIconUrl = appPath + @"Assets\app_icon.ico";

            configNtf.strTargetOperation = "Open";
            configNtf.strTargetFile = "MiteVel.exe";
            configNtf.strTargetParameters = TargetParameters;
            configNtf.strTargetDirectory = appPath;

            configNtf.iTargetDisplay = 0x1; //Start Button

            configNtf.iNumberOfDisplays = numberOfDisplays;
            configNtf.BeginDate = DateTime.Now.AddDays(-1);
            configNtf.EndDate = DateTime.MaxValue;
            configNtf.bEndOnClick = false;
            configNtf.iMinNumberOfSecondsBetweenDisplays = minNumberOfSecondsBetweenDisplays;
            configNtf.iMinNumberOfRebootsBetweenDisplays = 0;
            configNtf.iPriority = 3; // Warning priority   
            // Of the add calls RegisterNotification can select, only AddNotification3 passes this
            // flag on.
            configNtf.bForCurrentUserOnly = false;
            configNtf.strDescriptionText = descriptionText;
            configNtf.strDescriptionImage = descriptionImage;
        }

        /// <summary>
        /// Returns true when a notification under this name is known to exist, or when a new one
        /// was added and given an ID. Example: the file maps "X" to ID "7" but the COM side no
        /// longer knows "7". GetStatus throws a COMException, the record for "X" is deleted,
        /// AddNotification returns a new ID, and "X" is recorded with that ID.
        /// </summary>
        public bool RegisterNotification(string name, ConfigNotification configPara)
        {

            bool result = false;
            string strID = string.Empty;
            // Both fields are null when COM creation failed or the object supports neither
            // interface.
            if (vgOpera == null && vgOpera3 == null)// private interface
                return false;

            if (string.IsNullOrEmpty(name))
                return false;

            if (this.GetRecord(name, out strID))
            {
                int iDisplayNum = 0;
                int iClickNum = 0;

                try
                {
                    this.GetStatus(strID, ref iDisplayNum, ref iClickNum);
                    result = true;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    this.DeleteRecord(name);
                    result = false;
                }
                catch (Exception)
                {
                }
            }
            // Any exception from GetStatus other than COMException also leads here, but without
            // deleting the old record. The file then holds two elements with this name, and
            // GetRecord returns the first one.
            if (!result)
            {
                try
                {
                    string newStrID = string.Empty;
                    // The default is the older interface's add. When the newer interface is
                    // present, a non-empty description selects AddNotification3 and an empty one
                    // selects that interface's plain add. Example: vgOpera3 set and
                    // strDescriptionText "" gives NotificationInterface31.
                    InterfaceType interfaceType = InterfaceType.NotificationInterface;
                    if (vgOpera3 != null && !string.IsNullOrEmpty(configPara.strDescriptionText))
                        interfaceType = InterfaceType.NotificationInterface3;
                    else if (vgOpera3 != null && string.IsNullOrEmpty(configPara.strDescriptionText))
                        interfaceType = InterfaceType.NotificationInterface31;

                    this.AddNotification(interfaceType, configPara, ref newStrID);
                    // An empty ID means the add call did not run or returned no ID. In that case
                    // nothing is recorded and the result stays false.
                    if (!string.IsNullOrEmpty(newStrID))
                    {
                        this.AddRecord(name, newStrID);
                        result = true;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true once the notification under this name is gone from the COM side, and then
        /// drops its record. A COMException from GetStatus means the ID is already unknown there,
        /// so only the record is deleted. Any other GetStatus exception still leads to a removal
        /// attempt. If removal throws, the method returns false and keeps the record, so a later
        /// call can retry.
        /// </summary>
        public bool RemoveNotification(string name)
        {
            bool result = false;
            string strID = string.Empty;

            if (vgOpera == null && vgOpera3 == null)
                return false;

            if (string.IsNullOrEmpty(name))
                return false;

            if (this.GetRecord(name, out strID))
            {
                int iDisplayNum = 0;
                int iClickNum = 0;

                try
                {
                    this.GetStatus(strID, ref iDisplayNum, ref iClickNum);
                    result = false;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    result = true;
                }
                catch (Exception)
                {
                }

                if (!result)
                {
                    try
                    {
                        this.RemoveNotificationfromVG(strID);
                        result = true;
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        result = false;
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
                if (result)
                {
                    this.DeleteRecord(name);
                }
            }
            else
            {
                // A name with no record counts as removed. This branch is also taken when the
                // record file is missing or fails to load, because GetRecord returns false in
                // those cases.
                result = true;
            }

            return result;
        }

        #region Private method

        /// <summary>
        /// Returns the program-data folder joined with a fixed subfolder that ends in a separator,
        /// and creates that folder if it is absent. If the service lookup or GetProgramDataPath
        /// throws, the result is string.Empty. If only the folder creation throws, the path is
        /// still returned.
        /// </summary>
        private string GetUserDatapath()
        {
            string userDataPath = string.Empty;
            string commonData = string.Empty;
            try
            {
              KnownPathManager  pathManager = AppCore.ApplicationService.GetInstanceOf<KnownPathManager>();        
              commonData = pathManager.GetProgramDataPath();
              userDataPath = commonData + @"\Sony Corporation\PELVOVAN Care\";
              if (!Directory.Exists(userDataPath))
              {
                  //create folder if folder does not exist
                  Directory.CreateDirectory(userDataPath);
              }
            }
            catch
            {
            }

            return userDataPath;
        }

        /// <summary>
        /// Removes every non-empty ID listed in the record file from the COM side, then empties the
        /// root and saves the file. A missing file gives false. A removal that throws for one ID is
        /// ignored, and its record is cleared anyway. Every child of the root must be an element;
        /// any other node type makes the foreach cast throw, and the method returns false.
        /// </summary>
        public bool RemoveAll()
        {
            bool result = false;
            string curID = string.Empty;
            XmlDocument doc = new XmlDocument();
            // With a null XmlResolver, loading does not resolve external entities or DTD
            // references in the record file.
            doc.XmlResolver = null;
            XmlElement rootElement = null;

            if (vgOpera == null && vgOpera3 == null)
                return false;
            try
            {
                //step 1. see if the record file exists
                if (!File.Exists(_notificationFileName))
                {
                    result = false;
                }
                else
                {
                    doc.Load(_notificationFileName);
                    rootElement = doc.DocumentElement;

                    if (rootElement != null && rootElement.HasChildNodes)
                    {
                        XmlNodeList nodeList = rootElement.ChildNodes;
                        foreach (XmlElement ele in nodeList)
                        {
                            curID = ele.InnerText;

                            if (string.IsNullOrEmpty(curID))
                                continue;

                            try
                            {
                                this.RemoveNotificationfromVG(curID);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // XmlElement.RemoveAll drops the root's attributes as well as its
                        // children. The root element itself stays, so the saved file is still a
                        // valid empty list.
                        rootElement.RemoveAll();
                    }
                    doc.Save(_notificationFileName);
                    result = true;
                }
            }
            catch (Exception)
            { result = false; }
            return result;
        }

        /// <summary>
        /// Appends a Notification element with name as its Name attribute and the ID as its text,
        /// creating the folder and the file when needed. It does not look for an existing element
        /// with the same name. A file that fails to load is deleted and replaced by an empty list,
        /// so any earlier records in it are lost. Any I/O or XML error returns false.
        /// </summary>
        private bool AddRecord(string name, string strID)
        {
            bool result = false;

            bool FileExists = false;
            bool DocEmpty = false;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement rootElement = null;

            try
            {
                //step 1. see if the folder exists
                if (!Directory.Exists(_notificationFolderPath))
                {
                    //create folder if folder does not exist
                    Directory.CreateDirectory(_notificationFolderPath);
                }

                //step 2. see if the record file exists
                FileExists = File.Exists(_notificationFileName);

                if (FileExists)
                {
                    //if the file exists, open it

                    try
                    {
                        doc.Load(_notificationFileName);
                        rootElement = doc.DocumentElement;
                        result = true;
                    }
                    catch (Exception)
                    {
                        //if the file is corrupted,then recreate it
                        File.Delete(_notificationFileName);
                        DocEmpty = true;
                    }
                }
                if ((!FileExists) || DocEmpty)
                {
                    //create XMLDeclaration document
                    XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);

                    //create root element
                    doc.LoadXml(@"<NotificationList/>");
                    rootElement = doc.DocumentElement;

                    doc.InsertBefore(xmldecl, rootElement);

                    result = true;
                }

                //step 3 . write data

                if (result)
                {
                    // The ID is stored as element text; GetRecord and RemoveAll read it back
                    // through InnerText.
                    XmlElement newele = doc.CreateElement("Notification");
                    newele.SetAttribute("Name", name);
                    newele.InnerText = strID;

                    rootElement.AppendChild(newele);

                    //append to end of list
                    doc.DocumentElement.InsertAfter(newele, doc.DocumentElement.LastChild);
                    doc.Save(_notificationFileName);
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes the first element whose Name attribute equals name, using a case-sensitive
        /// ordinal comparison, and saves the file. A missing file gives false. A file without that
        /// name, or with an empty root, still gives true. The loop stops right after the removal,
        /// so the live child list is not enumerated after it has changed.
        /// </summary>
        private bool DeleteRecord(string name)
        {
            bool result = false;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement rootElement = null;

            try
            {
                //step 1. see if the record file exists
                if (!File.Exists(_notificationFileName))
                {
                   
                    result = false;
                }
                else
                {
                    doc.Load(_notificationFileName);
                    rootElement = doc.DocumentElement;

                    if (rootElement != null && rootElement.HasChildNodes)
                    {
                        XmlNodeList nodeList = rootElement.ChildNodes;
                        foreach (XmlElement ele in nodeList)
                        {
                            if (ele.GetAttribute("Name").Equals(name))
                            {
                                rootElement.RemoveChild(ele);
                                break;
                            }
                        }
                        doc.Save(_notificationFileName);
                    }
                    result = true;
                }
            }
            catch (Exception)
            { 
                result = false; 
            }
            return result;
        }

        /// <summary>
        /// Returns the text of the first element whose Name attribute exactly equals name. It
        /// returns false with strID empty when the file is missing, holds no match, or throws while
        /// loading.
        /// </summary>
        private bool GetRecord(string name, out string strID)
        {
            strID = string.Empty;
            bool result = false;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlElement rootElement = null;

            try
            {
                //step 1. see if the record file exists
                if (!File.Exists(_notificationFileName))
                {
                    result = false;
                }
                else
                {
                    doc.Load(_notificationFileName);
                    rootElement = doc.DocumentElement;

                    if (rootElement != null && rootElement.HasChildNodes)
                    {
                        XmlNodeList nodeList = rootElement.ChildNodes;
                        foreach (XmlElement ele in nodeList)
                        {
                            if (ele.GetAttribute("Name").Equals(name))
                            {
                                strID = ele.InnerText;
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { 
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Calls the add method of the chosen interface. If that interface's field is null, nothing
        /// is called and NotificationID keeps its incoming value. Several fields are passed by ref,
        /// so the COM call can write values back into configPara.
        /// </summary>
        private void AddNotification(InterfaceType interfaceType,
             ConfigNotification configPara, ref string NotificationID)
        {
            switch (interfaceType)
            {
                // The older interface's call takes neither the per-user flag nor a description.
                case InterfaceType.NotificationInterface:
                    if (vgOpera != null)
                    {
                        vgOpera.AddNotification(configPara.strApplication,
                           configPara.strMessageText,
                           ref configPara.strIconUrl,
                           ref configPara.strTargetOperation,
                           ref configPara.strTargetFile,
                           ref configPara.strTargetParameters, 
                           ref configPara.strTargetDirectory,
                           ref configPara.iTargetDisplay,
                           ref configPara.iNumberOfDisplays,
                           ref configPara.BeginDate,
                           ref configPara.EndDate,
                           configPara.bEndOnClick, 
                           configPara.iMinNumberOfSecondsBetweenDisplays,
                           configPara.iMinNumberOfRebootsBetweenDisplays, 
                           configPara.iPriority,
                           out NotificationID);
                    }
                    break;
                case InterfaceType.NotificationInterface2:
                    if (vgOpera3 != null)
                    {
                        vgOpera3.AddNotification2(configPara.strApplication, 
                            configPara.strMessageText,
                            ref configPara.strIconUrl, 
                            ref configPara.strTargetOperation,
                            ref configPara.strTargetFile,
                            ref configPara.strTargetParameters,
                            ref configPara.strTargetDirectory, 
                            ref configPara.iTargetDisplay,
                            ref configPara.iNumberOfDisplays, 
                            ref configPara.BeginDate,
                            ref configPara.EndDate, 
                            configPara.bEndOnClick,
                            configPara.iMinNumberOfSecondsBetweenDisplays,
                            configPara.iMinNumberOfRebootsBetweenDisplays, 
                            configPara.iPriority,
                            configPara.bForCurrentUserOnly, 
                            out NotificationID);
                    }
                    break;
                // This is the only call that passes the description text and image. Here the icon
                // URL and target file go by value, unlike in the other calls.
                case InterfaceType.NotificationInterface3:
                    if (vgOpera3 != null)
                    {
                        vgOpera3.AddNotification3(configPara.strApplication,
                             configPara.strMessageText,
                            configPara.strIconUrl, 
                            ref configPara.strTargetOperation,
                            configPara.strTargetFile,
                            ref configPara.strTargetParameters,
                            ref configPara.strTargetDirectory, 
                            ref configPara.iTargetDisplay,
                            ref configPara.iNumberOfDisplays, 
                            ref configPara.BeginDate,
                            ref configPara.EndDate,
                            configPara.bEndOnClick,
                            configPara.iMinNumberOfSecondsBetweenDisplays,
                            configPara.iMinNumberOfRebootsBetweenDisplays,
                            configPara.iPriority,
                            configPara.bForCurrentUserOnly,
                            configPara.strDescriptionText,
                            ref configPara.strDescriptionImage,
                            out NotificationID);
                    }
                    break;
                // The newer interface's plain add, selected when there is no description text; it
                // takes the same arguments as the older-interface call.
                case InterfaceType.NotificationInterface31:
                    if (vgOpera3 != null)
                    {
                        vgOpera3.AddNotification(configPara.strApplication,
                              configPara.strMessageText,
                              ref configPara.strIconUrl,
                             ref configPara.strTargetOperation,
                             ref configPara.strTargetFile,
                             ref configPara.strTargetParameters,
                             ref configPara.strTargetDirectory,
                             ref configPara.iTargetDisplay,
                             ref configPara.iNumberOfDisplays,
                             ref configPara.BeginDate,
                             ref configPara.EndDate,
                             configPara.bEndOnClick,
                             configPara.iMinNumberOfSecondsBetweenDisplays,
                             configPara.iMinNumberOfRebootsBetweenDisplays,
                             configPara.iPriority,
                             out NotificationID);
                    }
                    break;
                default:
                    break;
            }    
        }

        /// <summary>
        /// Returns interface with specified ID
        /// </summary>
        /// <param name="strID">Unique identifier of interface</param>
        /// <param name="iDisplayNum">Number of displays</param>
        /// <param name="iClickNum">Number of times the user has clicked the message</param>
        private void GetStatus(string strID, ref int iDisplayNum, ref int iClickNum)
        {
            // Prefers the newer interface. Exceptions from the COM call propagate, and
            // RegisterNotification and RemoveNotification treat a COMException as meaning the ID
            // no longer exists. If both fields are null, the counters keep the values that were
            // passed in.
            if (vgOpera3 != null)
            {
                vgOpera3.GetStatus(strID, out iDisplayNum, out iClickNum);
            }
            else if (vgOpera != null)
            {
                vgOpera.GetStatus(strID, out iDisplayNum, out iClickNum);
            }
        }

        /// <summary>
        /// Removes interface with specified ID
        /// </summary>
        /// <param name="strID">Unique identifier of interface</param>
        private void RemoveNotificationfromVG(string strID)
        {
            // Exceptions from the COM call propagate, and the caller decides from them whether to
            // keep the record.
            if (vgOpera3 != null)
            {
                vgOpera3.RemoveNotification(strID);
            }
            else if (vgOpera != null)
            {
                vgOpera.RemoveNotification(strID);
            }
        }
    #endregion private method
    }
}
