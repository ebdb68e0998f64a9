// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): contacts, mails,
// appointments, tasks and journal entries, with their attachments, recipients and user fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What every item kind of the stand-in shares; it joins its folder when first saved.</summary>
    public abstract class OutlookItem
    {
        private MAPIFolder m_folder;

        public string EntryID { get; private set; }
        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public virtual string Body { get; set; }
        public string Categories { get; set; }
        public OlSensitivity Sensitivity { get; set; }
        public OlImportance Importance { get; set; }
        public Attachments Attachments { get; } = new Attachments();
        public Recipients Recipients { get; } = new Recipients();

        internal virtual string Heading { get { return Subject; } }

        internal static string MessageClassOf(OlItemType kind)
        {
            switch (kind)
            {
                case OlItemType.olContactItem: return "IPM.Contact";
                case OlItemType.olAppointmentItem: return "IPM.Appointment";
                case OlItemType.olTaskItem: return "IPM.Task";
                case OlItemType.olJournalItem: return "IPM.Activity";
                default: return "IPM.Note";
            }
        }

        internal static OlItemType KindOf(string messageClass, OlItemType fallback)
        {
            foreach (OlItemType kind in new[] { OlItemType.olContactItem, OlItemType.olAppointmentItem, OlItemType.olTaskItem, OlItemType.olJournalItem, OlItemType.olMailItem })
            {
                if (messageClass.StartsWith(MessageClassOf(kind), StringComparison.OrdinalIgnoreCase)) { return kind; }
            }
            return fallback;
        }

        internal static OutlookItem Create(OlItemType kind, string messageClass, MAPIFolder folder)
        {
            OutlookItem item;
            switch (kind)
            {
                case OlItemType.olContactItem: item = new ContactItem(); break;
                case OlItemType.olAppointmentItem: item = new _AppointmentItem(); break;
                case OlItemType.olTaskItem: item = new _TaskItem(); break;
                case OlItemType.olJournalItem: item = new _JournalItem(); break;
                default: item = new MailItem(); break;
            }
            item.MessageClass = messageClass;
            item.m_folder = folder;
            string[] fields;
            if (item is _ContactItem && Session.Forms.TryGetValue(messageClass, out fields))
            {
                ((_ContactItem)item).UserProperties.AddFields(fields);
            }
            return item;
        }

        public void Save()
        {
            if (EntryID == null)
            {
                EntryID = Session.NewId(this);
                m_folder.Contents.Add(this);
            }
        }

        /// <summary>Opens the item in an inspector, and writes out what it shows.</summary>
        public void Display(object Modal = null)
        {
            // Modal is ignored and no window opens. Outlook shows the item in an inspector window;
            // this stub only records an Inspector and writes one line to standard output.
            Session.Inspectors.Add(new Inspector(this));
            Console.WriteLine("Outlook opens " + MessageClass + " \"" + Heading + "\"" + Describe());
        }

        internal virtual string Describe()
        {
            return "";
        }

        /// <summary>The value of the named property, as a filter or a sort reads it; an unknown name throws.</summary>
        internal object Read(string property)
        {
            PropertyInfo info = GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (info == null) { throw new COMException("The property \"" + property + "\" is unknown."); }
            return info.GetValue(this, null);
        }

        internal bool Holds(string word)
        {
            return GetType().GetProperties().Where(p => p.PropertyType == typeof(string))
                .Any(p => ((string)p.GetValue(this, null) ?? "").IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    public class _ContactItem : OutlookItem
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// This is read-only here and is joined from the three name parts. Outlook's FullName can
        /// also be set.
        /// </summary>
        public string FullName { get { return string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(s => !string.IsNullOrEmpty(s))); } }
        public string NickName { get; set; }
        public string Title { get; set; }
        public string Suffix { get; set; }
        public string Initials { get; set; }
        public string CompanyName { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string Profession { get; set; }
        public string ManagerName { get; set; }
        public string OfficeLocation { get; set; }
        public string AssistantName { get; set; }
        public string Spouse { get; set; }
        public string Hobby { get; set; }
        public string ReferredBy { get; set; }
        public string Account { get; set; }
        public string BillingInformation { get; set; }
        public string GovernmentIDNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string BusinessHomePage { get; set; }
        public string PersonalHomePage { get; set; }
        public string WebPage { get; set; }
        public string FTPSite { get; set; }
        public string InternetFreeBusyAddress { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        /// <summary>
        /// This is read-only here and is composed from its parts. Outlook's BusinessAddress can
        /// also be set.
        /// </summary>
        public string BusinessAddress
        {
            get
            {
                string cityLine = string.Join(" ", new[] { BusinessAddressCity, BusinessAddressState, BusinessAddressPostalCode }.Where(s => !string.IsNullOrEmpty(s)));
                return string.Join("\r\n", new[] { BusinessAddressStreet, cityLine, BusinessAddressCountry }.Where(s => !string.IsNullOrEmpty(s)));
            }
        }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressCountry { get; set; }
        public string OtherAddressPostOfficeBox { get; set; }
        public OlMailingAddress SelectedMailingAddress { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }
        public string ISDNNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string User1 { get; set; }
        public string User2 { get; set; }
        public string User3 { get; set; }
        public string User4 { get; set; }
        public OlGender Gender { get; set; }
        public bool Journal { get; set; }
        public UserProperties UserProperties { get; } = new UserProperties();

        internal override string Heading { get { return FullName; } }

        internal override string Describe()
        {
            return " " + CompanyName + " " + Email1Address;
        }
    }

    public class ContactItem : _ContactItem
    {
    }

    public class _MailItem : OutlookItem
    {
        private string m_sHtmlBody;

        public string To { get; set; }
        public string CC { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime ReceivedTime { get; set; }
        public object RTFBody { get; set; }

        /// <summary>Setting the HTML body also gives the plain Body its text.</summary>
        public string HTMLBody
        {
            get { return m_sHtmlBody; }
            set
            {
                m_sHtmlBody = value;
                Body = WebUtility.HtmlDecode(Regex.Replace(value ?? "", "<[^>]*>", ""));
            }
        }

        internal override string Describe()
        {
            return " To: " + To + " CC: " + CC + " Body: " + (HTMLBody ?? Body)
                + (Attachments.Count > 0 ? " Attachments: " + string.Join(", ", Attachments.Cast<Attachment>().Select(a => a.DisplayName)) : "");
        }
    }

    public class MailItem : _MailItem
    {
    }

    public class _AppointmentItem : OutlookItem
    {
        public OlBusyStatus BusyStatus { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public bool ReminderSet { get; set; }
        public OlMeetingStatus MeetingStatus { get; set; }
    }

    public class _TaskItem : OutlookItem
    {
        public OlTaskStatus Status { get; set; }
        public bool ReminderSet { get; set; }
        public int PercentComplete { get; set; }
        public string ContactNames { get; set; }
    }

    public class _JournalItem : OutlookItem
    {
        public string ContactNames { get; set; }
        public string Type { get; set; }
        public string Companies { get; set; }
        public int Duration { get; set; }
    }

    public class Attachments : IEnumerable
    {
        private readonly List<Attachment> m_attachments = new List<Attachment>();

        public int Count { get { return m_attachments.Count; } }

        public Attachment this[object Index] { get { return m_attachments[Convert.ToInt32(Index) - 1]; } }

        /// <summary>Source is a file's path, whose file is read (a missing one throws), or an item.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            // Type and Position are ignored, and the file's bytes are only counted. Outlook stores
            // the file itself in the item.
            Attachment attachment = new Attachment();
            string path = Source as string;
            if (path != null)
            {
                attachment.FileName = Path.GetFileName(path);
                attachment.Size = File.ReadAllBytes(path).Length;
            }
            else
            {
                attachment.Item = Source;
                attachment.FileName = ((OutlookItem)Source).Heading;
            }
            attachment.DisplayName = DisplayName as string ?? attachment.FileName;
            m_attachments.Add(attachment);
            return attachment;
        }

        public IEnumerator GetEnumerator() { return m_attachments.GetEnumerator(); }
    }

    public class Attachment
    {
        public string DisplayName { get; set; }
        public string FileName { get; internal set; }
        public int Size { get; internal set; }

        /// <summary>Stand-in only: the item attached, where an item was.</summary>
        public object Item { get; internal set; }
    }

    public class Recipients
    {
        private readonly List<Recipient> m_recipients = new List<Recipient>();

        public int Count { get { return m_recipients.Count; } }

        /// <summary>
        /// Only a 1-based number works here, because Convert.ToInt32 throws on a recipient's name.
        /// Outlook also accepts the name.
        /// </summary>
        public Recipient this[object Index] { get { return m_recipients[Convert.ToInt32(Index) - 1]; } }

        public Recipient Add(string Name)
        {
            Recipient recipient = new Recipient { Name = Name };
            m_recipients.Add(recipient);
            return recipient;
        }
    }

    public class Recipient
    {
        public string Name { get; internal set; }
    }

    /// <summary>
    /// Unlike Outlook's UserProperties, this stub has no Add, Find or Remove. Its indexer takes
    /// only a 1-based number, not a property's name.
    /// </summary>
    public class UserProperties : IEnumerable
    {
        private readonly List<UserProperty> m_properties = new List<UserProperty>();

        public int Count { get { return m_properties.Count; } }

        /// <summary>By 1-based position.</summary>
        public UserProperty this[object Index] { get { return m_properties[Convert.ToInt32(Index) - 1]; } }

        internal void AddFields(string[] names)
        {
            m_properties.AddRange(names.Select(n => new UserProperty { Name = n }));
        }

        public IEnumerator GetEnumerator() { return m_properties.GetEnumerator(); }
    }

    public class UserProperty
    {
        public string Name { get; internal set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// This is empty here. Outlook's Links has Count, Item, Add and Remove.
    /// </summary>
    public class Links
    {
    }
}
