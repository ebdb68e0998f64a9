namespace TorteRa
{
    /// <summary>
    /// Every implementing plugin class must supply all of these members, so adding or changing a
    /// signature here breaks each implementation until it is updated to match.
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
        /// Because of ref, callers must pass an assigned variable, and the method can replace the
        /// string it holds as well as return the int.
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
    /// This is a value type, so a default instance has zero ints and a null string.
    /// SetDataToOutlook gets its own copy, and edits made inside it never reach the caller.
    /// </summary>
    public struct PLUGINLPDATA
    {
        public int m_fldlen;
        public string m_flddata;
        public int m_flType;
    }

    /// <summary>
    /// A default instance has null strings and false flags. SetTask, SetJournal and SetAppointment
    /// each receive a copy, so nothing they change comes back to the caller.
    /// </summary>
    public struct ACTIVITYDATA
    {
        public long m_lItemType;
        public long m_lType;
        public long m_lPriority;
        public long m_lPercent;
        public string m_sActivityName;
        public string m_sSubject;
        public string m_sBody;
        public string m_sCategories;
        public string m_sLocation;
        public string m_sStartDate;
        public string m_sEndTime;
        public string m_sReminderTime;
        public string m_sDays;
        public bool m_bPrivate;
        public bool m_bReminder;
        public bool m_bSelected;
    }
}
