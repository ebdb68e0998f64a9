/*
 * Declares a COM-visible Outlook plug-in: an interface listing the operations, a class that
 * implements each one by forwarding to a single COutlookInterface, and two structs that carry
 * field and activity data into it. The class holds one COutlookInterface for its whole lifetime,
 * so every call from a COM client works on the same instance. LoadPlugin hands that instance a new
 * CPxLog, and UnLoadPlugin replaces it with null. Only the duplicate-record members do more than
 * forward: they choose which COutlookInterface method to call from their arguments.
 */
using System.Runtime.InteropServices;

namespace TorteRa
{
    /// <summary>
    /// The class is declared with ClassInterfaceType.None, so COM clients reach its members only
    /// through this interface and not through a generated class interface.
    /// </summary>
    public interface INewdalroVelOutlook2012
    {
        bool UnLoadPlugin();
        bool UnInitialize();
        bool DisplayContact();
        bool MailConfigured();
        bool saveTransferredContact();
        bool LoadPlugin(string sPath);
        bool GetSelectedFolder();
        bool GetActiveContact(int iTemp);
        void EmptyOutlookObject(int iType);
        bool LocateFolder(string sFolderPath);
        bool SetNotesToOutlook(string sNotes);
        bool SetAttachment(string sData, int iLength);
        void GetTheDuplicateEmailItem(int iKey);
        void GetTheDuplicateContactItem(int iKey);
        void SetTask(ACTIVITYDATA strActivityData);
        void SetDataToOutlook(PLUGINLPDATA lpData);
        void SetJournal(ACTIVITYDATA strActivityData);
        void SetAppointment(ACTIVITYDATA strActivityData);
        void SetCallerApp(int nCallerApp);
        int Initialize(int nStatus);
        int GetDuplicateRecords(string sQuery, string sEntryId, bool bSeamLess, string sOrigRec);
        int GetDuplicateRecordsInfo(string sQuery, string sEntryId, bool bSeamLess, string sOrigRec);
        int GetDuplicateEmailRecords(string sQuery);

        /// <summary>
        /// The string is passed by reference so that the call can return a text value in it
        /// alongside the int result; a COM client sees it as an in/out argument.
        /// </summary>
        int GetSelectedItemType(ref string sSelectedItemType);
        int GetSelectedContactCount(ref string sMessageClass);
        int GetUserPropertyCount(string sForm, string sFolderPath);
        int GetImportableRecordCount();
        int BringOutlkEmailtoFront(string sData, string sFldrName, int iLength);
        string GetBody();
        string GetContactID();
        string GetContactName();
        string GetCompanyName();
        string GetAddressStreet();

        string LaunchOutlookFolder();
        string LocateDefaultFolder();
        string GetImportableRecords();
        string GetDataFromOutlook(int iCapID);
        string GetUserFields();
        string GetOutlookEmails(string sData, int iLength);
        string LaunchOutlookFolder_To_Select_Draft();
        string GetAllDraft_Subject(string DraftID);
        bool Open_SelectedDraft(string DraftID);
        void OpenEmailTemplate(string strTempleteCont);
        void SearchInOutlookMail(string strSearchKeyword);
        void SearchInOutlookContacts(string strSearchKeyword);
    }

    /// <summary>
    /// The plug-in class the research tool creates through COM. It owns one COutlookInterface
    /// and passes each member on to it.
    /// </summary>
    [ComVisible(true), Guid("6B3C2E8A-4F1D-4C7B-9E2A-5D8F1A0C3B71"), ProgId("TorteRa.NewdalroVelOutlook"), ClassInterface(ClassInterfaceType.None)]
    public class NewdalroVelOutlook : INewdalroVelOutlook2012
    {
        /// <summary>
        /// Created along with the plug-in object and never replaced. Whatever earlier calls such as
        /// SetLog or SetCallerApp gave it is therefore still there for later calls on the same
        /// plug-in.
        /// </summary>
        private COutlookInterface m_objOutlook = new COutlookInterface();

        //Opening the log in the given folder
        public bool LoadPlugin(string sPath)
        {
            // Any exception thrown while building the CPxLog from sPath or passing it on is caught
            // and turned into false. A COM caller gets a plain bool instead of a failed HRESULT,
            // but loses the exception details.
            try
            {
                m_objOutlook.SetLog(new CPxLog(sPath));
                return (true);
            }
            catch (System.Exception)
            {
                return (false);
            }
        }

        //Closing the log
        public bool UnLoadPlugin()
        {
            // Passing null makes the shared instance drop its log reference. The method reports
            // true unconditionally, even if no log was ever set.
            m_objOutlook.SetLog(null);
            return (true);
        }

        /// <summary>
        /// The status value goes through unchanged and the int result comes back as
        /// COutlookInterface returns it.
        /// </summary>
        public int Initialize(int nStatus) { return m_objOutlook.InitializeOutlook(nStatus); }
        public bool UnInitialize() { return m_objOutlook.UnInitializeOutlook(); }
        public bool DisplayContact() { return m_objOutlook.DisplayContact(); }
        public bool MailConfigured() { return m_objOutlook.MailConfigured(); }
        public bool saveTransferredContact() { return m_objOutlook.saveTransferredContact(); }
        public bool GetSelectedFolder() { return m_objOutlook.GetSelectedFolder(); }
        public bool GetActiveContact(int iTemp) { return m_objOutlook.GetActiveContact(iTemp); }
        public void EmptyOutlookObject(int iType) { m_objOutlook.EmptyOutlookObject(iType); }
        public bool LocateFolder(string sFolderPath) { return m_objOutlook.LocateFolder(sFolderPath); }
        public bool SetNotesToOutlook(string sNotes) { return m_objOutlook.SetNotesToOutlook(sNotes); }
        public bool SetAttachment(string sData, int iLength) { return m_objOutlook.SetAttachment(sData, iLength); }
        /// <summary>
        /// The interface name and the forwarded member name differ here: the call goes to
        /// GetDuplicateEmailItem, not to a method named GetTheDuplicateEmailItem.
        /// </summary>
        public void GetTheDuplicateEmailItem(int iKey) { m_objOutlook.GetDuplicateEmailItem(iKey); }
        public void GetTheDuplicateContactItem(int iKey) { m_objOutlook.GetTheDuplicateContactItem(iKey); }
        public void SetTask(ACTIVITYDATA strActivityData) { m_objOutlook.SetTask(strActivityData); }
        public void SetDataToOutlook(PLUGINLPDATA lpData) { m_objOutlook.SetDataToOutlook(lpData); }
        public void SetJournal(ACTIVITYDATA strActivityData) { m_objOutlook.SetJournal(strActivityData); }
        public void SetAppointment(ACTIVITYDATA strActivityData) { m_objOutlook.SetAppointment(strActivityData); }
        public void SetCallerApp(int nCallerApp) { m_objOutlook.SetCallerApp(nCallerApp); }

        //A known entry id picks that contact; otherwise the query finds the duplicates
        public int GetDuplicateRecords(string sQuery, string sEntryId, bool bSeamLess, string sOrigRec)
        {
            // Both null and "" count as no entry id. For example, sEntryId = "" takes the query
            // path as GetDuplicateRecords(sQuery, "", sOrigRec), while a non-empty id takes the
            // entry-id lookup, which receives only sQuery and sEntryId and not sOrigRec.
            if (!string.IsNullOrEmpty(sEntryId))
            {
                return m_objOutlook.GetContactBasedOnEntryId(sQuery, sEntryId);
            }
            return m_objOutlook.GetDuplicateRecords(sQuery, sEntryId, sOrigRec);
        }

        //Seamless transfers find the duplicates without asking the user
        public int GetDuplicateRecordsInfo(string sQuery, string sEntryId, bool bSeamLess, string sOrigRec)
        {
            // When bSeamLess is true the call goes to the same GetDuplicateRecords used by the
            // query path above; when false it goes to GetDuplicateRecordsInfo. Both receive the
            // same three arguments, so only the flag decides which COutlookInterface method
            // answers.
            if (bSeamLess)
            {
                return m_objOutlook.GetDuplicateRecords(sQuery, sEntryId, sOrigRec);
            }
            return m_objOutlook.GetDuplicateRecordsInfo(sQuery, sEntryId, sOrigRec);
        }

        public int GetDuplicateEmailRecords(string sQuery) { return m_objOutlook.GetDuplicateEmailRecords(sQuery); }
        public int GetSelectedItemType(ref string sSelectedItemType) { return m_objOutlook.GetSelectedItemType(ref sSelectedItemType); }
        public int GetSelectedContactCount(ref string sMessageClass) { return m_objOutlook.GetSelectedContactCount(ref sMessageClass); }
        public int GetUserPropertyCount(string sForm, string sFolderPath) { return m_objOutlook.GetUserPropertyCount(sForm, sFolderPath); }
        public int GetImportableRecordCount() { return m_objOutlook.GetImportableRecordCount(); }
        public int BringOutlkEmailtoFront(string sData, string sFldrName, int iLength) { return m_objOutlook.BringOutlkEmailtoFront(sData, sFldrName, iLength); }
        public string GetBody() { return m_objOutlook.GetBody(); }
        public string GetContactID() { return m_objOutlook.GetContactID(); }
        /// <summary>
        /// The contact name is taken from GetFullName on the shared instance; no other name method
        /// is consulted.
        /// </summary>
        public string GetContactName() { return m_objOutlook.GetFullName(); }
        public string GetCompanyName() { return m_objOutlook.GetCompanyName(); }
        public string GetAddressStreet() { return m_objOutlook.GetAddressStreet(); }
        public string LaunchOutlookFolder() { return m_objOutlook.LaunchOutlookFolder(); }
        public string LocateDefaultFolder() { return m_objOutlook.LocateDefaultFolder(); }
        public string GetImportableRecords() { return m_objOutlook.GetImportableRecords(); }
        public string GetDataFromOutlook(int iCapID) { return m_objOutlook.GetDataFromOutlook(iCapID); }
        public string GetUserFields() { return m_objOutlook.GetUserFields(); }
        public string GetOutlookEmails(string sData, int iLength) { return m_objOutlook.GetOutlookEmails(sData, iLength); }
        public string LaunchOutlookFolder_To_Select_Draft() { return m_objOutlook.LaunchOutlookFolder_To_Select_Draft(); }
        public string GetAllDraft_Subject(string DraftID) { return m_objOutlook.GetAllDraft_Subject(DraftID); }
        public bool Open_SelectedDraft(string DraftID) { return m_objOutlook.Open_SelectedDraft(DraftID); }
        public void OpenEmailTemplate(string strTempleteCont) { m_objOutlook.OpenEmailTemplate(strTempleteCont); }
        public void SearchInOutlookMail(string strSearchKeyword) { m_objOutlook.SearchInOutlookMail(strSearchKeyword); }
        public void SearchInOutlookContacts(string strSearchKeyword) { m_objOutlook.SearchInOutlookContacts(strSearchKeyword); }
    }

    /// <summary>
    /// A value type, so SetDataToOutlook receives a copy. It carries one field: m_flddata holds the
    /// text, m_fldlen a length and m_flType a type code, and all three are passed to
    /// COutlookInterface as given.
    /// </summary>
    public struct PLUGINLPDATA
    {
        public int m_fldlen;
        public string m_flddata;
        public int m_flType;
    }

    /// <summary>
    /// The value type passed to SetTask, SetJournal and SetAppointment; each call gets its own copy
    /// of the activity.
    /// </summary>
    public struct ACTIVITYDATA
    {
        /// <summary>
        /// In C# a long is 64 bits, so these four numeric fields are 64-bit, and a native caller's
        /// struct layout must match that.
        /// </summary>
        public long m_lItemType;
        public long m_lType;
        public long m_lPriority;
        public long m_lPercent;
        public string m_sActivityName;
        public string m_sSubject;
        public string m_sBody;
        public string m_sCategories;
        public string m_sLocation;
        /// <summary>
        /// Dates and times are held as strings rather than DateTime values, so any parsing or
        /// format checking is left to whatever reads them in COutlookInterface.
        /// </summary>
        public string m_sStartDate;
        public string m_sEndTime;
        public string m_sReminderTime;
        public string m_sDays;
        /// <summary>
        /// These three flags are plain bools copied along with the rest of the activity; this file
        /// gives them no default other than false.
        /// </summary>
        public bool m_bPrivate;
        public bool m_bReminder;
        public bool m_bSelected;
    }
}
