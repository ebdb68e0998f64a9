/*
 * Tests drive the contact plug-in through its interface against one shared Outlook application and
 * MAPI namespace. They set field codes, save, and then read the values back through the plug-in or
 * by opening the Outlook items directly. Helpers build folders, contacts and mails, point the
 * active explorer at a folder and selection, fetch the item in the newest inspector, and capture
 * console output. Each test takes a fresh plug-in from Plugin(), and most saves first need
 * LocateDefaultFolder or a chain of LocateFolder calls. Nothing a test adds is removed, and the
 * assembly attribute runs tests one at a time so they do not race on the explorer, inspectors and
 * registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using TorteRa;
using Xunit;
using Code = TorteRa.COutlookDictionary.eContactItems;
using OutlookApp = Microsoft.Office.Interop.Outlook.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the plug-in, called as the research tool calls it, on the Outlook stand-in.</summary>
public class TorteRaTests
{
    /// <summary>
    /// Static initializers run in textual order, so App exists before Ns asks it for the MAPI
    /// namespace; every test shares both.
    /// </summary>
    internal static readonly OutlookApp App = new OutlookApp();
    internal static readonly _NameSpace Ns = App.GetNamespace("MAPI");

    /// <summary>
    /// Fails the calling test at once if Initialize(0) does not return 1, so later assertions never
    /// run against a plug-in that has not reached Outlook.
    /// </summary>
    static INewdalroVelOutlook2012 Plugin()
    {
        INewdalroVelOutlook2012 plugin = new NewdalroVelOutlook();
        Assert.Equal(1, plugin.Initialize(0));
        return plugin;
    }

    static void Set(INewdalroVelOutlook2012 plugin, Code code, string data)
    {
        // The length sent is data.Length, so a null data argument throws here before the plug-in
        // is called.
        plugin.SetDataToOutlook(new PLUGINLPDATA { m_flType = (int)code, m_flddata = data, m_fldlen = data.Length });
    }

    static string Get(INewdalroVelOutlook2012 plugin, Code code)
    {
        return plugin.GetDataFromOutlook((int)code);
    }

    internal static MAPIFolder Folder(OlDefaultFolders kind)
    {
        return Ns.GetDefaultFolder(kind);
    }

    /// <summary>
    /// The kind argument sets which default item type the new subfolder holds, such as contacts or
    /// mail.
    /// </summary>
    internal static MAPIFolder NewFolder(MAPIFolder parent, string name, OlDefaultFolders kind)
    {
        return parent.Folders.Add(name, kind);
    }

    internal static ContactItem NewContact(MAPIFolder folder, string first, string last, string email, string company = null)
    {
        // The item is saved so it gets an EntryID and can be found by the plug-in's folder
        // searches.
        ContactItem contact = (ContactItem)folder.Items.Add("IPM.Contact");
        contact.FirstName = first;
        contact.LastName = last;
        contact.Email1Address = email;
        contact.CompanyName = company;
        contact.Save();
        return contact;
    }

    internal static MailItem NewMail(MAPIFolder folder, string sender, string subject, string body, int day)
    {
        // ReceivedTime takes day as a day of a fixed month, so day must be a valid day number or
        // DateTime throws; larger days make newer mails for the newest-first checks.
        MailItem mail = (MailItem)folder.Items.Add("IPM.Note");
        mail.SenderEmailAddress = sender;
        mail.Subject = subject;
        mail.Body = body;
        mail.ReceivedTime = new DateTime(2026, 12, day);
        mail.Save();
        return mail;
    }

    internal static void Show(MAPIFolder folder, params object[] selected)
    {
        Explorer explorer = App.ActiveExplorer();
        explorer.CurrentFolder = folder;
        // Clearing first means the selection holds exactly the items passed; passing none leaves
        // an empty selection for the no-selection cases.
        explorer.ClearSelection();
        foreach (object item in selected) { explorer.AddToSelection(item); }
    }

    static object Opened()
    {
        // Inspectors is indexed from 1, so index Count is the last inspector opened; the call
        // needs at least one open inspector.
        return App.Inspectors[App.Inspectors.Count].CurrentItem;
    }

    internal static string Printed(System.Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void LoadPluginLogsToItsFolderUntilUnloaded()
    {
        // A GUID in "N" form gives each run a fresh folder, so the log read below cannot hold
        // lines from an earlier run.
        string folder = Path.Combine(Path.GetTempPath(), "TorteRaLog" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        INewdalroVelOutlook2012 plugin = new NewdalroVelOutlook();
        Assert.True(plugin.LoadPlugin(folder));
        Assert.Equal(1, plugin.Initialize(0));
        // With no current contact GetBody returns null, and the log is then expected to hold the
        // matching line asserted below.
        Assert.Null(plugin.GetBody());
        Assert.True(plugin.UnLoadPlugin());
        // This call comes after UnLoadPlugin, and the check below that no such line is logged
        // shows logging stops on unload.
        plugin.GetContactID();
        string log = File.ReadAllText(Path.Combine(folder, CPxLog.LOG_FILE_NAME));
        Assert.Contains("-- IntzOlk - OLK INTLZD --", log);
        Assert.Contains("-- GtBdy - CNT MPTY", log);
        Assert.DoesNotContain("GtCntctID", log);
        // LoadPlugin refuses a log folder that does not exist.
        Assert.False(new NewdalroVelOutlook().LoadPlugin(Path.Combine(folder, "missing")));
    }

    [Fact]
    public void InitializeReachesTheRunningOutlookSession()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        // A second Initialize on a plug-in that is already initialized still reports 1.
        Assert.Equal(1, plugin.Initialize(0));
        plugin.LocateDefaultFolder();
        Set(plugin, Code.eLastName, "Session");
        plugin.saveTransferredContact();
        // The item found through the test's namespace and through a newly fetched namespace is the
        // same object, so the contact was saved in the session the test sees.
        Assert.Same(Ns.GetItemFromID(plugin.GetContactID()), App.GetNamespace("MAPI").GetItemFromID(plugin.GetContactID()));
        // Mono has no COM: the first release in UnInitialize throws, so it reports failure.
        Assert.False(plugin.UnInitialize());
    }

    [Fact]
    public void MailConfiguredFollowsTheUsersMailProfiles()
    {
        const string PROFILES = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";
        INewdalroVelOutlook2012 plugin = new NewdalroVelOutlook();
        // The false argument lets the delete pass when the key is absent; the test changes the
        // current user's registry and leaves the new subkey behind.
        Registry.CurrentUser.DeleteSubKeyTree(PROFILES, false);
        Assert.False(plugin.MailConfigured());
        Registry.CurrentUser.CreateSubKey(PROFILES).Close();
        // The profiles key alone is not enough; MailConfigured needs at least one profile subkey
        // below it.
        Assert.False(plugin.MailConfigured());
        Registry.CurrentUser.CreateSubKey(PROFILES + @"\Outlook").Close();
        Assert.True(plugin.MailConfigured());
    }

    [Fact]
    public void TargetFolderIsChosenByNameDefaultOrPicker()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        // LocateDefaultFolder reports the name of the folder it picked.
        Assert.Equal("Contacts", plugin.LocateDefaultFolder());
        // LocateFolder walks down one level per call: first the store root, then its child.
        Assert.True(plugin.LocateFolder("Personal Folders"));
        Assert.True(plugin.LocateFolder("Contacts"));
        Assert.False(plugin.LocateFolder("No Such Folder"));
        Assert.False(plugin.LocateFolder(null));

        Show(Folder(OlDefaultFolders.olFolderContacts));
        // For a contact folder LaunchOutlookFolder returns the explorer's current folder path; any
        // other kind returns the marker string checked below.
        Assert.Equal(@"\\Personal Folders\Contacts", plugin.LaunchOutlookFolder());
        Assert.True(plugin.GetSelectedFolder());
        Show(Folder(OlDefaultFolders.olFolderInbox));
        Assert.Equal("NOT A CONTACT FOLDER", plugin.LaunchOutlookFolder());
    }

    [Fact]
    public void TransferredContactIsSavedShownAndReadBack()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        // Saving fails while no target folder has been chosen.
        Assert.False(plugin.saveTransferredContact());
        Assert.Equal("Contacts", plugin.LocateDefaultFolder());
        Set(plugin, Code.eFirstName, "Ann");
        Set(plugin, Code.eLastName, "Lee");
        Set(plugin, Code.eCompanyName, "Initrode");
        Set(plugin, Code.eStreet, "1 Main St");
        Assert.True(plugin.saveTransferredContact());
        // DisplayContact opens the saved contact in an inspector, which Opened() then returns.
        Assert.True(plugin.DisplayContact());
        ContactItem saved = (ContactItem)Ns.GetItemFromID(plugin.GetContactID());
        Assert.Same(saved, Opened());
        Assert.Contains(saved, Folder(OlDefaultFolders.olFolderContacts).Items.Cast<object>());
        // FullName is built by Outlook from the first and last names set through field codes.
        Assert.Equal("Ann Lee", saved.FullName);
        Assert.Equal("Ann Lee", plugin.GetContactName());
        Assert.Equal("Initrode", plugin.GetCompanyName());
        Assert.Equal("1 Main St", plugin.GetAddressStreet());

        string file = Path.GetTempFileName();
        File.WriteAllText(file, "card");
        // The second argument is the length of the path string, not of the file's contents.
        Assert.True(plugin.SetAttachment(file, file.Length));
        Assert.Equal(Path.GetFileName(file), saved.Attachments[1].FileName);
        // A path that does not exist makes SetAttachment return false.
        Assert.False(plugin.SetAttachment(file + ".missing", 0));
        Assert.True(plugin.SetNotesToOutlook("Met at fair"));
        Assert.Equal("Met at fair", plugin.GetBody());
    }

    [Fact]
    public void FieldCodesWriteAndReadTheSameOutlookProperties()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        plugin.LocateDefaultFolder();
        Code[] codes = { Code.eFirstName, Code.eLastName, Code.eMiddleName, Code.eNickName, Code.eCompanyName, Code.eJobTitle,
            Code.ePersonalHomePage, Code.eBusinessHomePage, Code.eDepartment, Code.eStreet, Code.eCity, Code.eState, Code.ePostalCode,
            Code.eCountry, Code.eHomeStreet, Code.eHomeCity, Code.eHomeState, Code.eHomePostalCode, Code.eHomeCountry, Code.ePhone1,
            Code.ePhone2, Code.ePhone3, Code.ePhone4, Code.eHomeFax, Code.eCompanyFax, Code.eMobile, Code.ePager, Code.eFTP,
            Code.eEmail1, Code.eEmail2, Code.eEmail3, Code.eTitle };
        // Each code writes its own enum name with a "v" prefix, for example eCity writes "veCity",
        // so a swapped mapping shows as a mismatch on read.
        foreach (Code code in codes) { Set(plugin, code, "v" + code); }
        foreach (Code code in codes) { Assert.Equal("v" + code, Get(plugin, code)); }
        // The full name joins first, middle and last with single spaces.
        Assert.Equal("veFirstName veMiddleName veLastName", Get(plugin, Code.eFullName));
        // Code 0 maps to no property and returns null.
        Assert.Null(plugin.GetDataFromOutlook(0));
        Assert.True(plugin.saveTransferredContact());
        // Once saved, reading eEntryID gives the same ID as GetContactID.
        Assert.Equal(plugin.GetContactID(), Get(plugin, Code.eEntryID));
    }

    [Fact]
    public void TransferRulesAppendMailingAddressAndGender()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        plugin.LocateDefaultFolder();
        Set(plugin, Code.eLastName, "Rules");
        plugin.saveTransferredContact();
        ContactItem contact = (ContactItem)Ns.GetItemFromID(plugin.GetContactID());

        Set(plugin, Code.eCategory, "Lead");
        // A second category is appended with a comma instead of replacing the first.
        Set(plugin, Code.eCategory, "Fair");
        Assert.Equal("Lead,Fair", contact.Categories);
        Set(plugin, Code.eNotes, "first");
        // The literal backslash-r-backslash-n text becomes one newline, and a later note is joined
        // after a blank line, giving "first", CRLF, CRLF, then "second", LF, "line".
        Set(plugin, Code.eNotes, "second\\r\\nline");
        Assert.Equal("first\r\n\r\nsecond\nline", contact.Body);
        // SetNotesToOutlook puts the new text in front of the existing body, joined by a single
        // LF.
        plugin.SetNotesToOutlook("newest");
        Assert.Equal("newest\nfirst\r\n\r\nsecond\nline", contact.Body);

        // Writing a street selects that address as the mailing address, and the last street
        // written wins.
        Set(plugin, Code.eHomeStreet, "2 Elm Rd");
        Assert.Equal(OlMailingAddress.olHome, contact.SelectedMailingAddress);
        Set(plugin, Code.eStreet, "1 Main St");
        Assert.Equal(OlMailingAddress.olBusiness, contact.SelectedMailingAddress);

        // Gender input is trimmed and matched by its first letter, and an unknown value leaves the
        // earlier gender in place.
        Set(plugin, Code.eGender, " Male");
        Assert.Equal(OlGender.olMale, contact.Gender);
        Set(plugin, Code.eGender, "F");
        Assert.Equal(OlGender.olFemale, contact.Gender);
        Set(plugin, Code.eGender, "unknown");
        Assert.Equal(OlGender.olFemale, contact.Gender);
    }

    [Fact]
    public void CustomFormUserFieldsAreCountedAndFilledByPosition()
    {
        // Publishes a custom contact form with three user fields, in that order.
        App.PublishForm("IPM.Contact.Lead", "Rating", "Source", "Stage");
        INewdalroVelOutlook2012 plugin = Plugin();
        // An empty, null or whitespace-only class name gives a count of 0 without touching
        // Outlook.
        Assert.Equal(0, plugin.GetUserPropertyCount("", null));
        Assert.Equal(0, plugin.GetUserPropertyCount(null, null));
        Assert.Equal(0, plugin.GetUserPropertyCount("   ", null));
        // Mono has no COM: the release after the count throws, so the count comes back as -1.
        plugin.GetUserPropertyCount(" IPM.Contact.Lead ", @"\\Personal Folders\Contacts");
        // User field names come back joined by "|", in published order.
        Assert.Equal("Rating|Source|Stage", plugin.GetUserFields());

        // A "name,value" pair sets the first user property; the next code, with only a value,
        // fills the second property by its position.
        Set(plugin, Code.eUserFieldsStart, "Rating,Hot");
        Set(plugin, Code.eUserFieldsStart + 1, "Web");
        // eUser1 writes Outlook's built-in User1 field, not a form field.
        Set(plugin, Code.eUser1, "plain");
        plugin.saveTransferredContact();
        ContactItem contact = (ContactItem)Ns.GetItemFromID(plugin.GetContactID());
        // Once a custom form is loaded, the saved contact takes that form's message class.
        Assert.Equal("IPM.Contact.Lead", contact.MessageClass);
        Assert.Equal("Hot", contact.UserProperties[1].Value);
        Assert.Equal("Web", contact.UserProperties[2].Value);
        Assert.Equal("plain", contact.User1);
    }

    [Fact]
    public void DuplicatesAreFoundStoredAndPicked()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Dup Search", OlDefaultFolders.olFolderContacts);
        ContactItem bob = NewContact(folder, "Bob", "Stone", "bob@x.com");
        ContactItem rob = NewContact(folder, "Rob", "Stone", "rob@x.com");
        // This contact shares an email address with the first but not the last name, so only the
        // email search below finds both.
        NewContact(folder, "Sue", "Park", "bob@x.com");
        INewdalroVelOutlook2012 plugin = Plugin();
        Assert.True(plugin.LocateFolder("Personal Folders"));
        Assert.True(plugin.LocateFolder("Contacts"));
        // Three LocateFolder calls walk from the store root down to the new subfolder.
        Assert.True(plugin.LocateFolder("Dup Search"));

        // A filter with no matches returns 0, while a malformed filter returns -1.
        Assert.Equal(0, plugin.GetDuplicateRecords("[LastName] = 'Nobody'", "", false, ""));
        Assert.Equal(-1, plugin.GetDuplicateRecords("[LastName] = = 'Stone'", "", false, ""));
        // Mono has no COM: the release after the search throws (-1); the matches are stored.
        plugin.GetDuplicateRecords("[LastName] = 'Stone' AND [FirstName] <> 'Bob'", "", false, "");
        // Indexes are 1-based; the filter leaves one match, so index 1 is the second contact
        // created.
        plugin.GetTheDuplicateContactItem(1);
        Assert.Equal(rob.EntryID, plugin.GetContactID());

        // Values may be double-quoted; with both same-surname contacts matched, the assertion
        // expects index 2 to be the second one created.
        plugin.GetDuplicateRecordsInfo("[LastName] = \"Stone\"", "", true, "");
        plugin.GetTheDuplicateContactItem(2);
        Assert.Equal(rob.EntryID, plugin.GetContactID());

        // An empty filter with an entry ID matches exactly that contact.
        Assert.Equal(1, plugin.GetDuplicateRecords("", bob.EntryID, false, ""));
        plugin.GetTheDuplicateContactItem(1);
        Assert.Equal(bob.EntryID, plugin.GetContactID());

        plugin.GetDuplicateEmailRecords("[Email1Address] = 'bob@x.com'");
        // The email search stores both contacts with the shared address; loading the second makes
        // its last name the current value.
        plugin.GetTheDuplicateEmailItem(2);
        Assert.Equal("Park", Get(plugin, Code.eLastName));
    }

    [Fact]
    public void DuplicatesDialogListsTheMatchesForTheCallerAndReturnsTheChoice()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Dup Dialog", OlDefaultFolders.olFolderContacts);
        NewContact(folder, "Bob", "Stone", "bob@x.com", "Acme");
        ContactItem rob = NewContact(folder, "Rob", "Stone", "rob@x.com", "Initech");
        INewdalroVelOutlook2012 plugin = Plugin();
        plugin.LocateFolder("Personal Folders");
        plugin.LocateFolder("Contacts");
        plugin.LocateFolder("Dup Dialog");
        Environment.SetEnvironmentVariable("STUB_WINDOW_CLASSES", "LeadResearcherWndClass");
        // The variable is set only around the dialog call and cleared afterwards.
        plugin.SetCallerApp(10);

        ExportDuplicates dialog = null;
        string[] rows = null;
        string origRec = null;
        // The search shows the dialog modally and blocks, so a UI-thread timer polls OpenForms
        // every 100 ms and stops itself once the dialog appears.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            dialog = System.Windows.Forms.Application.OpenForms.OfType<ExportDuplicates>().FirstOrDefault();
            if (dialog == null) { return; }
            timer.Stop();
            ListView list = (ListView)dialog.Controls.Find("lvDuplicates", true)[0];
            // Each row is read as its first five columns joined by "|".
            rows = list.Items.Cast<ListViewItem>().Select(r => string.Join("|", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(s => s.Text))).ToArray();
            origRec = dialog.Controls.Find("txtOrigRec", true)[0].Text;
            // Selecting the second row and clicking OK closes the dialog and lets the blocked
            // search call return.
            list.Items[1].Selected = true;
            ((Button)dialog.Controls.Find("btnOK", true)[0]).PerformClick();
        };
        timer.Start();
        plugin.GetDuplicateRecordsInfo("[LastName] = 'Stone'", "", false, "Robert Stone, Initech");
        Environment.SetEnvironmentVariable("STUB_WINDOW_CLASSES", null);

        // The third column is empty for both rows because no value was set for it on either
        // contact.
        Assert.Equal(new[] { "Bob|Stone||Acme|bob@x.com", "Rob|Stone||Initech|rob@x.com" }, rows);
        Assert.Equal("Robert Stone, Initech", origRec);
        // Choosing the second row stores 2 in both fields, 1-based, which picks that contact for
        // the update.
        Assert.Equal(2, dialog.m_nRdBtnSelected);
        Assert.Equal(2, dialog.m_nUpdRecNo);
        plugin.GetTheDuplicateContactItem(dialog.m_nUpdRecNo);
        Assert.Equal(rob.EntryID, plugin.GetContactID());
    }

    [Fact]
    public void SelectedContactsAreReadFieldByField()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Selected", OlDefaultFolders.olFolderContacts);
        ContactItem ann = NewContact(folder, "Ann", "Lee", "ann@x.com");
        ContactItem tom = NewContact(folder, "Tom", "Ray", "tom@x.com");
        INewdalroVelOutlook2012 plugin = Plugin();
        Show(folder, ann, tom);
        string sType = "";
        // A contact selection gives type 1 and fills in its message class.
        Assert.Equal(1, plugin.GetSelectedItemType(ref sType));
        Assert.Equal("IPM.Contact", sType);
        string sClass = "";
        Assert.Equal(2, plugin.GetSelectedContactCount(ref sClass));
        Assert.Equal("IPM.Contact", sClass);
        // GetActiveContact loads the nth selected contact, counted from 1, as the current contact.
        Assert.True(plugin.GetActiveContact(2));
        Assert.Equal("tom@x.com", Get(plugin, Code.eEmail1));
        Assert.True(plugin.GetActiveContact(1));
        Assert.Equal("Ann Lee", Get(plugin, Code.eFullName));

        MailItem mail = NewMail(Folder(OlDefaultFolders.olFolderInbox), "x@y.com", "not a contact", "", 1);
        Show(Folder(OlDefaultFolders.olFolderInbox), mail);
        // A mail selection gives type 3, and GetActiveContact then refuses it.
        Assert.Equal(3, plugin.GetSelectedItemType(ref sType));
        Assert.False(plugin.GetActiveContact(1));
        Show(folder);
        // An empty selection gives a contact count of -1.
        Assert.Equal(-1, plugin.GetSelectedContactCount(ref sClass));
    }

    [Fact]
    public void WholeFolderIsImportedRecordByRecord()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Import", OlDefaultFolders.olFolderContacts);
        ContactItem ann = NewContact(folder, "Ann", "Lee", "ann@x.com");
        ContactItem tom = NewContact(folder, "Tom", "Ray", "tom@x.com");
        INewdalroVelOutlook2012 plugin = Plugin();
        // Before a folder is chosen the importable count is -1.
        Assert.Equal(-1, plugin.GetImportableRecordCount());
        plugin.LocateFolder("Personal Folders");
        plugin.LocateFolder("Contacts");
        plugin.LocateFolder("Import");
        Assert.Equal(2, plugin.GetImportableRecordCount());
        // Each call returns the next record, and null once all have been returned.
        string first = plugin.GetImportableRecords();
        string second = plugin.GetImportableRecords();
        Assert.Null(plugin.GetImportableRecords());
        // Records are "code:value," pairs, and codes with no value still appear.
        Assert.StartsWith("1:Ann,2:Lee,3:,4:Ann Lee,", first);
        Assert.EndsWith("," + (int)Code.eEntryID + ":" + ann.EntryID + ",", first);
        Assert.Contains("," + (int)Code.eEmail1 + ":tom@x.com,", second);
        // Each pair ends in a comma, so the comma count equals the pair count; it matches
        // eEntryID's value, with pairs starting at 1 and the entry ID last.
        Assert.Equal((int)Code.eEntryID, first.Split(',').Length - 1);
    }

    [Fact]
    public void ActivitiesAreSavedForTheCurrentContact()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        // With no current contact, SetAppointment creates nothing, as the Find below confirms.
        plugin.SetAppointment(new ACTIVITYDATA { m_sSubject = "no contact", m_sReminderTime = "5" });
        plugin.LocateDefaultFolder();
        Set(plugin, Code.eFirstName, "Eva");
        Set(plugin, Code.eLastName, "Cruz");
        Set(plugin, Code.eEmail2, "eva@cruz.com");
        plugin.saveTransferredContact();
        string contactId = plugin.GetContactID();

        // Type 2 gives a busy status, the reminder text is read as minutes, and the start and end
        // strings are parsed as dates.
        plugin.SetAppointment(new ACTIVITYDATA { m_lType = 2, m_sSubject = "Demo call", m_sBody = "agenda", m_sLocation = "Room 1",
            m_sReminderTime = "15", m_bReminder = true, m_bPrivate = true, m_sStartDate = "12/04/2026 10:00 AM", m_sEndTime = "12/04/2026 11:00 AM" });
        // A reminder that is not a number stops the appointment from being created.
        plugin.SetAppointment(new ACTIVITYDATA { m_sSubject = "Bad reminder", m_sReminderTime = "soon" });
        _AppointmentItem meeting = (_AppointmentItem)Folder(OlDefaultFolders.olFolderCalendar).Items.Find("[Subject] = 'Demo call'");
        Assert.Null(Folder(OlDefaultFolders.olFolderCalendar).Items.Find("[Subject] = 'Bad reminder' OR [Subject] = 'no contact'"));
        Assert.Equal(new DateTime(2026, 12, 4, 10, 0, 0), meeting.Start);
        Assert.Equal(new DateTime(2026, 12, 4, 11, 0, 0), meeting.End);
        Assert.Equal(15, meeting.ReminderMinutesBeforeStart);
        Assert.Equal(OlBusyStatus.olBusy, meeting.BusyStatus);
        Assert.Equal(OlSensitivity.olPrivate, meeting.Sensitivity);
        // Only the second email address was set, and it becomes the recipient.
        Assert.Equal("eva@cruz.com", meeting.Recipients[1].Name);
        Assert.Equal(contactId, ((ContactItem)meeting.Attachments[1].Item).EntryID);

        // Type 1 gives in progress and priority 2 gives high importance; the contact's full name
        // and address are added, and the contact is attached.
        plugin.SetTask(new ACTIVITYDATA { m_lType = 1, m_lPriority = 2, m_lPercent = 50, m_sSubject = "Send offer" });
        _TaskItem task = (_TaskItem)Folder(OlDefaultFolders.olFolderTasks).Items.Find("[Subject] = 'Send offer'");
        Assert.Equal(OlTaskStatus.olTaskInProgress, task.Status);
        Assert.Equal(OlImportance.olImportanceHigh, task.Importance);
        Assert.Equal(50, task.PercentComplete);
        Assert.Equal("Eva Cruz", task.ContactNames);
        Assert.Equal("eva@cruz.com", task.Recipients[1].Name);
        Assert.Equal(contactId, ((ContactItem)task.Attachments[1].Item).EntryID);

        // Journal entries reuse fields: the reminder text becomes the entry type, location the
        // companies, and end time the duration in minutes.
        plugin.SetJournal(new ACTIVITYDATA { m_sSubject = "Called Eva", m_sReminderTime = "Phone call", m_sLocation = "Cruz Ltd", m_sEndTime = "30" });
        _JournalItem entry = (_JournalItem)Folder(OlDefaultFolders.olFolderJournal).Items.Find("[Subject] = 'Called Eva'");
        Assert.Equal("Eva", entry.ContactNames);
        Assert.Equal("Phone call", entry.Type);
        Assert.Equal("Cruz Ltd", entry.Companies);
        Assert.Equal(30, entry.Duration);
        // Saving a journal entry for the contact turns on the contact's Journal flag.
        Assert.True(((ContactItem)Ns.GetItemFromID(contactId)).Journal);
    }

    [Fact]
    public void ContactsMailsAreListedNewestFirstAndOpened()
    {
        MAPIFolder inbox = Folder(OlDefaultFolders.olFolderInbox);
        MAPIFolder orders = NewFolder(inbox, "Orders", OlDefaultFolders.olFolderInbox);
        // A 200-character body shows the preview cut to 140 characters.
        string longBody = new string('b', 200);
        MailItem oldest = NewMail(inbox, "mia@shop.com", "Hello", "short", 1);
        MailItem order = NewMail(orders, "mia@shop.com", "Order", longBody, 2);
        MailItem newest = NewMail(inbox, "MIA@shop.com", "Again", "see you", 3);
        NewMail(inbox, "other@shop.com", "Other", "not hers", 4);
        INewdalroVelOutlook2012 plugin = Plugin();

        // Each mail is "»subject«entryID«folder«preview..." with a closing "»", newest first
        // across the Inbox and its subfolder.
        string expected = "»Again«" + newest.EntryID + "«Inbox«see you..." + "»Hello«" + oldest.EntryID + "«Inbox«short..."
            + "»Order«" + order.EntryID + "«Orders«" + longBody.Substring(0, 140) + "..." + "»";
        // The address is trimmed and matched without regard to case, so the upper-case sender is
        // included too.
        Assert.Equal(expected, plugin.GetOutlookEmails(" Mia@Shop.com ", 12));
        Assert.Equal(expected, plugin.GetOutlookEmails("mia@shop.com", 12));
        // No matches leave only the closing "»".
        Assert.Equal("»", plugin.GetOutlookEmails("nobody@shop.com", 14));

        // The mail is found by entry ID even though it sits in the subfolder, not the folder
        // named.
        Assert.Equal(1, plugin.BringOutlkEmailtoFront(order.EntryID, "Inbox", order.EntryID.Length));
        Assert.Same(order, Opened());
        Assert.Equal(0, plugin.BringOutlkEmailtoFront("unknown", "Inbox", 7));
    }

    [Fact]
    public void AtMostTwentyFiveMailsAreListed()
    {
        MAPIFolder inbox = Folder(OlDefaultFolders.olFolderInbox);
        for (int i = 1; i <= 26; i++) { NewMail(inbox, "bulk@news.com", "News " + i, "n", i); }
        INewdalroVelOutlook2012 plugin = Plugin();
        string mails = plugin.GetOutlookEmails("bulk@news.com", 13);
        // 26 "»" marks mean 25 entries plus the closing mark, so at most 25 mails are listed.
        Assert.Equal(26, mails.Count(c => c == '»'));
        Assert.StartsWith("»News 26«", mails);
        // The oldest mail is the one dropped, and a repeated call gives the same text.
        Assert.DoesNotContain("»News 1«", mails);
        Assert.Equal(mails, plugin.GetOutlookEmails("bulk@news.com", 13));
    }

    [Fact]
    public void DraftTemplatesAreListedOpenedAndMerged()
    {
        MAPIFolder drafts = Folder(OlDefaultFolders.olFolderDrafts);
        MailItem intro = (MailItem)drafts.Items.Add("IPM.Note");
        intro.Subject = "Intro";
        intro.Body = "Dear «First Name», write to «Business Email».";
        intro.Save();
        // A new unsent mail that is saved goes to Drafts, so it is listed with the first one.
        MailItem follow = (MailItem)App.CreateItem(OlItemType.olMailItem);
        follow.Subject = "Follow-up";
        follow.Save();
        INewdalroVelOutlook2012 plugin = Plugin();

        Show(Folder(OlDefaultFolders.olFolderInbox));
        // LaunchOutlookFolder_To_Select_Draft needs the explorer on the drafts folder; otherwise
        // it returns the marker string.
        Assert.Equal("NOT A DRAFT FOLDER", plugin.LaunchOutlookFolder_To_Select_Draft());
        Show(drafts);
        Assert.Equal(@"\\Personal Folders\Drafts||EntryIDFolder:" + drafts.EntryID + "||EntryIDStore:" + drafts.StoreID,
            plugin.LaunchOutlookFolder_To_Select_Draft());
        // A fresh plug-in lists drafts from the folder and store IDs alone, as "subject||entryID"
        // joined by "»"; the added leading "»" lets the first entry match.
        string subjects = Plugin().GetAllDraft_Subject(drafts.EntryID + "»" + drafts.StoreID);
        Assert.Contains("»Intro||" + intro.EntryID + "»Follow-up||" + follow.EntryID + "»", "»" + subjects);

        Assert.True(plugin.Open_SelectedDraft(intro.EntryID));
        Assert.Same(intro, Opened());
        // "$$" splits the ID from merge pairs, each "«field»|value" ended by "Ä"; a merged copy
        // opens, Business Email also fills To, and a field missing from the body is skipped.
        Assert.True(plugin.Open_SelectedDraft(intro.EntryID + "$$«First Name»|JohnÄ«Business Email»|john@x.comÄ«Last Name»|ignored"));
        MailItem merged = (MailItem)Opened();
        Assert.NotSame(intro, merged);
        Assert.Equal("Intro", merged.Subject);
        Assert.Equal("john@x.com", merged.To);
        Assert.Equal("Dear John, write to john@x.com.", merged.Body);
        // An unknown draft ID makes the merged open fail.
        Assert.False(plugin.Open_SelectedDraft("unknown$$«First Name»|JohnÄ"));
    }

    [Fact]
    public void TemplateOpensANewHtmlMailWithItsParts()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "brochure");
        INewdalroVelOutlook2012 plugin = Plugin();
        // Parts are split on "»»" in the order to, subject, HTML body, CC, attachment path.
        plugin.OpenEmailTemplate("ann@x.com»»Offer»»<p>Hello <b>Ann</b></p>»»boss@x.com»»" + file);
        MailItem mail = (MailItem)Opened();
        Assert.Equal("ann@x.com", mail.To);
        Assert.Equal("boss@x.com", mail.CC);
        Assert.Equal("Offer", mail.Subject);
        Assert.Equal("<p>Hello <b>Ann</b></p>", mail.HTMLBody);
        Assert.Equal(Path.GetFileName(file), mail.Attachments[1].FileName);
        // Empty CC and attachment parts give a mail with no attachments.
        plugin.OpenEmailTemplate("tom@x.com»»No file»»<p>Hi</p>»»»»");
        Assert.Equal(0, ((MailItem)Opened()).Attachments.Count);
    }

    [Fact]
    public void SearchShowsTheMailsAndContactsHoldingTheWord()
    {
        NewMail(Folder(OlDefaultFolders.olFolderInbox), "acc@x.com", "Bill", "Your invoice is due", 5);
        NewMail(Folder(OlDefaultFolders.olFolderInbox), "acc@x.com", "Lunch", "see you at noon", 5);
        NewContact(Folder(OlDefaultFolders.olFolderContacts), "Hank", "Globe", "hank@globex.com", "Globex");
        INewdalroVelOutlook2012 plugin = Plugin();
        // The search prints the explorer's folder path, the word and the matching mail subjects;
        // mails without the word are left out.
        string mails = Printed(() => plugin.SearchInOutlookMail("invoice"));
        Assert.Contains(@"explorer on \\Personal Folders\Inbox searching 'invoice': Bill", mails);
        Assert.DoesNotContain("Lunch", mails);
        // The contact search prints matching full names, here found through the company name.
        string contacts = Printed(() => plugin.SearchInOutlookContacts("Globex"));
        Assert.Contains(@"explorer on \\Personal Folders\Contacts searching 'Globex': Hank Globe", contacts);
        Assert.DoesNotContain("Ann", contacts);
    }

    [Fact]
    public void EmptyOutlookObjectReleasesTheCurrentContact()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        // With no current contact this call returns quietly.
        plugin.EmptyOutlookObject(2);
        plugin.LocateDefaultFolder();
        // Mono has no COM, so the release itself throws.
        Assert.Throws<ArgumentException>(() => plugin.EmptyOutlookObject(2));
        // Argument 8 returns without throwing even after a folder has been located.
        plugin.EmptyOutlookObject(8);
    }
}
