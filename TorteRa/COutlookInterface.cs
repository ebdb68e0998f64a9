/*
 * Drives Outlook through COM interop for a host program. It attaches to or starts Outlook and then
 * fills, reads, searches and de-duplicates contact items. It also exports the current contact into
 * appointments, tasks and journal entries, collects previews of mails sent from a given address,
 * and opens drafts and template mails. Most methods share cached COM references, chiefly
 * m_objContact as the working contact and m_objMAPI as the working folder, so the host calls them
 * in sequence: InitializeOutlook, then a folder step (LocateFolder, GetSelectedFolder or
 * LocateDefaultFolder), then per-field SetDataToOutlook calls and a save, and UnInitializeOutlook
 * last. Results come back as status integers, nullable strings or separator-joined strings, and
 * most failures go to an optional log instead of propagating.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Text;

namespace TorteRa
{
    class COutlookInterface
    {
        #region MEMBERS
        /// <summary>
        /// Numbers the host passes to SetCallerApp. GetDuplicateRecordsInfo compares the stored
        /// value against two of them to choose the window class that parents its dialog. Any other
        /// number, including the remaining two members, falls through to the third window class.
        /// </summary>
        enum eCallerApp
        {
            eLDGS = 21,
            eLDGP = 20,
            eLRPRO = 10,
            eLRS = 22
        }
        /// <summary>
        /// Set true by LocateFolder on a name match and by GetSelectedFolder. While it is false,
        /// SetDataToOutlook will not create a missing contact, and the duplicate searches use the
        /// default Contacts folder instead of whatever m_objMAPI holds.
        /// </summary>
        private bool m_bIsFolderLocated;
        /// <summary>
        /// Accumulates the previews that IterateOutlkFldrNreadMails builds across the whole folder
        /// recursion. GetOutlookEmails empties it before each run and appends the closing separator
        /// at the end; being public, the host can also read it directly.
        /// </summary>
        public string m_sEmailData = "";
        /// <summary>
        /// Pipe-joined names of the user properties found by GetUserPropertyCount, handed back by
        /// GetUserFields; null when the form has no user properties.
        /// </summary>
        private string m_sUserFields;
        /// <summary>
        /// Message class that SelectContactItem passes to Items.Add, so every contact created after
        /// GetUserPropertyCount uses that custom form. It is the standard class when no form name
        /// was given.
        /// </summary>
        private string m_sContactForm;
        /// <summary>
        /// Both snapshots are taken at the start of every SetDataToOutlook call, before that call's
        /// field is written. GetFullName and GetCompanyName therefore report the contact as it was
        /// before the most recent field write.
        /// </summary>
        private string m_sFullname;
        private string m_sCompanyName;
        /// <summary>
        /// Set by SetCallerApp and read only when choosing the parent window of the duplicates
        /// dialog.
        /// </summary>
        private int m_nCallerApp;
        /// <summary>
        /// Number of previews added during one GetOutlookEmails run. It is shared by every folder
        /// of the recursion, so MAX_MAIL_COUNT limits the whole run rather than each folder.
        /// </summary>
        private int m_nMailCnt;
        /// <summary>
        /// Optional log; WriteLog and HandleErrorMessage check it for null, so logging simply does
        /// nothing when no log was set.
        /// </summary>
        CPxLog m_objLog;
        enum eGenderType
        {
            eFemale = 1,
            eMale
        };
        // Selected item
        enum eSelectedItemType
        {
            /// <summary>
            /// Return codes of GetSelectedItemType; that method uses -1 for errors, a value outside
            /// this enumeration.
            /// </summary>
            eUnknown = 0,
            eContact = 1,
            eMail = 2,
            eNote = 3
        };
        // Outlook Item Types
        enum OutlookItems
        {
            /// <summary>
            /// Codes accepted by EmptyOutlookObject, which acts only on eContactItem and
            /// eFolderItem and ignores the rest.
            /// </summary>
            eMailItem = 0,
            eAppointmentItem = 1,
            eContactItem = 2,
            eTaskItem = 3,
            eJournalItem = 4,
            eNoteItem = 5,
            ePostItem = 6,
            eMAPIItem = 7,
            eFolderItem = 8
        }
        // Initialize type
        enum eOutlookInitialize
        {
            /// <summary>
            /// InitializeOutlook compares iStatus only with eNewInstance; eAttachInstance and any
            /// other number take the attach path.
            /// </summary>
            eNewInstance = 0,
            eAttachInstance = 1
        }

        // Outlook folder name
        public const string FOLDER_NAME = "inbox";
        /// <summary>
        /// Property name in Outlook's bracket syntax passed to Items.Sort. With the descending
        /// flag, the newest mails are visited first, so the preview cap keeps the most recent
        /// matches of each folder.
        /// </summary>
        public const string RECEIVED_TIME = "[ReceivedTime]";
        public const string THREE_DOTS = "...";
        /// <summary>
        /// Bodies longer than this are cut to exactly this many characters before THREE_DOTS is
        /// appended, so a preview body holds at most 143 characters.
        /// </summary>
        public const int MAIL_PREVIEW_LENGTH = 140;
        /// <summary>
        /// Cap on previews for a whole GetOutlookEmails run, compared against m_nMailCnt before
        /// each new preview is added.
        /// </summary>
        public const int MAX_MAIL_COUNT = 25;
        /// <summary>
        /// Scratch reference to the Items of whichever folder a method last touched. Many methods
        /// overwrite it, including the duplicate searches, the mail scan and the draft listing.
        /// GetImportableRecords relies on it still holding the collection set by
        /// GetImportableRecordCount, so any such call in between redirects its GetNext walk.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Items m_objItems;
        /// <summary>
        /// Holds the latest Restrict result from the duplicate searches or the Inbox search.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Items m_objRestrictedItems;
        /// <summary>
        /// Working folder shared by contact creation, duplicate search, import and mail lookup.
        /// LocateFolder, LocateDefaultFolder, LaunchOutlookFolder, GetSelectedFolder and
        /// GetOutlookEmails each replace it.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder m_objMAPI;
        private Microsoft.Office.Interop.Outlook.MAPIFolder m_objMAPIInbox;
        /// <summary>
        /// Cached drafts folder. Once it is set, GetSelectedFolder_For_Draft and
        /// GetAllDraft_Subject use it and ignore the folder IDs they are given.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder m_objMAPI_Draft;
        /// <summary>
        /// Folder collection that LocateFolder walks. After a match it is replaced by the matched
        /// folder's subfolders and stays cached, so the next LocateFolder call searches those
        /// children instead of the top level.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Folders m_objFolders;
        private Microsoft.Office.Interop.Outlook._Explorer m_objExplorer;
        /// <summary>
        /// Explorer selection cached by GetSelectedContactCount; GetActiveContact indexes into this
        /// same object.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Selection m_objSelection;
        /// <summary>
        /// The working contact that nearly every read, write, export and save method acts on.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._ContactItem m_objContact;
        private Microsoft.Office.Interop.Outlook._NameSpace m_objNamespace;
        /// <summary>
        /// Namespace shared with the host; InitializeOutlook stores the same object here that it
        /// keeps in m_objNamespace.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._NameSpace m_objTempNamespace;
        private Microsoft.Office.Interop.Outlook._Application m_objApplication;//Original Oulook Application.
        private Microsoft.Office.Interop.Outlook._Application m_objTempApplication;//Outlook Copy of Application in Management Sheet.
        /// <summary>
        /// Separate application and namespace pair used only by SearchInOutlookMail, created there
        /// with a new Application rather than through InitializeOutlook.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Application m_objInboxApplication;
        private Microsoft.Office.Interop.Outlook._NameSpace m_objInboxNamespace;
        private Microsoft.Office.Interop.Outlook._MailItem m_objMailItem;
        COutlookDictionary m_objODict = new COutlookDictionary();
        COutlookDictionary m_objRootFolderDict = new COutlookDictionary();
        /// <summary>
        /// Contacts found by the contact duplicate searches, keyed 1..n in match order;
        /// GetTheDuplicateContactItem picks from it by key.
        /// </summary>
        COutlookDictionary m_objContactItems = new COutlookDictionary();
        /// <summary>
        /// Matches of GetDuplicateEmailRecords, keyed 1..n, read back by GetDuplicateEmailItem.
        /// </summary>
        COutlookDictionary m_objEmailItems = new COutlookDictionary();
        #endregion MEMBERS

        #region OUTLOOK

        //FOR Writing Log
        public void WriteLog(string sLogEntry)
        {
            // The entry is dropped silently when no log object has been set.
            if (m_objLog != null)
            {
                m_objLog.WL(sLogEntry);
            }
        }

        //Object of Namespace
        public void SetNamespaceObject(Microsoft.Office.Interop.Outlook._NameSpace objNamespace)
        {
            // Assigning null to the parameter clears only the local copy; the caller's variable
            // and this field still refer to the same COM object.
            m_objTempNamespace = objNamespace;
            objNamespace = null;
        }
        //Object od Application in Management sheet
        public void SetApplicationObject(Microsoft.Office.Interop.Outlook._Application objApplication)
        {
            // Same pattern as SetNamespaceObject: the stored field and the caller's variable keep
            // sharing one COM object.
            m_objTempApplication = objApplication;
            objApplication = null;
        }

        //Finding a window handle by its class name
        [DllImport("User32.dll")]
        public static extern IntPtr FindWindow(string strClassName, string strWindowName);

        //Getting Application object from management sheet.
        public Microsoft.Office.Interop.Outlook._Application GetApplicationObject()
        {
            // Returns the stored reference as is; it is null until InitializeOutlook succeeds or
            // the host calls SetApplicationObject.
            return m_objTempApplication;
        }
        //Setting User Fields
        public void SetUserFields(string sUserFields)
        {
            m_sUserFields = sUserFields;
        }
        //Getting Namespace from Management Sheet.
        public Microsoft.Office.Interop.Outlook._NameSpace GetNamespaceObject()
        {
            try
            {
                // On first use the namespace is derived from the application, which itself is
                // taken from the temp reference when m_objApplication is null. If both application
                // references are null, GetNamespace throws and the catch returns null.
                if (m_objTempNamespace == null)
                {
                    if (m_objApplication == null)
                    {
                        m_objApplication = GetApplicationObject();
                    }
                    m_objTempNamespace = m_objApplication.GetNamespace("MAPI");
                }
                return m_objTempNamespace;
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "--GtNmspcObj - OLK XCP THROWN ");
                return (null);
            }

        }
        //Error Messages Sets to Log
        public void HandleErrorMessage(Exception objException, string sMessage)
        {
            try
            {
                // The entry is the message, a dash and the exception text. The outer catch
                // swallows any failure of logging itself, so error reporting never throws back
                // into the failing method.
                String sLogEntry = sMessage;
                sLogEntry += "-";
                sLogEntry += objException.Message;
                if (m_objLog != null)
                {
                    m_objLog.WL(sLogEntry);

                }
            }
            catch (Exception)
            {
            }
            return;
        }
        //Setting Log Object
        public void SetLog(CPxLog objPxLog)
        {
            // Passing null closes and drops the current log. Passing a new log replaces the
            // reference without closing the old one, so closing a replaced log is left to whoever
            // owns it.
            if (objPxLog == null && m_objLog != null)
            {
                m_objLog.CloseLog();
                m_objLog = null;
            }
            // A null argument with no current log simply leaves the field null.
            m_objLog = objPxLog;
        }
        //Initialize Outlook with MAPI
        public int InitializeOutlook(int iStatus)
        {
            try
            {
                //Condition for Outlook Object from Mangemnt sheet
                if (m_objApplication != null)
                {
                    // A second call keeps the existing application and returns success without
                    // touching the namespace; GetNamespaceObject creates the namespace lazily
                    // later if needed.
                    return (1);
                }
                WriteLog("-- IntzOlk - OLK INTLZD --");
                // iStatus 0 starts a new Outlook process. Any other value attaches to an instance
                // already registered as running, through Marshal.GetActiveObject with the Outlook
                // ProgID.
                if (iStatus == (int)eOutlookInitialize.eNewInstance)
                {
                    m_objApplication = new Microsoft.Office.Interop.Outlook.Application();
                }
                else
                {
                    try
                    {
                        m_objApplication = (Microsoft.Office.Interop.Outlook._Application)(Marshal.GetActiveObject("Outlook.Application"));
                    }
                    catch (System.Exception objEx)
                    {
                        // GetActiveObject throws when no Outlook is registered yet, so the first
                        // failure waits 10 seconds for a starting Outlook. A throw inside the
                        // following loop is not caught here; it reaches the outer catch, which
                        // waits another 10 seconds and tries once more.
                        WriteLog("-- Entered Sleep 10s");
                        System.Threading.Thread.Sleep(10000);
                        for (int i = 1; i <= 5; i++)
                        {
                            m_objApplication = (Microsoft.Office.Interop.Outlook._Application)(Marshal.GetActiveObject("Outlook.Application"));
                            if (m_objApplication != null)
                            {
                                WriteLog("-- break----");
                                break;
                            }
                        }
                    }
                }
                // Result codes: 1 attached or already attached, 0 no application object, -1
                // exception.
                if (m_objApplication == null)
                {
                    WriteLog("-- IntzOlk - OLK INTLZ FLD --");
                    return (0);
                }

                // After this both the namespace and the application also sit in the temp fields,
                // so GetNamespaceObject and GetApplicationObject hand out these same objects from
                // now on.
                m_objNamespace = m_objApplication.GetNamespace("MAPI");
                SetNamespaceObject(m_objNamespace);
                SetApplicationObject(m_objApplication);
                return (1);
            }
            catch (Exception objException)
            {
                try
                {
                    // Last attach attempt after another 10 seconds. Even when it succeeds, -1 is
                    // still returned, so after a -1 m_objApplication may be set and the next call
                    // returns 1 at once, leaving the namespace to be created lazily.
                    System.Threading.Thread.Sleep(10000);
                    m_objApplication = (Microsoft.Office.Interop.Outlook._Application)
                        (Marshal.GetActiveObject("Outlook.Application"));
                }
                catch (Exception objEx1)
                {
                    WriteLog("-- In Final Catch");
                }
                HandleErrorMessage(objException, "-- IntzOlk - XCP THROWN --");
                return (-1);
            }
        }
        //Uninitialize Outlook with MAPI
        public bool UnInitializeOutlook()
        {
            try
            {
                // Each cached reference is forced to a zero reference count with
                // FinalReleaseComObject and then nulled: contact, items, folder and folders first,
                // then namespace and application, then their temp twins and the drafts folder. Any
                // later use of these fields therefore needs a fresh InitializeOutlook.
                if (m_objContact != null)
                {
                    Marshal.FinalReleaseComObject(m_objContact);
                    m_objContact = null;
                }
                if (m_objItems != null)
                {
                    Marshal.FinalReleaseComObject((m_objItems));
                    m_objItems = null;
                }
                if (m_objMAPI != null)
                {
                    Marshal.FinalReleaseComObject(m_objMAPI);
                    m_objMAPI = null;
                }
                if (m_objFolders != null)
                {
                    Marshal.FinalReleaseComObject((m_objFolders));
                    m_objFolders = null;
                }
                if (m_objSelection != null)
                {
                    Marshal.FinalReleaseComObject((m_objSelection));
                    m_objSelection = null;
                }
                if (m_objExplorer != null)
                {
                    Marshal.FinalReleaseComObject((m_objExplorer));
                    m_objExplorer = null;
                }
                if (m_objNamespace != null)
                {
                    Marshal.FinalReleaseComObject((m_objNamespace));
                    m_objNamespace = null;
                }

                if (m_objApplication != null)
                {
                    Marshal.FinalReleaseComObject((m_objApplication));
                    m_objApplication = null;
                }

                // After InitializeOutlook the temp fields refer to the same objects just released
                // above, so these calls act on wrappers whose count is already zero.
                if (m_objTempApplication != null)
                {
                    Marshal.FinalReleaseComObject((m_objTempApplication));
                    m_objTempApplication = null;
                }

                if (m_objTempNamespace != null)
                {
                    Marshal.FinalReleaseComObject((m_objTempNamespace));
                    m_objTempNamespace = null;
                }

                if (m_objMAPI_Draft != null)
                {
                    Marshal.FinalReleaseComObject((m_objMAPI_Draft));
                    m_objMAPI_Draft = null;
                }

                // Collecting and waiting for finalizers lets wrappers that were only dropped, such
                // as loop variables and locals from earlier calls, give up their COM references
                // too.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                WriteLog("-- UnIntzOlk - OLK UN INTLZD --");
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "--UnIntzOlk - XCP THROWN ");
                return (false);
            }
        }
        //Check MAIL available in Outlook
        public bool MailConfigured()
        {
            try
            {
                Microsoft.Win32.RegistryKey regProfiles;
                // Outlook mail profiles are kept as subkeys of this per-user key, so zero subkeys
                // means no profile. If the key is missing, OpenSubKey returns null, the property
                // access throws and the catch reports false.
                regProfiles = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles");
                if (regProfiles.SubKeyCount.Equals(0))
                {
                    regProfiles.Close();
                    WriteLog("-- MlCnfg - eMail Not Configured --");
                    return (false);
                }
                regProfiles.Close();
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- MlCnfg - XCP THROWN --");
                return (false);
            }
        }
        //Method to set Notes to contact selected
        public bool SetNotesToOutlook(string sNotes)
        {
            // Unlike most methods here, this one has no try block, so a COM failure during Body
            // access or Save reaches the caller.
            if (m_objContact == null)
            {
                WriteLog("-- StNts - CNT MPTY --");
                return (false);
            }
            string sTemp = m_objContact.Body;
            if (sTemp != null)
            {
                // The literal backslash-r-backslash-n text is a marker that the Replace below
                // turns into a real newline. For example, notes "A" and an existing body "B"
                // become "A", a newline, then "B", with the new notes placed first.
                sTemp = "\\r\\n" + sTemp;
            }
            sNotes += sTemp;
            // The Replace also converts any marker text already inside the notes or the old body.
            sNotes = sNotes.Replace("\\r\\n", "\n");
            m_objContact.Body = sNotes;
            // Saved at once, unlike SetDataToOutlook's field writes, which wait for
            // saveTransferredContact.
            m_objContact.Save();
            return (true);
        }
        //Attachment to item
        public bool SetAttachment(string sData, int iLength)
        {
            try
            {
                // The attachment is taken from sData, a file path, and embedded by value (a copy
                // of the file) at position 1 under a fixed display name.
                if (m_objContact == null)
                {
                    WriteLog("-- StAttch - Cnt empty");
                    return (false);
                }
                Microsoft.Office.Interop.Outlook.Attachments objAttachments = m_objContact.Attachments;
                objAttachments.Add(sData, Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue, 1, "Setting Attachment");
                // Saved immediately so the attachment persists even if the host never saves again.
                m_objContact.Save();
                objAttachments = null;
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- StAttch - XCP THROWN --");
                return (false);
            }
        }
        //Getter method for Contact Body
        public string GetBody()
        {
            // Returns null both for a missing contact and for a contact whose body is empty, so
            // callers cannot use null alone to tell the two apart.
            if (m_objContact == null)
            {
                WriteLog("-- GtBdy - CNT MPTY");

                return (null);
            }
            return (m_objContact.Body);
        }
        //Getter method for Contact Street address
        public string GetAddressStreet()
        {
            // Same null convention without a log entry; returns the business street, not the home
            // one.
            if (m_objContact == null) { return (null); }
            return (m_objContact.BusinessAddressStreet);
        }
        //Method to quit Outlook
        public void KillOutlook()
        {
            // Quit asks Outlook to close but leaves every cached reference in place;
            // UnInitializeOutlook is still what releases them.
            if (m_objApplication != null)
            {
                m_objApplication.Quit();
            }
        }
        //Method to get the type of the selected folder items
        public int GetSelectedItemType(ref string sSelectedItemType)
        {
            try
            {
                // Logon with ShowDialog set to 1 lets Outlook prompt for a profile when no session
                // exists yet. The explorer comes from m_objApplication, which must already be set;
                // otherwise the call throws and -1 is returned.
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtSelcItm - NS MPTY --");
                    return (-1);
                }
                m_objNamespace.Logon(null, null, 1, null);
                Microsoft.Office.Interop.Outlook._Explorer objExplorer = m_objApplication.ActiveExplorer();
                if (objExplorer == null)
                {
                    WriteLog("-- GtSelcItm - EXP MPTY --");
                    return (-1);
                }
                // The current folder's default message class picks the code by exact,
                // case-sensitive comparison: IPM.Contact gives 1, IPM.mail gives 2, IPM.Note gives
                // 3, anything else 0. The raw class text is also passed back through the ref
                // argument.
                sSelectedItemType = objExplorer.CurrentFolder.DefaultMessageClass.ToString();
                objExplorer = null;
                if (sSelectedItemType.CompareTo("IPM.Contact") == 0)
                {
                    return ((int)eSelectedItemType.eContact);
                }
                if (sSelectedItemType.CompareTo("IPM.mail") == 0)
                {
                    return ((int)eSelectedItemType.eMail);
                }
                if (sSelectedItemType.CompareTo("IPM.Note") == 0)
                {
                    return ((int)eSelectedItemType.eNote);
                }
                return ((int)eSelectedItemType.eUnknown);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtSelcItm - XCP THROWN --");
                return (-1);
            }
        }
        //Method to get the user property count of a contact form
        public int GetUserPropertyCount(string sForm, string sFolderPath)
        {
            int iCount = -1;
            int iPropertyCount = -1;
            string sUserFields = null;
            try
            {
                // A null or blank form name stores the standard contact class and returns 0
                // without creating any item.
                sForm = (sForm == null) ? null : sForm.Trim();
                if (sForm == null || sForm.Length == 0)
                {
                    m_sContactForm = "IPM.Contact";
                    return (0);
                }
                m_sContactForm = sForm;
                // Creating an item of the custom form is what exposes that form's user properties.
                // If SelectContactItem could not create it and no contact exists yet, a plain
                // contact from CreateItem stands in.
                SelectContactItem(m_sContactForm);
                if (m_objContact == null)
                {
                    m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem);
                }
                Microsoft.Office.Interop.Outlook.UserProperties objUserProperties = m_objContact.UserProperties;
                if (objUserProperties == null)
                {
                    WriteLog("-- GtUsrPrpCnt - USRPROP MPTY --");
                    return (0);
                }
                // Names are joined with '|' only between entries: properties A, B and C give
                // "A|B|C" and a return value of 3. With zero properties the loop adds nothing and
                // the stored field becomes null.
                iCount = objUserProperties.Count;
                iPropertyCount = iCount;
                foreach (Microsoft.Office.Interop.Outlook.UserProperty objUserProperty in objUserProperties)
                {
                    sUserFields += objUserProperty.Name;
                    iCount--;
                    if (iCount != 0)
                    {
                        sUserFields += "|";
                    }
                }
                SetUserFields(sUserFields);
                if (objUserProperties != null)
                {
                    // Only the properties collection is released; the newly created contact stays
                    // as m_objContact for the following field writes.
                    Marshal.FinalReleaseComObject(objUserProperties);
                    objUserProperties = null;
                }
                return (iPropertyCount);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "--GtUsrPrpCnt - ctch--");
                return (-1);
            }
        }
        //Method to add a new contact item of the given form
        public void SelectContactItem(string sForm)
        {
            // The new item is created in m_objMAPI, which falls back to the default Contacts
            // folder only when no folder is cached. Items.Add with a message class gives an
            // unsaved item, and nothing persists until Save, for example through
            // saveTransferredContact.
            Microsoft.Office.Interop.Outlook._Items objItems = null;
            if (m_objMAPI == null)
            {
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtUsrPropCnt - NS MPTY --");
                    return;
                }
                m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                if (m_objMAPI == null)
                {
                    WriteLog("-- GtUsrPropCnt - MPI MPTY --");
                    return;
                }
            }
            // Any early return above leaves m_objContact unchanged, so callers check it afterwards
            // rather than relying on a result value.
            objItems = m_objMAPI.Items;
            if (objItems == null)
            {
                WriteLog("-- GtUsrPropCnt - ITM MPTY --");
                return;
            }
            // The cast requires the form to produce a contact-type item; a class that yields
            // another item type throws to the caller, since this method has no try block.
            m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)objItems.Add(sForm);
            objItems = null;
        }
        //Getter method for Outlook version
        public string GetOutlookVersion()
        {
            if (m_objApplication == null)
            {
                WriteLog("-- GtOlkVrsn - AP MPTY --");
                return (null);
            }
            // The version text starts with the major number before the first dot, which
            // OpenEmailTemplate parses to choose how it sets the body.
            return (m_objApplication.Version);
        }
        //Method to release an Outlook object
        public void EmptyOutlookObject(int iType)
        {
            // Only codes 2 (contact) and 8 (folder collection) release anything. Releasing the
            // folder collection also makes LocateFolder start again from the top-level folders.
            switch (iType)
            {
                case (int)OutlookItems.eContactItem:
                    if (m_objContact != null)
                    {
                        Marshal.FinalReleaseComObject(m_objContact);
                        m_objContact = null;
                    }
                    break;
                case (int)OutlookItems.eFolderItem:
                    if (m_objFolders != null)
                    {
                        Marshal.FinalReleaseComObject(m_objFolders);
                        m_objFolders = null;
                    }
                    break;
            }
        }
        //Method to set contact Values
        public void SetDataToOutlook(PLUGINLPDATA lpData)
        {
            // lpData carries a field code, the text and a declared text length; the code selects
            // which contact property receives the text.
            int i = -1, iLength = -1;
            string sData = lpData.m_flddata;
            i = lpData.m_flType;
            iLength = lpData.m_fldlen;

            // A missing contact is created only once a folder has been located; otherwise the
            // field is dropped silently.
            if (m_objContact == null)
            {
                if (m_bIsFolderLocated) { SelectContactItem(m_sContactForm); }
                else { return; }
            }



            if (m_objContact == null) { return; }

            // Snapshot taken before the write below, so right after setting a last name the stored
            // full name still shows the old one.
            m_sFullname = m_objContact.FullName;
            m_sCompanyName = m_objContact.CompanyName;
            try
            {
                // These writes change only the in-memory item; nothing is saved here, so callers
                // finish with saveTransferredContact or DisplayContact.
                switch (i)
                {
                    case (int)COutlookDictionary.eContactItems.eFirstName:
                        m_objContact.FirstName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eLastName:
                        m_objContact.LastName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eMiddleName:
                        m_objContact.MiddleName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eNickName:
                        m_objContact.NickName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eStreet:
                        m_objContact.BusinessAddressStreet = sData;
                        // Writing a street also makes that address the contact's mailing address,
                        // so whichever of business or home street was written last decides it.
                        SetMailingAddress((int)Microsoft.Office.Interop.Outlook.OlMailingAddress.olBusiness);
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomeStreet:
                        m_objContact.HomeAddressStreet = sData;
                        SetMailingAddress((int)Microsoft.Office.Interop.Outlook.OlMailingAddress.olHome);
                        break;
                    case (int)COutlookDictionary.eContactItems.eCompanyName:
                        m_objContact.CompanyName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eJobTitle:
                        m_objContact.JobTitle = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eDepartment:
                        m_objContact.Department = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eEmail1:
                        m_objContact.Email1Address = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eEmail2:
                        m_objContact.Email2Address = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eEmail3:
                        m_objContact.Email3Address = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCity:
                        m_objContact.BusinessAddressCity = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eState:
                        m_objContact.BusinessAddressState = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePostalCode:
                        m_objContact.BusinessAddressPostalCode = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCountry:
                        m_objContact.BusinessAddressCountry = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eBusinessPOBox:
                        m_objContact.BusinessAddressPostOfficeBox = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomeCity:
                        m_objContact.HomeAddressCity = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomeState:
                        m_objContact.HomeAddressState = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomePostalCode:
                        m_objContact.HomeAddressPostalCode = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomeCountry:
                        m_objContact.HomeAddressCountry = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomePOBox:
                        m_objContact.HomeAddressPostOfficeBox = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherCity:
                        m_objContact.OtherAddressCity = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherState:
                        m_objContact.OtherAddressState = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherPostalCode:
                        m_objContact.OtherAddressPostalCode = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherCountry:
                        m_objContact.OtherAddressCountry = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherPOBox:
                        m_objContact.OtherAddressPostOfficeBox = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePhone1:
                        m_objContact.BusinessTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePhone2:
                        m_objContact.HomeTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePhone3:
                        m_objContact.Business2TelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePhone4:
                        m_objContact.Home2TelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherPhone:
                        m_objContact.OtherTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCompanyPhone:
                        m_objContact.CompanyMainTelephoneNumber = sData;
                        break;

                    case (int)COutlookDictionary.eContactItems.eCarPhone:
                        m_objContact.CarTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eMobile:
                        m_objContact.MobileTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePager:
                        m_objContact.PagerNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eAssistantPhone:
                        m_objContact.AssistantTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCallBack:
                        m_objContact.CallbackTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eRadio:
                        m_objContact.RadioTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eTelex:
                        m_objContact.TelexNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eTTYTDD:
                        m_objContact.TTYTDDTelephoneNumber = sData;
                        break;

                    case (int)COutlookDictionary.eContactItems.eCompanyFax:
                        m_objContact.BusinessFaxNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eHomeFax:
                        m_objContact.HomeFaxNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOtherFax:
                        m_objContact.OtherFaxNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eBusinessHomePage:
                        m_objContact.BusinessHomePage = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.ePersonalHomePage:
                        m_objContact.PersonalHomePage = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eBoss:
                        m_objContact.ManagerName = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOffice:
                        m_objContact.OfficeLocation = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eAssistantName:
                        m_objContact.AssistantName = sData;
                        break;

                    case (int)COutlookDictionary.eContactItems.eHobby:
                        m_objContact.Hobby = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eGovID:
                        m_objContact.GovernmentIDNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eISDN:
                        m_objContact.ISDNNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eFTP:
                        m_objContact.FTPSite = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eTitle:
                        m_objContact.Title = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCategory:
                        // Categories are appended rather than replaced: an existing "A" plus data
                        // "B" gives "A,B". With no categories yet, the data is used alone.
                        string sCategories = m_objContact.Categories;
                        if (sCategories != null)
                        {
                            sCategories += ",";
                        }
                        sCategories += sData;
                        m_objContact.Categories = sCategories;
                        break;
                    case (int)COutlookDictionary.eContactItems.eReferredBy:
                        m_objContact.ReferredBy = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eUser1:
                        m_objContact.User1 = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eUser2:
                        m_objContact.User2 = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eUser3:
                        m_objContact.User3 = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eUser4:
                        m_objContact.User4 = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eProfession:
                        m_objContact.Profession = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eSuffix:
                        m_objContact.Suffix = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eCallerName:
                        m_objContact.AssistantTelephoneNumber = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eSpouse:
                        m_objContact.Spouse = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eGender:
                        // Only the exact, case-sensitive values "Female" or "F" and "Male" or "M",
                        // after trimming, change the gender; any other text leaves it as it was.
                        string sGender = sData.Trim();
                        if (sGender.CompareTo("Female") == 0 || sGender.CompareTo("F") == 0) { m_objContact.Gender = Microsoft.Office.Interop.Outlook.OlGender.olFemale; }
                        else if (sGender.CompareTo("Male") == 0 || sGender.CompareTo("M") == 0) { m_objContact.Gender = Microsoft.Office.Interop.Outlook.OlGender.olMale; }
                        break;

                    case (int)COutlookDictionary.eContactItems.eBillingInfo:
                        m_objContact.BillingInformation = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eInitials:
                        m_objContact.Initials = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eOnlineDirectoryServer:
                        m_objContact.InternetFreeBusyAddress = sData;
                        break;
                    case (int)COutlookDictionary.eContactItems.eAccount:
                        m_objContact.Account = sData;
                        break;

                    case (int)COutlookDictionary.eContactItems.eOtherStreet:
                        m_objContact.OtherAddressStreet = sData;
                        break;

                    case (int)COutlookDictionary.eContactItems.eNotes:

                        // Notes go after a blank line at the end of any existing body. Literal
                        // backslash-r-backslash-n sequences anywhere in the combined text are then
                        // turned into single newlines.
                        string strBody = m_objContact.Body;
                        if (strBody != null)
                        {
                            strBody += "\r\n" + "\r\n";
                        }
                        strBody += sData;
                        strBody = strBody.Replace("\\r\\n", "\n");
                        m_objContact.Body = strBody;
                        break;

                    // These two codes are accepted but write nothing to the contact.
                    case (int)COutlookDictionary.eContactItems.eFullName:
                        break;
                    case (int)COutlookDictionary.eContactItems.ePrivate:
                        break;
                    default:
                        // Codes in the user-field range map to the contact's 1-based
                        // UserProperties by their distance from eUser4: the code one above eUser4
                        // gives j = 0 and so property 1.
                        if (i >= (int)COutlookDictionary.eContactItems.eUserFieldsStart && i <= (int)COutlookDictionary.eContactItems.eUserFieldsEnd)
                        {
                            string sUserFieldName = null, sUserFieldData = null;
                            // Data of the form name,value keeps only the value. For example,
                            // "Color,Red" with length 9 has its comma at index 5 and yields
                            // Substring(6, 3) = "Red". The declared length must not exceed the
                            // text, or Substring throws and the catch logs it.
                            int iIndex = sData.IndexOf(',');
                            int j = i - ((int)COutlookDictionary.eContactItems.eUser4 + 1);
                            if (iIndex > 0)
                            {
                                sUserFieldName = sData.Substring(0, iIndex);
                                sUserFieldData = sData.Substring(iIndex + 1, iLength - (iIndex + 1));
                                sData.Trim();
                            }

                            // With no comma, or a comma at index 0, neither part is set and the
                            // whole text becomes the value.
                            if (sUserFieldName == null && sUserFieldData == null)
                            {
                                sUserFieldData = sData;
                            }

                            // The value goes in by position, not by the name before the comma, so
                            // it lands on whatever property sits at that index in the item's
                            // property collection.
                            m_objContact.UserProperties[j + 1].Value = sUserFieldData;
                        }
                        break;
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- STDtOLK - XCP THROWN --");
            }
        }
        //Method to trim user field data
        public void TrimUserFieldData(ref string sUserFieldData)
        {
            // Caps the text at 50 characters: a 60-character value keeps its first 50, shorter
            // values pass unchanged, and a null reference throws.
            int iLength = sUserFieldData.Length;
            if (iLength > 50)
            {
                sUserFieldData = sUserFieldData.Remove(50);
            }
        }
        //Method to save contact
        public bool saveTransferredContact()
        {
            try
            {
                if (m_objContact == null)
                {
                    WriteLog("-- svCnt - CNT MPTY --");
                    return (false);
                }
                // Persists the field writes made by SetDataToOutlook and the other methods that
                // only change the in-memory item.
                m_objContact.Save();
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- svCnt - XCP THROWN --");
                return (false);
            }
        }
        //Method to set MailingAddress
        public void SetMailingAddress(Object obj)
        {
            if (m_objContact == null)
            {
                WriteLog("-- StMlgAdd - CNT MPTY --");
                return;
            }
            // obj must box an OlMailingAddress or an int, which unboxes to the int-based
            // enumeration; any other boxed type makes the cast throw, and nothing here catches it.
            m_objContact.SelectedMailingAddress = (Microsoft.Office.Interop.Outlook.OlMailingAddress)obj;
        }
        //Method to display contact
        public bool DisplayContact()
        {
            try
            {
                if (m_objContact == null)
                {
                    WriteLog("-- DspCnt - CNT MPTY --");
                    return (false);
                }
                // Saving before showing means the window opens on the stored item. Display(false)
                // returns at once instead of waiting for the window to close.
                saveTransferredContact();
                m_objContact.Display(false);
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- DspCnt - XCP THROWN --");
                return (false);
            }
        }
        //Method to get Contact-Entry ID
        public string GetContactID()
        {
            try
            {
                if (m_objContact == null)
                {
                    WriteLog("-- GtCntctID - CNT MPTY --");
                    return (null);
                }
                return (m_objContact.EntryID);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtCntctID - XCP THRWN --");
                return (null);
            }
        }
        //Method to Locat folder 
        public bool LocateFolder(string sFolderPath)
        {
            string sName;
            bool b = false;
            try
            {
                // sFolderPath is compared as a single folder name, exactly and case-sensitively,
                // against the folders in the cached collection, which are the top-level folders on
                // the first call.
                if (sFolderPath == null)
                {
                    WriteLog("-- LocFldr - FLDR PTH MPTY -- ");
                    return (false);
                }
                if (m_objNamespace == null)
                {
                    m_objNamespace = m_objApplication.GetNamespace("MAPI");
                    if (m_objNamespace == null)
                    {
                        WriteLog("-- LocFldr - NS MPTY -- ");
                        return (false);
                    }
                }
                if (m_objFolders == null)
                {
                    m_objFolders = m_objNamespace.Folders;
                }
                // GetFirst and GetNext walk the collection; running past the end yields null,
                // which ends the search as not found and clears the located flag.
                m_objMAPI = m_objFolders.GetFirst();
                while (b == false)
                {
                    if (m_objMAPI != null)
                    {
                        sName = m_objMAPI.Name;
                    }
                    else
                    {
                        m_bIsFolderLocated = false;
                        return (b);
                    }
                    if (sName.CompareTo(sFolderPath) == 0)
                    {
                        b = true;
                        // On a match the cached collection is swapped for the match's subfolders
                        // and kept, so a later call looks among those children unless
                        // EmptyOutlookObject with the folder code has cleared it first.
                        m_objFolders = m_objMAPI.Folders;
                    }
                    else
                    {
                        m_objMAPI = m_objFolders.GetNext();
                    }
                }
                m_bIsFolderLocated = true;
                return (b);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "--LocFldr - XCP THRWN--");
                return (false);

            }
        }
        //Method to Locate default folder
        public String LocateDefaultFolder()
        {
            Microsoft.Office.Interop.Outlook._Items objItems = null;
            try
            {
                if (m_objNamespace == null)
                {
                    m_objNamespace = m_objApplication.GetNamespace("MAPI");

                    if (m_objNamespace == null)
                    {
                        WriteLog("-- LocDefFld - NS MPTY --");

                        return (null);
                    }
                }
                // Besides choosing the default Contacts folder as the working folder, this creates
                // a new unsaved standard contact there as m_objContact, ready for
                // SetDataToOutlook.
                m_objMAPI =
                    m_objNamespace.GetDefaultFolder(
                    Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                if (m_objMAPI == null)
                {
                    WriteLog("-- LocDefFld - MP MPTY --");
                    return (null);
                }

                objItems = m_objMAPI.Items;
                if (objItems == null)
                {
                    WriteLog("-- LocDefFld - ITM MPTY --");
                    return (null);
                }
                m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)objItems.Add("IPM.Contact");
                objItems = null;
                // Returns the folder's display name, or null on any failure, leaving the located
                // flag untouched.
                return (m_objMAPI.Name);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "--LocDefFld - XCP THRWN--");
                return (null);
            }
        }
        //Method to SelectedContact count
        public int GetSelectedContactCount(ref string sMessageClass)
        {
            int iCnt = -1;
            try
            {
                // The application is re-read from the temp reference on every call. The explorer
                // and its selection are cached so GetActiveContact can index the same selection
                // afterwards.
                m_objApplication = GetApplicationObject();
                if (m_objApplication == null)
                {
                    WriteLog("-- GtActvCntct - AP MPTY --");
                    return (-1);
                }
                m_objExplorer = m_objApplication.ActiveExplorer();
                if (m_objExplorer == null)
                {
                    WriteLog("-- GtActvCntct - EXP MPTY --");
                    return (-1);
                }
                // The folder's default message class goes back through the ref argument even when
                // the selection check below fails.
                sMessageClass = m_objExplorer.CurrentFolder.DefaultMessageClass.ToString();
                sMessageClass.Trim();
                m_objSelection = m_objExplorer.Selection;
                if (m_objSelection == null)
                {
                    WriteLog("-- GtActvCntct - SLCTN MPTY --");
                    return (-1);
                } iCnt = m_objSelection.Count; if (iCnt == 0)
                {
                    // A count of zero returns -1 like the failure paths; a positive count includes
                    // selected items of every type, not just contacts.
                    WriteLog("-- GtActvCntct - CNT COUNT MPTY --");
                    return (-1);
                }
                return (iCnt);
            }

            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtSlctdCntCnt - XCP THROWN --");
                return (-1);
            }
        }
        //Nethod to Get Active Contact based on - SelectedCount
        public bool GetActiveContact(int iTemp)
        {
            try
            {
                // Selection indexes start at 1, so callers loop from 1 to the count from
                // GetSelectedContactCount; an index outside that range throws and is reported as
                // false.
                Object objContact = m_objSelection[iTemp];
                if (objContact is Microsoft.Office.Interop.Outlook._ContactItem)
                {
                    m_objContact =
                        (Microsoft.Office.Interop.Outlook._ContactItem)objContact;
                    return (true);
                }
                else
                {
                    // Items that are not contacts are released at once, and m_objContact keeps its
                    // previous value, so callers must check the result before using the contact.
                    if (objContact != null)
                    {
                        Marshal.FinalReleaseComObject(objContact);
                        objContact = null;
                    }
                    return (false);
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtActvCntct - XCP THROWN --");
                return (false);
            }

        }
        //Method to Getdata from Outlook
        public string GetDataFromOutlook(int iCapID)
        {
            try
            {
                // A null contact is only logged. Known codes then throw on the dereference and
                // come back as null through the catch, while unknown codes return null without
                // touching the contact.
                if (m_objContact == null) { WriteLog("-- GtDtFrmOlk - CNT MPTY --"); }
                switch (iCapID)
                {
                    case (int)COutlookDictionary.eContactItems.eFirstName:
                        {
                            return (m_objContact.FirstName);
                        }
                    case (int)COutlookDictionary.eContactItems.eLastName:
                        {
                            return (m_objContact.LastName);
                        }
                    case (int)COutlookDictionary.eContactItems.eMiddleName:
                        {
                            return (m_objContact.MiddleName);
                        }
                    case (int)COutlookDictionary.eContactItems.eFullName:
                        {
                            return (m_objContact.FullName);
                        }
                    case (int)COutlookDictionary.eContactItems.eNickName:
                        {
                            return (m_objContact.NickName);
                        }
                    case (int)COutlookDictionary.eContactItems.eCompanyName:
                        {
                            return (m_objContact.CompanyName);
                        }
                    case (int)COutlookDictionary.eContactItems.eJobTitle:
                        {
                            return (m_objContact.JobTitle);
                        }
                    case (int)COutlookDictionary.eContactItems.ePersonalHomePage:
                        {
                            return (m_objContact.PersonalHomePage);
                        }
                    case (int)COutlookDictionary.eContactItems.eBusinessHomePage:
                        {
                            return (m_objContact.BusinessHomePage);
                        }
                    case (int)COutlookDictionary.eContactItems.eDepartment:
                        {
                            return (m_objContact.Department);
                        }
                    case (int)COutlookDictionary.eContactItems.eStreet:
                        {
                            return (m_objContact.BusinessAddressStreet);
                        }
                    case (int)COutlookDictionary.eContactItems.eCity:
                        {
                            return (m_objContact.BusinessAddressCity);
                        }
                    case (int)COutlookDictionary.eContactItems.eState:
                        {
                            return (m_objContact.BusinessAddressState);
                        }
                    case (int)COutlookDictionary.eContactItems.ePostalCode:
                        {
                            return (m_objContact.BusinessAddressPostalCode);
                        }
                    case (int)COutlookDictionary.eContactItems.eCountry:
                        {
                            return (m_objContact.BusinessAddressCountry);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomeStreet:
                        {
                            return (m_objContact.HomeAddressStreet);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomeCity:
                        {
                            return (m_objContact.HomeAddressCity);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomeState:
                        {
                            return (m_objContact.HomeAddressState);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomePostalCode:
                        {
                            return (m_objContact.HomeAddressPostalCode);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomeCountry:
                        {
                            return (m_objContact.HomeAddressCountry);
                        }

                    case (int)COutlookDictionary.eContactItems.ePhone1:
                        {
                            return (m_objContact.BusinessTelephoneNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.ePhone2:
                        {
                            return (m_objContact.HomeTelephoneNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.ePhone3:
                        {
                            return (m_objContact.Business2TelephoneNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.ePhone4:
                        {
                            return (m_objContact.Home2TelephoneNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.eHomeFax:
                        {
                            return (m_objContact.HomeFaxNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.eCompanyFax:
                        {
                            return (m_objContact.BusinessFaxNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.eMobile:
                        {
                            return (m_objContact.MobileTelephoneNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.ePager:
                        {
                            return (m_objContact.PagerNumber);
                        }
                    case (int)COutlookDictionary.eContactItems.eFTP:
                        {
                            return (m_objContact.FTPSite);
                        }
                    case (int)COutlookDictionary.eContactItems.eEmail1:
                        {
                            return (m_objContact.Email1Address);
                        }
                    case (int)COutlookDictionary.eContactItems.eEmail2:
                        {
                            return (m_objContact.Email2Address);
                        }
                    case (int)COutlookDictionary.eContactItems.eEmail3:
                        {
                            return (m_objContact.Email3Address);
                        }
                    case (int)COutlookDictionary.eContactItems.eTitle:
                        {
                            return (m_objContact.Title);
                        }
                    case (int)COutlookDictionary.eContactItems.eEntryID:
                        {
                            return (m_objContact.EntryID);
                        }
                    // Codes without a case here, for example the other phone, fax and address
                    // fields, return null, so GetImportableRecords emits them with an empty value.
                    default:
                        {
                            return null;
                        }
                }
            }
            catch (Exception e)
            {
                HandleErrorMessage(e, "-- GtDtFrmOlk - XCP THROWN --");
                return null;
            }
        }
        // Method to export contact to Calender
        public void SetAppointment(ACTIVITYDATA strActivityData)
        {
            int i = 0;
            try
            {
                // Exports need both an application and a working contact; either one missing only
                // logs and returns, with no result to report.
                if (m_objApplication == null)
                {
                    m_objApplication = GetApplicationObject();
                    if (m_objApplication == null)
                    {
                        WriteLog("-- StAppmnt - AP MPTY --");
                        return;
                    }
                }
                if (m_objContact == null)
                {
                    WriteLog("-- StAppmnt - CNT MPTY --");
                    return;
                }
                Microsoft.Office.Interop.Outlook._AppointmentItem objApp =
                    (Microsoft.Office.Interop.Outlook._AppointmentItem)(m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem));
                if (objApp == null)
                {
                    WriteLog("-- StAppmnt - AP MPTY --");
                    return;
                }
                // m_lType is cast straight to the busy-status enumeration, so the host's numbers
                // must follow Outlook's values.
                objApp.BusyStatus = (Microsoft.Office.Interop.Outlook.OlBusyStatus)strActivityData.m_lType;
                objApp.Subject = strActivityData.m_sSubject;
                objApp.Body = strActivityData.m_sBody;
                objApp.Categories = strActivityData.m_sCategories;
                objApp.Location = strActivityData.m_sLocation;
                // The reminder text must be a whole number of minutes; Convert.ToInt32 turns null
                // into 0, while non-numeric text throws and aborts the export before anything is
                // saved.
                i = Convert.ToInt32(strActivityData.m_sReminderTime);
                objApp.ReminderMinutesBeforeStart = i;
                // Only true sets the private flag; false leaves the default sensitivity.
                if (strActivityData.m_bPrivate == true)
                {
                    objApp.Sensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate;
                }
                objApp.ReminderSet = strActivityData.m_bReminder;
                // Both times are parsed with US formats, month before day, whatever the machine's
                // culture, so the host must send them in that order.
                DateTime dtStart = System.Convert.ToDateTime(
                strActivityData.m_sStartDate,
                System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat);
                objApp.Start = dtStart;
                DateTime dtEnd = System.Convert.ToDateTime(
                strActivityData.m_sEndTime,
                System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat);
                objApp.End = dtEnd;
                // Only the first non-null address among Email1, Email2 and Email3 becomes an
                // attendee; a contact without any address gets none.
                if (m_objContact.Email1Address != null)
                {
                    objApp.Recipients.Add(m_objContact.Email1Address);
                }
                else if (m_objContact.Email2Address != null)
                {
                    objApp.Recipients.Add(m_objContact.Email2Address);
                }
                else if (m_objContact.Email3Address != null)
                {
                    objApp.Recipients.Add(m_objContact.Email3Address);
                }
                // Marking the item as a meeting turns it into a meeting request; Save below stores
                // it without sending.
                objApp.MeetingStatus = Microsoft.Office.Interop.Outlook.OlMeetingStatus.olMeeting;
                object objMissing = System.Reflection.Missing.Value;
                // The contact item itself is attached. The Missing values leave type, position and
                // display name to Outlook's defaults.
                objApp.Attachments.Add(m_objContact, objMissing, objMissing, objMissing);
                objApp.Save();
                if (objApp != null)
                {
                    Marshal.FinalReleaseComObject(objApp);
                    objApp = null;
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- StAppmnt - XCP THROWN --");
            }

        }
        // Method to export contact to Task
        public void SetTask(ACTIVITYDATA strActivityData)
        {
            try
            {
                if (m_objApplication == null)
                {
                    m_objApplication = GetApplicationObject();
                    if (m_objApplication == null)
                    {
                        WriteLog("-- StTsk - AP MPTY --");
                        return;
                    }
                }
                if (m_objContact == null)
                {
                    WriteLog("-- StTsk - CNT MPTY --");
                    return;
                }
                Microsoft.Office.Interop.Outlook._TaskItem objTask =
                    (Microsoft.Office.Interop.Outlook._TaskItem)(m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem));
                if (objTask == null)
                {
                    WriteLog("-- StTsk - TSK MPTY --");
                    return;
                }
                // m_lType means task status here, while SetAppointment reads it as busy status.
                // Status and importance are both cast directly, so their numbers must follow
                // Outlook's enumerations.
                objTask.Status = (Microsoft.Office.Interop.Outlook.OlTaskStatus)strActivityData.m_lType;
                objTask.Importance = (Microsoft.Office.Interop.Outlook.OlImportance)strActivityData.m_lPriority;
                objTask.Subject = strActivityData.m_sSubject;
                objTask.Body = strActivityData.m_sBody;
                objTask.Categories = strActivityData.m_sCategories;
                objTask.ReminderSet = strActivityData.m_bReminder;
                if (strActivityData.m_bPrivate == true)
                {
                    objTask.Sensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate;
                }
                // m_lPercent is cast to int; the value is passed straight to PercentComplete
                // without range checking.
                objTask.PercentComplete = (int)strActivityData.m_lPercent;
                // Links the task to the contact by full name, and adds the first available e-mail
                // address as recipient in the same order as appointments.
                objTask.ContactNames = m_objContact.FullName;
                if (m_objContact.Email1Address != null)
                {
                    objTask.Recipients.Add(m_objContact.Email1Address);
                }
                else if (m_objContact.Email2Address != null)
                {
                    objTask.Recipients.Add(m_objContact.Email2Address);
                }
                else if (m_objContact.Email3Address != null)
                {
                    objTask.Recipients.Add(m_objContact.Email3Address);
                }
                object objMissing = System.Reflection.Missing.Value;
                objTask.Attachments.Add(m_objContact, objMissing, objMissing, objMissing);
                objTask.Save();
                if (objTask != null)
                {
                    Marshal.FinalReleaseComObject(objTask);
                    objTask = null;
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- StTsk - XCP THROWN --");
            }

        }
        //Method to export contact to Journal
        public void SetJournal(ACTIVITYDATA strActivityData)
        {
            try
            {
                if (m_objApplication == null)
                {
                    m_objApplication = GetApplicationObject();
                    if (m_objApplication == null)
                    {
                        WriteLog("-- StJrnl - AP MPTY --");
                        return;
                    }
                }
                if (m_objContact == null)
                {
                    WriteLog("-- StJrnl - CNT MPTY --");
                    return;
                }
                // Turns on journaling for the contact but does not save it; the flag persists only
                // if the contact is saved later.
                m_objContact.Journal = true;
                Microsoft.Office.Interop.Outlook._JournalItem objJournal =
                    (Microsoft.Office.Interop.Outlook._JournalItem)(m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olJournalItem));
                if (objJournal == null)
                {
                    WriteLog("-- StJrnl - JR MPTY --");
                    return;
                }
                Microsoft.Office.Interop.Outlook.Recipients objRecipients = objJournal.Recipients;
                // The contact's first name is added as a recipient, and the recipient's display
                // name becomes the journal's contact name.
                Microsoft.Office.Interop.Outlook.Recipient objRecipient = objRecipients.Add(m_objContact.FirstName);
                objJournal.ContactNames = objRecipient.Name;
                // Fields are reused for other purposes here: the reminder-time text holds the
                // journal type, the location holds the companies, and the end-time text holds the
                // duration in minutes, parsed as a whole number.
                objJournal.Type = strActivityData.m_sReminderTime;
                objJournal.Companies = strActivityData.m_sLocation;
                objJournal.Body = strActivityData.m_sBody;
                objJournal.Subject = strActivityData.m_sSubject;
                objJournal.Categories = strActivityData.m_sCategories;
                int i = Convert.ToInt32(strActivityData.m_sEndTime);
                objJournal.Duration = i;
                if (strActivityData.m_bPrivate == true)
                {
                    objJournal.Sensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate;
                }
                Object objMissing = System.Reflection.Missing.Value;
                objJournal.Attachments.Add(m_objContact, objMissing, objMissing, objMissing);
                objJournal.Save();
                // The recipient objects and the journal item are released explicitly, while the
                // contact stays cached for further exports.
                if (objRecipients != null)
                {
                    Marshal.FinalReleaseComObject(objRecipients);
                    objRecipients = null;
                }
                if (objRecipient != null)
                {
                    Marshal.FinalReleaseComObject(objRecipient);
                    objRecipient = null;
                }
                if (objJournal != null)
                {
                    Marshal.FinalReleaseComObject(objJournal);
                    objJournal = null;
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- StJrnl - XCP THROWN --");
            }
        }
        //Setting Caller App details
        public void SetCallerApp(int nCallerApp)
        {
            // Plain store; the value only matters to GetDuplicateRecordsInfo.
            m_nCallerApp = nCallerApp;
        }
        //Getting Caller App Details
        public int GetCallerApp()
        {
            return m_nCallerApp;
        }
        #region METHODS FOR DUPLICATE RECORD_OPERATIONS
        //Method to find duplicates
        public int GetDuplicateRecords(string sQuery, string sEntryId, string sOrigRec)
        {
            // sQuery is an Outlook Restrict filter. The sEntryId and sOrigRec arguments are not
            // read by this method.
            int iDupCount = -1;
            int nCount = 0;
            try
            {
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtDupRec - NSP MPTY --");
                    return (-1);
                }
                // A folder chosen earlier is searched only while it is marked located; otherwise
                // the default Contacts folder is used and becomes the working folder.
                if (m_bIsFolderLocated == false || m_objMAPI == null)
                {
                    m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                }

                m_objItems = m_objMAPI.Items;
                m_objRestrictedItems = m_objItems.Restrict(sQuery);
                iDupCount = m_objRestrictedItems.Count;

                // Earlier results are discarded, then every match is stored under keys 1..n in
                // collection order for GetTheDuplicateContactItem.
                m_objContactItems.Clear();
                // The loop casts every match to a contact item, so a filter that also matches
                // other item types throws and the method returns -1.
                foreach (Microsoft.Office.Interop.Outlook._ContactItem objContact in m_objRestrictedItems)
                {
                    nCount++;
                    m_objContactItems.SetDuplicateContactItem(nCount, objContact);
                }
                if (iDupCount == 0)
                {
                    WriteLog("-- GtDupRec - NO DUPES --");
                    return (iDupCount);
                }
                if (m_objRestrictedItems != null)
                {
                    Marshal.FinalReleaseComObject(m_objRestrictedItems);
                    m_objRestrictedItems = null;
                }
                return (iDupCount);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupRec - XCP THROWN --");
                return (-1);
            }

        }
        //Method to find duplicaties with Information
        public int GetDuplicateRecordsInfo(string sQuery, string sEntryId, string sOrigRec)
        {
            int iDupCount = -1;
            int nCount = 0;
            // The dialog is created before the try so the finally can dispose it on every path,
            // the early returns included.
            ExportDuplicates objDupForm = new ExportDuplicates();
            try
            {
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtDupRec - NSP MPTY --");
                    return (-1);
                }
                if (m_bIsFolderLocated == false || m_objMAPI == null)
                {
                    m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                }

                m_objItems = m_objMAPI.Items;
                m_objRestrictedItems = m_objItems.Restrict(sQuery);
                iDupCount = m_objRestrictedItems.Count;

                m_objContactItems.Clear();
                // Results are cleared before the zero check, so a search with no matches also
                // empties earlier duplicates.
                if (iDupCount == 0)
                {
                    WriteLog("-- GtDupRec - NO DUPES --");
                    return (iDupCount);
                }
                int iIndex;
                foreach (Microsoft.Office.Interop.Outlook._ContactItem objContact in m_objRestrictedItems)
                {
                    nCount++;
                    m_objContactItems.SetDuplicateContactItem(nCount, objContact);
                    // Row iIndex is the zero-based twin of dictionary key nCount, so key 1 goes to
                    // row 0. Columns 0 to 9 hold first name, last name, job title, company,
                    // e-mail, business city, state, postal code, street and phone.
                    iIndex = nCount - 1;
                    objDupForm.dupRowArr[iIndex, 0] = objContact.FirstName;
                    objDupForm.dupRowArr[iIndex, 1] = objContact.LastName;
                    objDupForm.dupRowArr[iIndex, 2] = objContact.JobTitle;
                    objDupForm.dupRowArr[iIndex, 3] = objContact.CompanyName;
                    objDupForm.dupRowArr[iIndex, 4] = objContact.Email1Address;
                    objDupForm.dupRowArr[iIndex, 5] = objContact.BusinessAddressCity;
                    objDupForm.dupRowArr[iIndex, 6] = objContact.BusinessAddressState;
                    objDupForm.dupRowArr[iIndex, 7] = objContact.BusinessAddressPostalCode;
                    objDupForm.dupRowArr[iIndex, 8] = objContact.BusinessAddressStreet;
                    objDupForm.dupRowArr[iIndex, 9] = objContact.BusinessTelephoneNumber;
                }
                // The dialog also receives the match count and the original record text, passed
                // through unchanged from the caller.
                objDupForm.m_nDupCnt = iDupCount;
                objDupForm.m_sOrigRec = sOrigRec;
                objDupForm.Select();
                objDupForm.TopMost = true;

                // The parent is found by window class according to the caller value; FindWindow
                // gives IntPtr.Zero when no such window exists.
                IntPtr hParentWnd;
                // Condition for different searching parent
                if (GetCallerApp() == (int)eCallerApp.eLRPRO)
                {
                    hParentWnd = FindWindow("LeadResearcherWndClass", null);
                }
                else if (GetCallerApp() == (int)eCallerApp.eLRS)
                {
                    hParentWnd = FindWindow("AccountResearcherWndClass", null);
                }
                else
                {
                    hParentWnd = FindWindow("LeadGrabberStandardClass", null);
                }
                // ShowDialog blocks until the user closes the dialog, and its result is read from
                // the form's fields afterwards.
                objDupForm.ShowDialog(new WindowParent(hParentWnd));

                if (m_objRestrictedItems != null)
                {
                    Marshal.FinalReleaseComObject(m_objRestrictedItems);
                    m_objRestrictedItems = null;
                }
                //Sending to pxadmin.dll : 10-Replace eAll(1) and if user selects contact(2-Index) to replace
                iDupCount = Int32.Parse(objDupForm.m_nRdBtnSelected.ToString() + objDupForm.m_nUpdRecNo.ToString());
                return (iDupCount);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupRec - XCP THROWN --");
                return (-1);
            }
            finally
            {
                objDupForm.Dispose();
            }
        }
        //Method to find duplicate with entryId
        public int GetContactBasedOnEntryId(string sQuery, string sEntryId)
        {
            // Fetches one contact by entry ID within the working folder's store and stores it
            // under key 1 without clearing other keys. It returns 1 on success; sQuery is not
            // read. A failed lookup, or an item that is not a contact, throws and yields -1.
            int nCount = 0;
            try
            {
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtDupRec - NSP MPTY --");
                    return (-1);
                }
                if (m_bIsFolderLocated == false || m_objMAPI == null)
                {
                    m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                }

                m_objItems = m_objMAPI.Items;

                Microsoft.Office.Interop.Outlook._ContactItem objContact =
                    (Microsoft.Office.Interop.Outlook._ContactItem)m_objNamespace.GetItemFromID(sEntryId, m_objMAPI.StoreID);
                nCount++;
                m_objContactItems.SetDuplicateContactItem(nCount, objContact);
                return nCount;
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupRec - XCP THROWN --");
                return (-1);
            }
        }
        //Method to get Email dupelicates
        public int GetDuplicateEmailRecords(string sQuery)
        {
            int iDupCount = -1;
            try
            {
                m_objNamespace = GetNamespaceObject();
                if (m_objNamespace == null)
                {
                    WriteLog("-- GtDupEmlRec - NSP MPTY --");
                    return (-1);
                }
                // Only the located flag is checked here; a located folder is reused as the working
                // folder.
                if (m_bIsFolderLocated == false)
                {
                    m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                }

                m_objItems = m_objMAPI.Items;
                // Matches are kept as plain objects, so items of any type are accepted. The count
                // is returned even when it is zero.
                Microsoft.Office.Interop.Outlook._Items objEmailItems = m_objItems.Restrict(sQuery);
                iDupCount = objEmailItems.Count;

                m_objEmailItems.Clear();
                int nCount = 0;
                foreach (Object objContact in objEmailItems)
                {
                    nCount++;
                    m_objEmailItems.SetDuplicateEmailItem(nCount, objContact);
                }
                // The collection is released after the loop, while the individual items stay
                // referenced by the dictionary.
                if (objEmailItems != null)
                {
                    Marshal.FinalReleaseComObject(objEmailItems);
                    objEmailItems = null;
                }
                return (iDupCount);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupEmlRec - XCP THROWN --");
                return (-1);
            }
        }
        //Method to get Email duplicate Item
        public void GetDuplicateEmailItem(int iKey)
        {
            try
            {
                // An unknown key leaves m_objContact unchanged. A stored item that is not a
                // contact makes the cast throw, which is only logged.
                Object objContact = m_objEmailItems.GetDuplicateContactItem(iKey);
                if (objContact == null)
                {
                    return;
                }
                m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)objContact;
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupEmalItm - XCP THROWN --");
            }
        }
        //Gwtting Duplicate Contact
        public void GetTheDuplicateContactItem(int iKey)
        {
            try
            {
                // Key -1 keeps the current contact. In both cases the stored duplicates are
                // cleared afterwards, so a search result can be picked from only once.
                if (-1 != iKey)
                {
                    Object objContact = m_objContactItems.GetDuplicateContactItem(iKey);
                    if (objContact == null)
                    {
                        WriteLog("-- GtDupCntItm - CNT DCT MPTY --");
                        return;
                    }
                    m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)objContact;
                }
                m_objContactItems.Clear();
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GtDupCntItm - XCP THROWN --");
            }
        }

        #endregion METHODS FOR DUPLICATE RECORD_OPERATIONS
        //Getter method for Full Name
        public string GetFullName()
        {
            if (m_sFullname == null)
            {
                WriteLog("-- GtFlNme - FN MPTY --");
                return (null);
            }
            return (m_sFullname);
        }
        //Getter method for Company Name
        public string GetCompanyName()
        {
            // Same null convention as GetFullName, reflecting the snapshot taken at the start of
            // the last SetDataToOutlook call.
            if (m_sCompanyName == null)
            {
                WriteLog("-- GtCmpnNme - CMPNY MPTY --");
                return (null);
            }
            return (m_sCompanyName);
        }
        //Method to Locate outlook folder
        public string LaunchOutlookFolder()
        {
            try
            {

                if (m_objNamespace == null)
                {
                    m_objNamespace = GetNamespaceObject();
                }
                if (m_objNamespace == null)
                {
                    WriteLog("-- LOF - NS MPTY --");
                    return (null);
                }

                // PickFolder shows Outlook's folder dialog and returns null on cancel.
                m_objMAPI = m_objNamespace.PickFolder();
                if (m_objMAPI == null)
                {
                    WriteLog("-- LOF - MPI MPTY --");
                    return (null);
                }
                // A non-contact choice stays in m_objMAPI even though the rejection text is
                // returned, so later folder-based calls act on it.
                if (m_objMAPI.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olContactItem)
                {
                    WriteLog("-- LOF - INVLD CNTCT FLDR--");
                    return ("NOT A CONTACT FOLDER");
                }
                return (m_objMAPI.FullFolderPath.ToString());
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- LOF - XCP THROWN --");
                return (null);
            }
        }
        //Method to Get Importable record Count
        public int GetImportableRecordCount()
        {
            // Starts a forward walk over the working folder: the item count is returned and the
            // first item becomes m_objContact. There is no try block, so a first item that is not
            // a contact makes the cast throw to the caller.
            int iCnt = -1;
            if (m_objMAPI == null)
            {
                WriteLog("-- GtImprtRcCnt - MPI MPTY --");
                return (iCnt);
            }
            m_objItems = m_objMAPI.Items;
            iCnt = m_objItems.Count;
            m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)m_objItems.GetFirst();
            return (iCnt);
        }
        //Method to get Importable records
        public string GetImportableRecords()
        {
            // Each call serializes the current contact and then advances, so calling it count
            // times visits every item. After the last item GetNext yields null, and the next call
            // returns null.
            if (m_objContact == null)
            {
                WriteLog("-- GtImprtRcrds - CNT MPTY --");
                return (null);
            }
            string sData = null;

            // Codes 1 through eEntryID are emitted as "code:value," pairs; for example, code 1
            // with value "X" adds "1:X,". Commas and colons inside values are not escaped.
            for (int i = 1;
                i <= (int)COutlookDictionary.eContactItems.eEntryID;
                i++)
            {
                sData += (i);
                sData += ":";
                sData += GetDataFromOutlook(i);
                sData += ",";
            }
            // The cast throws for a next item that is not a contact, and that exception reaches
            // the caller.
            m_objContact = (Microsoft.Office.Interop.Outlook._ContactItem)m_objItems.GetNext();
            return (sData);
        }
        //Method to get Selected folder
        public bool GetSelectedFolder()
        {
            Microsoft.Office.Interop.Outlook.Explorer objExp = null;
            if (m_objApplication == null)
            {
                m_objApplication = GetApplicationObject();
                if (m_objApplication == null)
                {
                    WriteLog("-- GtSlFldr - APP MPTY --");
                    return (false);
                }
            }
            // The active explorer's folder becomes the working folder only when it holds contacts.
            objExp = m_objApplication.ActiveExplorer();
            if (objExp == null)
            {
                WriteLog("-- GtSlFldr - EXPLR MPTY --");
                return (false);
            }
            m_objMAPI = objExp.CurrentFolder;
            // Otherwise LocateDefaultFolder takes the default Contacts folder and also creates a
            // new contact there. Either way the folder counts as located and true is returned.
            if (m_objMAPI == null || m_objMAPI.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olContactItem)
            {
                WriteLog("-- GtSlFldr - MAPI MPTY FTCHNG DF FLDR --");
                LocateDefaultFolder();
            }
            m_bIsFolderLocated = true;
            objExp = null;
            return (true);
        }
        //getter method for user fields
        public string GetUserFields()
        {
            return (m_sUserFields);
        }
        //Method to get Outlook emails
        public string GetOutlookEmails(string sProfileEmail, int iLength)
        {
            try
            {
                // Expects m_objNamespace to be set already; a null namespace throws at
                // GetDefaultFolder and the method returns an empty string.
                WriteLog("-- GetOutlookEmails--" + sProfileEmail);
                m_sEmailData = "";
                m_nMailCnt = 0;
                Boolean b = false;
                // The scan starts at the default Inbox and recurses into its subfolders.
                // sFolderName is passed along, but each folder replaces it with its own name.
                m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                //Obtaining the folder name here - could be "Inbox" as well.
                string sFolderName = FOLDER_NAME;

                if (m_objMAPI == null)
                {
                    WriteLog("-- gtoutlkEml - MPI MPTY --");
                    return ("");
                }
                m_objItems = m_objMAPI.Items;

                //OTHER folder structure
                if (sProfileEmail == null)
                {
                    sProfileEmail = "";
                }
                // Sender addresses are compared lowercased and trimmed, so the profile address is
                // normalized the same way. A null profile becomes empty and matches only senders
                // whose address is empty after trimming.
                sProfileEmail = sProfileEmail.ToLower();
                sProfileEmail = sProfileEmail.Trim();
                b = countRootFolders(m_objMAPI, sProfileEmail, sFolderName);
                if (b == false)
                {
                    WriteLog("-- countRootFolders-ret false --");
                }

            }
            catch (Exception e)
            {
                WriteLog("-- GetOutlkEmails-Xcption Raised --" + e.Message);
                return ("");
            }
            // Each preview is prefixed with '»' and holds subject, entry ID, folder name and body
            // preview joined by '«'; a final '»' closes the list. Two matches give
            // »S1«E1«F«B1...»S2«E2«F«B2...», and no matches give just the closing separator.
            m_sEmailData += "»";
            return (m_sEmailData);
        }
        //Method to call recursively for outlook folders
        public bool countRootFolders(Microsoft.Office.Interop.Outlook.MAPIFolder aFolder, string sProfileEmail, string sFolderName)
        {
            try
            {
                // Depth first: a folder's own mails are read before its subfolders. The recursive
                // calls' results are ignored, and an exception ends only the loop of the level
                // where it occurs.
                if (false == IterateOutlkFldrNreadMails(aFolder, sProfileEmail, sFolderName))
                {
                    WriteLog("-- IterateOutlkFldrNreadMails-Ret False--");
                }

                foreach (Microsoft.Office.Interop.Outlook.MAPIFolder mailbox in aFolder.Folders)
                {
                    countRootFolders(mailbox, sProfileEmail, sFolderName);
                }
            }
            catch (Exception e)
            {
                WriteLog("-- countRootFolders-Xcption Raised --" + e.Message);
                return false;
            }
            return true;
        }
        //Method to read mails from outlook folders
        private bool IterateOutlkFldrNreadMails(Microsoft.Office.Interop.Outlook.MAPIFolder OutlkFolder, string sProfileEmail, string sFolderName)
        {
            try
            {
                WriteLog("-- IterateOutlkFldrNreadMails--" + OutlkFolder.Name);
                string strSender = "";
                string strSubject = "";
                string strBody = "";
                string strEntryId = "";
                string sMessageString = "";
                int nCutLength = 0;
                int nBodyLength = 0;

                // Each folder's own name is used in its previews, so BringOutlkEmailtoFront later
                // receives names such as the Inbox's.
                sFolderName = OutlkFolder.Name;
                m_objItems = OutlkFolder.Items;

                // If folder contains mail items
                if (OutlkFolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
                {
                    // Sorting descending by received time puts the newest mails first. Folders
                    // whose default item type is not mail return false unread, but
                    // countRootFolders still visits their subfolders.
                    m_objItems.Sort(RECEIVED_TIME, true);
                    // Every item is cast to a mail item, so a non-mail item, or a mail without
                    // sender address or body, throws. That stops this folder's scan and returns
                    // false while keeping the previews collected so far.
                    foreach (Microsoft.Office.Interop.Outlook._MailItem objMail in m_objItems)
                    {
                        strSender = objMail.SenderEmailAddress;
                        strSender = strSender.ToLower();
                        strSender = strSender.Trim();

                        if (strSender.CompareTo(sProfileEmail) == 0)
                        {
                            strSubject = objMail.Subject;
                            strEntryId = objMail.EntryID;
                            strBody = objMail.Body;
                            nBodyLength = strBody.Length;

                            if (nBodyLength > MAIL_PREVIEW_LENGTH)
                            {
                                // A 200-character body loses its last 60 characters. A shorter
                                // body is kept whole, and both get "..." appended.
                                nCutLength = nBodyLength - MAIL_PREVIEW_LENGTH;
                                strBody = strBody.Remove(MAIL_PREVIEW_LENGTH, nCutLength);
                            }

                            strBody += THREE_DOTS;

                            sMessageString = strSubject + "«" +
                                strEntryId + "«" +
                                sFolderName + "«" +
                                strBody;

                            // The cap is checked only after a matching mail has been built, and
                            // m_nMailCnt carries over between folders. Once 25 previews exist,
                            // every later folder stops at its first match.
                            if (MAX_MAIL_COUNT == m_nMailCnt)
                            {
                                break;
                            }

                            m_sEmailData = m_sEmailData + "»" + sMessageString;
                            sMessageString = "";
                            m_nMailCnt++;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                WriteLog("-- IterateOutlkFldrNreadMails-Xcption Raised --" + ex.Message);
                return false;
            }
            return true;
        }
        //Method to bring outlook email to front
        //1-For Success
        //0-For Exception
        //-1-For Failure
        // This function opens an eMail using its entryid and Folder name.
        public int BringOutlkEmailtoFront(string sData, string sFldrName, int iLength)
        {
            try
            {
                m_objNamespace = GetNamespaceObject();
                // Only the name "inbox", in any case and with spaces trimmed, re-targets the
                // default Inbox. Any other name keeps whatever m_objMAPI was last set to, and that
                // folder's StoreID is used to find the item.
                sFldrName = sFldrName.ToLower();
                sFldrName = sFldrName.Trim();
                if (sFldrName.CompareTo(FOLDER_NAME) == 0)
                {
                    m_objMAPI = m_objNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                }
                if (m_objNamespace == null)
                {
                    WriteLog("-- BrngOutlkEmltoFrnt - NSP MPTY --");
                    return (-1);
                }
                // The entry ID comes from a preview built by GetOutlookEmails. The cast throws for
                // an item that is not a mail, which gives the exception result 0.
                m_objMailItem = (Microsoft.Office.Interop.Outlook._MailItem)m_objNamespace.GetItemFromID(sData, m_objMAPI.StoreID);
                // Saved before display; Display(false) returns without waiting for the window to
                // close.
                m_objMailItem.Save();
                m_objMailItem.Display(false);
            }
            catch (Exception e)
            {
                WriteLog("-- BringOutlkEmailtoFront-Xcption Raised --" + e.Message);
                return (0);
            }
            return (1);
        }
        //Method to pick the Drafts folder
        public string LaunchOutlookFolder_To_Select_Draft()
        {
            try
            {
                if (m_objNamespace == null)
                {
                    m_objNamespace = GetNamespaceObject();
                }
                if (m_objNamespace == null)
                {
                    WriteLog("-- LOF_Draft - NS MPTY --");
                    return ("");
                }

                // The picked folder is cached before validation, so even a rejected choice stays
                // in m_objMAPI_Draft and is reused by the draft methods below.
                m_objMAPI_Draft = m_objNamespace.PickFolder();
                if (m_objMAPI_Draft == null)
                {
                    WriteLog("-- LOF_Draft - MPI MPTY --");
                    return ("");
                }
                if (m_objMAPI_Draft.DefaultItemType != Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
                {
                    WriteLog("-- LOF_Draft - INVLD CNTCT FLDR--");
                    return ("NOT A DRAFT FOLDER");
                }
                // The name must be exactly "Drafts", case included; a mail folder under any other
                // name is rejected.
                if (m_objMAPI_Draft.Name != "Drafts")
                {
                    WriteLog("-- LOF_Draft - INVLD CNTCT FLDR--");
                    return ("NOT A DRAFT FOLDER");
                }


                // Result format: full path, then "||EntryIDFolder:" with the folder's entry ID,
                // then "||EntryIDStore:" with its store ID. GetSelectedFolder_For_Draft builds the
                // same string, so the host can keep the IDs and pass them back later.
                String strFolderPath = m_objMAPI_Draft.FullFolderPath.ToString();
                strFolderPath += "||EntryIDFolder:";
                strFolderPath += m_objMAPI_Draft.EntryID;
                strFolderPath += "||EntryIDStore:";
                strFolderPath += m_objMAPI_Draft.StoreID;

                return (strFolderPath);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- LaunchOutlookFolder_To_Select_Draft - XCP THROWN --");
                return (null);
            }
        }

        //Method to get Outlook Folder
        public string GetSelectedFolder_For_Draft(string EntryIDFolder, string EntryIDStore)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Explorer objExp = null;
                if (m_objApplication == null)
                {
                    m_objApplication = GetApplicationObject();
                    if (m_objApplication == null)
                    {
                        WriteLog("-- GtSlFldr_Draft - APP MPTY --");
                        return ("NOT A DRAFT FOLDER");
                    }
                }
                objExp = m_objApplication.ActiveExplorer();
                if (objExp == null)
                {
                    WriteLog("-- GtSlFldr_Draft - EXPLR MPTY --");
                    return ("NOT A DRAFT FOLDER");
                }
                // A cached drafts folder wins over the IDs passed in. The IDs are resolved only
                // when nothing is cached, and a lookup that throws ends in the catch with null
                // rather than in the folder dialog.
                if (m_objMAPI_Draft == null)
                {
                    m_objMAPI_Draft = objExp.Session.GetFolderFromID(EntryIDFolder, EntryIDStore);
                }

                String strFolderPath = "";
                if (m_objMAPI_Draft == null)
                {
                    strFolderPath = LaunchOutlookFolder_To_Select_Draft();
                    // Cancelling the dialog returns an empty string and leaves the folder null, so
                    // the method then returns an empty path instead of the rejection text.
                    if (strFolderPath == "NOT A DRAFT FOLDER")
                    {
                        WriteLog("-- GtSlFldr_Draft - MPI MPTY --");
                        return ("NOT A DRAFT FOLDER");
                    }
                }
                if (m_objMAPI_Draft != null)
                {

                    strFolderPath = m_objMAPI_Draft.FullFolderPath.ToString();
                    strFolderPath += "||EntryIDFolder:";
                    strFolderPath += m_objMAPI_Draft.EntryID;
                    strFolderPath += "||EntryIDStore:";
                    strFolderPath += m_objMAPI_Draft.StoreID;
                }

                objExp = null;
                return (strFolderPath);

            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GetSelectedFolder_For_Draft - XCP THROWN --");
                return (null);

            }
        }

        //Getting all Drafts Subject and ENID,EAID
        public string GetAllDraft_Subject(string DraftID)
        {
            try
            {
                string stritemNames = "";
                string strEntryIDFolder = "";
                string strEntryIDStore = "";
                // DraftID must hold the folder entry ID and the store ID separated by '»'; fewer
                // parts throw and the method returns null.
                string[] DraftIDs = DraftID.Split('»');
                strEntryIDFolder = DraftIDs[0];
                strEntryIDStore = DraftIDs[1];


                // As in GetSelectedFolder_For_Draft, a cached drafts folder is listed as is and
                // the IDs are then ignored.
                if (m_objMAPI_Draft == null)
                {
                    GetSelectedFolder_For_Draft(strEntryIDFolder, strEntryIDStore);
                    if (m_objMAPI_Draft == null)
                    {
                        WriteLog("-- GtDraft_Subj - APP MPTY --");
                        return ("");
                    }
                }
                m_objItems = m_objMAPI_Draft.Items;
                if (m_objItems == null)
                {
                    WriteLog("-- GtDraft_Subj - Items MPTY --");
                    return ("");
                }
                if (m_objMAPI_Draft.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
                {
                    // Each mail is listed as subject, "||", entry ID and a closing '»'; two drafts
                    // give S1||E1»S2||E2». A non-mail item makes the cast throw and null is
                    // returned.
                    foreach (Microsoft.Office.Interop.Outlook._MailItem objMail in m_objItems)
                    {
                        stritemNames += objMail.Subject;
                        stritemNames += "||";
                        stritemNames += objMail.EntryID;
                        stritemNames += "»";
                    }
                }
                return (stritemNames);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- GetDraft_Subject - XCP THROWN --");
                return (null);
            }
        }
        
        //Methods for Templates
        public bool Open_SelectedDraft(string DraftID)
        {
            try
            {
                int iSeparatorIndex = 0;
                string strTempBodyNew = "";
                string strTempItemsInfo = "";
                string strTempToRecepient = "";
                // Without "$$", the whole argument is a draft entry ID and that draft is opened
                // unchanged. With "$$", the part before it is the template draft's ID and the rest
                // is a list of key|value pairs, each ended by 'Ä'.
                iSeparatorIndex = DraftID.IndexOf("$$");
                //ENID,EAID-$$TemplateOn-EmailSelectedUser-SeparatorOn-MergeCode
                if (iSeparatorIndex == -1)
                {
                    Microsoft.Office.Interop.Outlook.Explorer objExp = null;
                    objExp = m_objApplication.ActiveExplorer();
                    if (objExp == null)
                    {
                        WriteLog("-- OpenSel_Draft - Explorer MPTY --");
                        return (false);
                    }
                    Microsoft.Office.Interop.Outlook._MailItem objMailItem = null;

                    // No store ID is passed, so the lookup relies on the session's default store.
                    objMailItem = (Microsoft.Office.Interop.Outlook._MailItem)objExp.Session.GetItemFromID(DraftID, null);
                    if (objMailItem == null)
                    {
                        WriteLog("-- OpenSel_Draft - Mail item MPTY --");
                        return (false);
                    }
                    objMailItem.Display(false);
                    objExp = null;
                    return (true);
                }

                string strDraftEntId = "";

                // The template's entry ID is split off, and DraftID keeps only the pair list for
                // the merge loop below.
                strDraftEntId = DraftID.Substring(0, iSeparatorIndex);
                DraftID = DraftID.Substring(iSeparatorIndex + 2);
                
                //Getting Drfat object directly from enti for temp
                Microsoft.Office.Interop.Outlook.Explorer objExpForTemp = null;
                objExpForTemp = m_objApplication.ActiveExplorer();
                if (objExpForTemp == null)
                {
                    WriteLog("-- OpenSel_Draft - Explorer MPTY --");
                    return (false);
                }
                Microsoft.Office.Interop.Outlook._MailItem objMailForTemp = null;
                Microsoft.Office.Interop.Outlook._MailItem objMailNew = null;

                objMailForTemp = (Microsoft.Office.Interop.Outlook._MailItem)objExpForTemp.Session.GetItemFromID(strDraftEntId, null);
                // A fresh mail is built instead of editing the draft, so the stored template stays
                // unchanged. Only the subject, the merged plain-text body and the recipient are
                // carried over.
                objMailNew = (Microsoft.Office.Interop.Outlook._MailItem)m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
                if (objMailForTemp == null)
                {
                    WriteLog("-- OpenSel_Draft - Mail item MPTY --");
                    return (false);
                }

                strTempBodyNew = objMailForTemp.Body;
                // Example: "E1$$«Business Email»|vÄ«Name»|xÄ" replaces every «Business Email» with
                // v and every «Name» with x in the body, and sets To to v. Text after the last 'Ä'
                // is ignored, and a pair without '|' throws, which returns false.
                iSeparatorIndex = DraftID.IndexOf("Ä");
                while (iSeparatorIndex != -1)
                {
                    strTempItemsInfo = DraftID.Substring(0, iSeparatorIndex);
                    
                    //Slitting to get key-value pair
                    //Key-Drafts merge code
                    //Value-Dictionary merg code
                    string[] strMergePair = strTempItemsInfo.Split('|');
                    // Only this key also sets the recipient; if it appears more than once, the
                    // last value wins.
                    if (strMergePair[0] == "«Business Email»")
                    {
                        strTempToRecepient = strMergePair[1];
                    }

                    strTempBodyNew = strTempBodyNew.Replace(strMergePair[0], strMergePair[1]);

                    // The list is consumed from the front, one pair per pass, until no separator
                    // is left.
                    DraftID = DraftID.Substring(iSeparatorIndex + 1);
                    iSeparatorIndex = DraftID.IndexOf("Ä");
                }
               //Creating New email object and Copying Draft object and Templeted content data into it
               //Reason for this coding to set data is because we are merging templete body content to Draft object
               objMailNew.Subject = objMailForTemp.Subject;
               objMailNew.To = strTempToRecepient;
               objMailNew.Body = strTempBodyNew;
               objMailNew.Display(false);

                objExpForTemp = null;
                
                return (true);
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- Open_SelectedDraft - XCP THROWN --");
                return false;
            }
        }

        //Open a new mail from template content
        //Template content holds To, Subject, Body, CC and Attachment
        public void OpenEmailTemplate(string strTempleteCont)
        {
            try
            {
                Microsoft.Office.Interop.Outlook._MailItem objEmail =
                    (Microsoft.Office.Interop.Outlook._MailItem)(m_objApplication.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem));
                // The template holds five fields separated by "»»", in order To, Subject, HTML
                // body, CC and attachment path. Fewer fields throw on indexing, and the error is
                // logged with no mail shown.
                string[] TemplateContents = strTempleteCont.Split(new string[] { "»»" }, StringSplitOptions.None);
                String strSendTo = TemplateContents[0];
                String strSubject = TemplateContents[1];
                String strHtmlBody = TemplateContents[2];
                String strSendCC = TemplateContents[3];
                String strAttachment = TemplateContents[4];
                
                objEmail.To = strSendTo;
                objEmail.CC = strSendCC;
                objEmail.Subject = strSubject;
                objEmail.Importance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;
                
                Object objRTF = objEmail.RTFBody;
                
                System.Text.Encoding theEncoding = new System.Text.ASCIIEncoding();
                byte[] strBodyByteArray = theEncoding.GetBytes(strHtmlBody);
                // The major version is the text before the first dot, e.g. a version starting
                // "15." gives 15 and takes the HTML branch. Lower majors get the body as ASCII
                // bytes in RTFBody, where each non-ASCII character becomes '?'.
                String strVersion = m_objApplication.Version;
                String[] strVersionParts = strVersion.Split('.');
                String strMajorVersion = strVersionParts[0];


                int nMajorVersion = Convert.ToInt32(strMajorVersion);
                if (nMajorVersion >= 15) //Office 2013 and later
                {
                    objEmail.HTMLBody = strHtmlBody;
                }
                else
                {
                    objEmail.RTFBody = strBodyByteArray;
                }

                //Attachments
                if (strAttachment.Length > 0)
                {
                    // The attachment goes after the body's last character (position length + 1)
                    // under a fixed display name; an empty path adds nothing.
                    string sDisplayName = "Attachment";
                    object objPosition = objEmail.Body.Length + 1;
                    int nType = (int)Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue;
                    objEmail.Attachments.Add(strAttachment, nType, objPosition, sDisplayName);
                }

                // Display(false) shows the mail without sending it or waiting for the window.
                objEmail.Display(false);
             }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- SetTempleteToOutlook - XCP THROWN --");
            }
        }
        

        //Search Internal Mails
        public void SearchInOutlookMail(string strSearchKeyword)
        {
            try
            {
                Microsoft.Office.Interop.Outlook._Explorer objExpl = null;

                // Uses its own Application object, created once and kept. The Inbox folder is
                // fetched again whenever a previous successful search cleared m_objMAPIInbox.
                if (m_objMAPIInbox == null)
                {
                    m_objInboxApplication = m_objInboxApplication ?? new Microsoft.Office.Interop.Outlook.Application();
                    m_objInboxNamespace = m_objInboxApplication.GetNamespace("MAPI");
                    m_objMAPIInbox = m_objInboxNamespace.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                }

                objExpl = m_objMAPIInbox.GetExplorer(Microsoft.Office.Interop.Outlook.OlFolderDisplayMode.olFolderDisplayNormal);
                // The search runs only when the new explorer shows the Inbox; otherwise nothing is
                // displayed and the cached folder is kept.
                if (objExpl.IsFolderSelected(m_objMAPIInbox) == true)
                {
                    string strFilterString = strSearchKeyword;
                    // The explorer search uses the raw keyword, while a separate DASL filter, with
                    // the keyword's quotes escaped, matches the Inbox items whose plain-text body
                    // contains it; those items go into m_objRestrictedItems.
                    string strSearchString = "@SQL=" + "\"urn:schemas:httpmail:textdescription\" like '%" + EscapeFilterValue(strSearchKeyword) + "%'";
                    objExpl.Search(strFilterString, Microsoft.Office.Interop.Outlook.OlSearchScope.olSearchScopeAllFolders);
                    m_objRestrictedItems = m_objMAPIInbox.Items.Restrict(strSearchString);
                    objExpl.Display();
                    // Clearing the cached Inbox makes the next call re-fetch namespace and folder
                    // from the kept application.
                    m_objMAPIInbox = null;
                }
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- SearchInOutlook - XCP THROWN --");
            }
        }

        //Search In Contacts
        public void SearchInOutlookContacts(string strSearchKeyword)
        {
            try
            {
                Microsoft.Office.Interop.Outlook.MAPIFolder objMapi = null;
                Microsoft.Office.Interop.Outlook._Explorer objExp = null;
                // Requires m_objApplication with an active explorer. A new explorer on the default
                // Contacts folder then runs Outlook's search with the keyword across all folders
                // and is shown.
                objMapi = m_objApplication.ActiveExplorer().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                objExp = objMapi.GetExplorer(Microsoft.Office.Interop.Outlook.OlFolderDisplayMode.olFolderDisplayNormal);

                Microsoft.Office.Interop.Outlook.Items objItems = objMapi.Items;
                objExp.Search(strSearchKeyword, Microsoft.Office.Interop.Outlook.OlSearchScope.olSearchScopeAllFolders);

                // Looks for a contact whose company name equals the escaped keyword exactly.
                Microsoft.Office.Interop.Outlook.ContactItem objContactItem = (Microsoft.Office.Interop.Outlook.ContactItem)(objItems.Find("[CompanyName]='" + EscapeFilterValue(strSearchKeyword) + "'"));
                objExp.Display();
            }
            catch (Exception objException)
            {
                HandleErrorMessage(objException, "-- SearchInOutlook - XCP THROWN --");
            }
        }

        //Escaping quotes of a value used in an Outlook filter
        private string EscapeFilterValue(string sValue)
        {
            // Doubles each single quote so the value fits inside a quoted filter literal, e.g.
            // it's becomes it''s; null gives an empty string.
            if (sValue == null)
            {
                return ("");
            }
            return (sValue.Replace("'", "''"));
        }

        #endregion OUTLOOK

    }
}
