// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): Outlook can't run
// here, so one in-memory Outlook session per process plays it. Only the members that the
// project, its example and its tests call are declared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
    public enum OlDefaultFolders { olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderTasks = 13, olFolderDrafts = 16 }
    public enum OlMailingAddress { olNone = 0, olHome = 1, olBusiness = 2, olOther = 3 }
    public enum OlGender { olUnspecified = 0, olFemale = 1, olMale = 2 }
    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5 }
    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }
    public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }
    public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1 }
    public enum OlTaskStatus { olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3, olTaskDeferred = 4 }
    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0 }
    public enum OlSearchScope { olSearchScopeCurrentFolder = 0, olSearchScopeAllFolders = 1 }

    public class _Application
    {
        /// <summary>
        /// Fixed in this stub; Outlook reports the version actually installed.
        /// </summary>
        public string Version { get { return "16.0.0.0"; } }

        public Inspectors Inspectors { get { return Session.Inspectors; } }

        /// <summary>
        /// Type is ignored and the one session is returned; Outlook accepts only "MAPI".
        /// </summary>
        public _NameSpace GetNamespace(string Type)
        {
            return Session.Current;
        }

        /// <summary>
        /// With no explorer open, this stub creates one on the Inbox, remembers it and doesn't show
        /// it; Outlook returns null instead.
        /// </summary>
        public Explorer ActiveExplorer()
        {
            if (Session.Explorer == null)
            {
                Session.Explorer = Session.Current.GetDefaultFolder(OlDefaultFolders.olFolderInbox).GetExplorer();
            }
            return Session.Explorer;
        }

        public object CreateItem(OlItemType ItemType)
        {
            MAPIFolder folder = Session.Current.DefaultFolderOf(ItemType);
            return OutlookItem.Create(ItemType, folder.DefaultMessageClass, folder);
        }

        /// <summary>Stand-in only: the host publishes a custom contact form and its user fields.</summary>
        public void PublishForm(string MessageClass, params string[] UserFields)
        {
            Session.Forms[MessageClass] = UserFields;
        }

        /// <summary>
        /// Does nothing in this stub, where Outlook closes; the in-memory session and its items
        /// stay.
        /// </summary>
        public void Quit()
        {
        }
    }

    public class Application : _Application
    {
    }

    /// <summary>The one Outlook session of this process: its store, ids, forms, explorer and inspectors.</summary>
    internal static class Session
    {
        internal static readonly Dictionary<string, object> Ids = new Dictionary<string, object>();
        internal static readonly Dictionary<string, string[]> Forms = new Dictionary<string, string[]>();
        internal static readonly Inspectors Inspectors = new Inspectors();
        internal static Explorer Explorer;
        private static int s_nLastId;
        internal static readonly _NameSpace Current = new _NameSpace();

        internal static string NewId(object obj)
        {
            // Ids here come from a counter written in hex and padded to sixteen characters, unlike
            // Outlook's much longer entry ids.
            string id = "00000000" + (++s_nLastId).ToString("X8");
            Ids[id] = obj;
            return id;
        }

        internal static object Find(string id)
        {
            object obj;
            if (id == null || !Ids.TryGetValue(id, out obj))
            {
                throw new COMException("The item or folder with id '" + id + "' could not be found.");
            }
            return obj;
        }
    }

    public class _NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> m_defaults = new Dictionary<OlDefaultFolders, MAPIFolder>();

        internal _NameSpace()
        {
            MAPIFolder store = new MAPIFolder("Personal Folders", OlItemType.olMailItem, null);
            Folders = new _Folders(null);
            Folders.Add(store);
            m_defaults[OlDefaultFolders.olFolderInbox] = store.Folders.Add("Inbox", OlDefaultFolders.olFolderInbox);
            m_defaults[OlDefaultFolders.olFolderDrafts] = store.Folders.Add("Drafts", OlDefaultFolders.olFolderDrafts);
            m_defaults[OlDefaultFolders.olFolderContacts] = store.Folders.Add("Contacts", OlDefaultFolders.olFolderContacts);
            m_defaults[OlDefaultFolders.olFolderCalendar] = store.Folders.Add("Calendar", OlDefaultFolders.olFolderCalendar);
            m_defaults[OlDefaultFolders.olFolderTasks] = store.Folders.Add("Tasks", OlDefaultFolders.olFolderTasks);
            m_defaults[OlDefaultFolders.olFolderJournal] = store.Folders.Add("Journal", OlDefaultFolders.olFolderJournal);
        }

        public _Folders Folders { get; private set; }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return m_defaults[FolderType];
        }

        internal MAPIFolder DefaultFolderOf(OlItemType type)
        {
            switch (type)
            {
                case OlItemType.olContactItem: return m_defaults[OlDefaultFolders.olFolderContacts];
                case OlItemType.olAppointmentItem: return m_defaults[OlDefaultFolders.olFolderCalendar];
                case OlItemType.olTaskItem: return m_defaults[OlDefaultFolders.olFolderTasks];
                case OlItemType.olJournalItem: return m_defaults[OlDefaultFolders.olFolderJournal];
                default: return m_defaults[OlDefaultFolders.olFolderDrafts];
            }
        }

        /// <summary>
        /// Ignores all its arguments and does nothing, where Outlook logs on to a profile and may
        /// show the profile dialog.
        /// </summary>
        public void Logon(object Profile = null, object Password = null, object ShowDialog = null, object NewSession = null)
        {
        }

        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            // EntryIDStore is ignored here, since one table holds every id of the session.
            return Session.Find(EntryIDItem);
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            return (MAPIFolder)Session.Find(EntryIDFolder);
        }

        /// <summary>The stand-in has no picker window: the folder open in the active explorer is picked.</summary>
        public MAPIFolder PickFolder()
        {
            return Session.Explorer == null ? null : Session.Explorer.CurrentFolder;
        }
    }

    public class _Explorer
    {
        private string m_sSearch;
        private ExplorerWindow m_window;

        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();

        /// <summary>Stand-in only: the text the user selected in the reading pane, copied by Ctrl+C.</summary>
        public string ReadingPaneSelection { get; set; }

        /// <summary>Stand-in only: the addresses the user selected in a mail's address line, copied by Ctrl+C.</summary>
        public string AddressLineSelection { get; set; }

        /// <summary>Shows the explorer's window and waits until it is the active window.</summary>
        public void Activate()
        {
            Microsoft.Office.Interop.Outlook.Session.Explorer = (Explorer)this;
            if (m_window == null)
            {
                m_window = new ExplorerWindow(this);
            }
            m_window.Show();
            m_window.Activate();
            DateTime until = DateTime.Now.AddSeconds(5);
            while (System.Windows.Forms.Form.ActiveForm != m_window && DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            m_window.Focus();
        }

        public MAPIFolder CurrentFolder { get; set; }

        public Selection Selection { get; } = new Selection();

        public _NameSpace Session { get { return Microsoft.Office.Interop.Outlook.Session.Current; } }

        public void AddToSelection(object Item)
        {
            Selection.Add(Item);
        }

        public void ClearSelection()
        {
            Selection.Clear();
        }

        public bool IsFolderSelected(MAPIFolder Folder)
        {
            return CurrentFolder == Folder;
        }

        public void Search(string Query, OlSearchScope SearchScope)
        {
            // Only stores the query for Display and ignores SearchScope, where Outlook starts the
            // search in the explorer's window at once.
            m_sSearch = Query;
        }

        /// <summary>Shows the explorer: it becomes the active one, and what it lists is written out.</summary>
        public void Display()
        {
            Microsoft.Office.Interop.Outlook.Session.Explorer = (Explorer)this;
            List<string> shown = new List<string>();
            foreach (OutlookItem item in CurrentFolder.Items)
            {
                if (m_sSearch == null || item.Holds(m_sSearch))
                {
                    shown.Add(item.Heading);
                }
            }
            Console.WriteLine("Outlook explorer on " + CurrentFolder.FullFolderPath
                + (m_sSearch == null ? "" : " searching '" + m_sSearch + "'") + ": " + string.Join("; ", shown));
        }
    }

    public class Explorer : _Explorer
    {
    }

    public class Selection : IEnumerable
    {
        private readonly List<object> m_items = new List<object>();

        public int Count { get { return m_items.Count; } }

        public object this[object Index] { get { return m_items[Convert.ToInt32(Index) - 1]; } }

        internal void Add(object item) { m_items.Add(item); }

        internal void Clear() { m_items.Clear(); }

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class Inspectors
    {
        private readonly List<Inspector> m_inspectors = new List<Inspector>();

        public int Count { get { return m_inspectors.Count; } }

        public Inspector this[object Index] { get { return m_inspectors[Convert.ToInt32(Index) - 1]; } }

        internal void Add(Inspector inspector) { m_inspectors.Add(inspector); }
    }

    public class Inspector
    {
        internal Inspector(object item) { CurrentItem = item; }

        public object CurrentItem { get; private set; }
    }
}
