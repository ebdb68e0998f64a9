// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): folders, their item
// collections and Outlook's filter text (Items.Restrict and Items.Find), evaluated in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        internal readonly List<OutlookItem> Contents = new List<OutlookItem>();
        private readonly MAPIFolder m_parent;

        internal MAPIFolder(string name, OlItemType type, MAPIFolder parent)
        {
            Name = name;
            DefaultItemType = type;
            m_parent = parent;
            EntryID = Session.NewId(this);
            Folders = new _Folders(this);
        }

        public string Name { get; set; }

        public string EntryID { get; private set; }

        public string StoreID { get { return m_parent == null ? EntryID : m_parent.StoreID; } }

        public string FullFolderPath { get { return (m_parent == null ? "\\\\" : m_parent.FullFolderPath + "\\") + Name; } }

        public OlItemType DefaultItemType { get; private set; }

        public string DefaultMessageClass { get { return OutlookItem.MessageClassOf(DefaultItemType); } }

        public Items Items { get { return new Items(this, null); } }

        public _Folders Folders { get; private set; }

        public Explorer GetExplorer(object DisplayMode = null)
        {
            // DisplayMode is ignored in this stub.
            return new Explorer { CurrentFolder = this };
        }
    }

    public class _Folders : IEnumerable
    {
        private readonly List<MAPIFolder> m_folders = new List<MAPIFolder>();
        private readonly MAPIFolder m_owner;
        private int m_nNext;

        internal _Folders(MAPIFolder owner) { m_owner = owner; }

        /// <summary>Type is the OlDefaultFolders kind of the new folder; without it the folder holds its parent's kind.</summary>
        public MAPIFolder Add(string Name, object Type = null)
        {
            OlItemType kind = m_owner.DefaultItemType;
            if (Type is OlDefaultFolders)
            {
                kind = KindOf((OlDefaultFolders)Type);
            }
            // A name already used among these subfolders is accepted here and gives a second
            // folder of that name; Outlook refuses it with an error.
            MAPIFolder folder = new MAPIFolder(Name, kind, m_owner);
            m_folders.Add(folder);
            return folder;
        }

        internal void Add(MAPIFolder folder) { m_folders.Add(folder); }

        private static OlItemType KindOf(OlDefaultFolders type)
        {
            switch (type)
            {
                case OlDefaultFolders.olFolderContacts: return OlItemType.olContactItem;
                case OlDefaultFolders.olFolderCalendar: return OlItemType.olAppointmentItem;
                case OlDefaultFolders.olFolderTasks: return OlItemType.olTaskItem;
                case OlDefaultFolders.olFolderJournal: return OlItemType.olJournalItem;
                default: return OlItemType.olMailItem;
            }
        }

        public MAPIFolder GetFirst()
        {
            m_nNext = 0;
            return GetNext();
        }

        public MAPIFolder GetNext()
        {
            return m_nNext < m_folders.Count ? m_folders[m_nNext++] : null;
        }

        public IEnumerator GetEnumerator() { return m_folders.ToList().GetEnumerator(); }
    }

    public class _Items : IEnumerable
    {
        private readonly MAPIFolder m_folder;
        private readonly List<OutlookItem> m_restricted;
        private string m_sSortBy;
        private bool m_bDescending;
        private List<OutlookItem> m_walk;
        private int m_nNext;

        internal _Items(MAPIFolder folder, List<OutlookItem> restricted)
        {
            m_folder = folder;
            m_restricted = restricted;
        }

        private List<OutlookItem> View()
        {
            List<OutlookItem> items = (m_restricted ?? m_folder.Contents).ToList();
            if (m_sSortBy != null)
            {
                items = items.OrderBy(i => i.Read(m_sSortBy), Comparer<object>.Default).ToList();
                if (m_bDescending) { items.Reverse(); }
            }
            return items;
        }

        public int Count { get { return View().Count; } }

        /// <summary>Type is a message class such as "IPM.Contact.Lead", or an OlItemType.</summary>
        public object Add(object Type = null)
        {
            string messageClass = Type as string ?? m_folder.DefaultMessageClass;
            OlItemType kind = Type is OlItemType ? (OlItemType)Type : OutlookItem.KindOf(messageClass, m_folder.DefaultItemType);
            return OutlookItem.Create(kind, Type is string ? messageClass : OutlookItem.MessageClassOf(kind), m_folder);
        }

        public Items Restrict(string Filter)
        {
            Func<OutlookItem, bool> test = new FilterParser(Filter).Parse();
            return new Items(m_folder, View().Where(test).ToList());
        }

        public object Find(string Filter)
        {
            Func<OutlookItem, bool> test = new FilterParser(Filter).Parse();
            return View().FirstOrDefault(test);
        }

        public void Sort(string Property, object Descending = null)
        {
            m_sSortBy = Property.Trim('[', ']');
            m_bDescending = Descending is bool && (bool)Descending;
        }

        public object GetFirst()
        {
            m_walk = View();
            m_nNext = 0;
            return GetNext();
        }

        public object GetNext()
        {
            return m_walk != null && m_nNext < m_walk.Count ? m_walk[m_nNext++] : null;
        }

        public IEnumerator GetEnumerator() { return View().GetEnumerator(); }
    }

    public class Items : _Items
    {
        internal Items(MAPIFolder folder, List<OutlookItem> restricted) : base(folder, restricted) { }
    }

    /// <summary>
    /// Reads Outlook's filter text: [Prop] = 'v' (or "v"), &lt;&gt;, AND, OR and brackets; and the
    /// DASL form @SQL="urn:schemas:httpmail:textdescription" like '%word%'. Text it can't read throws.
    /// </summary>
    internal class FilterParser
    {
        private readonly string m_text;
        private int m_pos;

        internal FilterParser(string text) { m_text = text ?? ""; }

        internal Func<OutlookItem, bool> Parse()
        {
            // DASL names a property by its schema, whose last part gives the item's property.
            Accept("@SQL=");
            Func<OutlookItem, bool> test = Or();
            Skip();
            if (m_pos != m_text.Length) { throw Fail(); }
            return test;
        }

        private Func<OutlookItem, bool> Or()
        {
            Func<OutlookItem, bool> left = And();
            while (AcceptWord("OR"))
            {
                Func<OutlookItem, bool> a = left, b = And();
                left = i => a(i) || b(i);
            }
            return left;
        }

        private Func<OutlookItem, bool> And()
        {
            Func<OutlookItem, bool> left = Term();
            while (AcceptWord("AND"))
            {
                Func<OutlookItem, bool> a = left, b = Term();
                left = i => a(i) && b(i);
            }
            return left;
        }

        private Func<OutlookItem, bool> Term()
        {
            if (Accept("("))
            {
                Func<OutlookItem, bool> inner = Or();
                if (!Accept(")")) { throw Fail(); }
                return inner;
            }
            string property = PropertyName();
            if (AcceptWord("LIKE"))
            {
                string pattern = Value();
                // Only % at the ends is stripped, and the rest is matched anywhere in the text, so
                // 'abc%' also matches text that merely contains abc; in DASL the place of % counts
                // and 'abc%' matches only at the start.
                string word = pattern.Trim('%');
                return i => (i.Read(property) ?? "").ToString().IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            bool equal = Accept("=");
            if (!equal && !Accept("<>")) { throw Fail(); }
            string value = Value();
            return i => string.Equals((i.Read(property) ?? "").ToString(), value, StringComparison.OrdinalIgnoreCase) == equal;
        }

        private string PropertyName()
        {
            Skip();
            if (Accept("["))
            {
                int end = m_text.IndexOf(']', m_pos);
                if (end < 0) { throw Fail(); }
                string name = m_text.Substring(m_pos, end - m_pos).Trim();
                m_pos = end + 1;
                return name;
            }
            if (m_pos < m_text.Length && m_text[m_pos] == '"')
            {
                string schema = Value();
                // Only textdescription is mapped, to Body. For any other schema the part after the
                // last colon becomes the property name as it stands, so urn:schemas:contacts:sn is
                // read as "sn", not as LastName, the property Outlook reads it as.
                string name = schema.Substring(schema.LastIndexOf(':') + 1);
                return name == "textdescription" ? "Body" : name;
            }
            throw Fail();
        }

        private string Value()
        {
            Skip();
            if (m_pos >= m_text.Length || (m_text[m_pos] != '\'' && m_text[m_pos] != '"')) { throw Fail(); }
            char quote = m_text[m_pos++];
            string value = "";
            while (true)
            {
                if (m_pos >= m_text.Length) { throw Fail(); }
                char c = m_text[m_pos++];
                if (c == quote)
                {
                    if (m_pos < m_text.Length && m_text[m_pos] == quote) { m_pos++; }
                    else { return value; }
                }
                value += c;
            }
        }

        private void Skip()
        {
            while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos])) { m_pos++; }
        }

        private bool Accept(string token)
        {
            Skip();
            if (string.Compare(m_text, m_pos, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) != 0) { return false; }
            m_pos += token.Length;
            return true;
        }

        private bool AcceptWord(string word)
        {
            int start = m_pos;
            if (Accept(word) && (m_pos >= m_text.Length || !char.IsLetterOrDigit(m_text[m_pos]))) { return true; }
            m_pos = start;
            return false;
        }

        private COMException Fail()
        {
            return new COMException("Cannot parse condition. Error at \"" + m_text.Substring(Math.Min(m_pos, m_text.Length)) + "\".");
        }
    }
}
