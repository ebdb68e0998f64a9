using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using PxOutlookAddin;
using Xunit;
using static TorteRaTests;

/// <summary>The add-in, loaded as Outlook loads it, its buttons clicked in the Outlook stand-in's explorer window.</summary>
public class AddinTests : IDisposable
{
    /// <summary>
    /// The add-in reads WorkDir and InstallPath under this key, and the constructor and the launch
    /// test write them.
    /// </summary>
    const string REGKEY = @"SOFTWARE\dalroVel\dalroVel Plugin";
    /// <summary>
    /// These are static, so every test of the class in one process shares Root, Work, Install and
    /// OutFile.
    /// </summary>
    static readonly string Root = Path.Combine(Path.GetTempPath(), "AddinTests" + Guid.NewGuid().ToString("N"));
    static readonly string Work = Path.Combine(Root, "work");
    static readonly string Install = Path.Combine(Root, "install");
    // GetLRRegistryPath closes the WorkDir with a backslash.
    static readonly string OutFile = Work + "\\LR_OutlookAddin.txt";

    /// <summary>
    /// Texts of the message boxes in the order they were answered; tests check the count or the
    /// Last one.
    /// </summary>
    readonly List<string> m_boxes = new List<string>();
    /// <summary>
    /// This is a Windows Forms timer, so it ticks only while a message loop runs, such as the modal
    /// loop of an open message box, which is exactly when it is needed.
    /// </summary>
    readonly Timer m_timer = new Timer { Interval = 100 };
    Explorer m_explorer;
    Connect m_addin;

    /// <summary>
    /// Click uses these to point descriptor 1, standard output, at a file and to restore it
    /// afterwards.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);

    public AddinTests()
    {
        Directory.CreateDirectory(Work);
        Directory.CreateDirectory(Install);
        // The contact test expects «SourceInfo»Outlook Profile from this ini, not Other.
        File.WriteAllText(Path.Combine(Install, "OutlookPRD2010.ini"), "[Outlook Profile]\r\nA=1\r\n[Other]\r\n");
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(REGKEY))
        {
            key.SetValue("WorkDir", Work);
            key.SetValue("InstallPath", Install);
        }
        // The launch test clears this variable to make the research tool count as not running.
        Environment.SetEnvironmentVariable("STUB_WINDOW_CLASSES", "AccountResearcherWndClass");
        // A user reads each message box and presses its button.
        m_timer.Tick += (sender, e) =>
        {
            // MessageBoxForm and msgbox_text are Mono's message box internals, reached by
            // reflection. ToList copies the forms first, since clicking closes a box and changes
            // OpenForms.
            foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                m_boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                // The first button is pressed, whichever it is.
                box.Controls.OfType<Button>().First().PerformClick();
            }
        };
        m_timer.Start();
    }

    public void Dispose()
    {
        m_timer.Dispose();
    }

    /// <summary>
    /// Selection and Activate come before OnConnection, so the add-in finds this explorer active
    /// with these items selected. Each call replaces m_explorer and m_addin.
    /// </summary>
    void Load(MAPIFolder folder, params object[] selected)
    {
        m_explorer = folder.GetExplorer();
        foreach (object item in selected) { m_explorer.AddToSelection(item); }
        m_explorer.Activate();
        m_addin = new Connect();
        Array custom = new object[0];
        m_addin.OnConnection(App, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
    }

    /// <summary>Clicks the toolbar button in the active explorer window; gives what was posted to the research tool.</summary>
    string Click(string caption)
    {
        // First throws when no button has the caption.
        CommandBarButton button = m_explorer.CommandBars["dalroVel"].Controls.Cast<CommandBarButton>().First(b => b.Caption == caption);
        // Deleting the file leaves only this click's output to read.
        File.Delete(OutFile);
        // Another explorer may have been activated since Load.
        m_explorer.Activate();
        string receipt = Path.GetTempFileName();
        // The finally block restores standard output and closes the saved copy even when Execute
        // throws. The launch test relies on this for its Win32Exception.
        int stdout = dup(1);
        using (FileStream stream = new FileStream(receipt, FileMode.Create))
        {
            dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 1);
            try { button.Execute(); }
            finally { dup2(stdout, 1); close(stdout); }
        }
        // Trim drops the trailing newline; nothing printed gives "".
        return File.ReadAllText(receipt).Trim();
    }

    static string[] Records(string text)
    {
        // Empty pieces around separators are dropped, so two records give two entries.
        return text.Split(new[] { "[||||||||||||||||||||||||||||||||||||||||||||||||||||||||||]\r\n" }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void LoadingBuildsTheToolbarAndMenu()
    {
        Load(Folder(OlDefaultFolders.olFolderContacts));
        CommandBar toolbar = m_explorer.CommandBars["dalroVel"];
        Assert.Equal(new[] { "Copy Contact", "Copy Email Id's" }, toolbar.Controls.Cast<CommandBarControl>().Select(c => c.Caption));
        CommandBarPopup menu = m_explorer.CommandBars.ActiveMenuBar.Controls.OfType<CommandBarPopup>().Single(p => p.Caption == "dalroVel");
        Assert.Equal(new[] { "Copy Contact", "Copy Email Id's" }, menu.Controls.Cast<CommandBarControl>().Select(c => c.Caption));
        // Mono can't make a COM picture: the add-in shows its own error box.
        Assert.Single(m_boxes);
        Array custom = new object[0];
        // Reconnected with ext_cm_Startup instead, the add-in gives the active explorer no
        // toolbar.
        m_addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);

        Explorer startup = Folder(OlDefaultFolders.olFolderInbox).GetExplorer();
        startup.Activate();
        new Connect().OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
        Assert.Null(startup.CommandBars["dalroVel"]);
    }

    [Fact]
    public void CopyContactWritesOneRecordPerSelectedContact()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Copy", OlDefaultFolders.olFolderContacts);
        ContactItem ann = NewContact(folder, "Ann", "Lee", "ann@initrode.com", "Initrode");
        ContactItem tom = NewContact(folder, "Tom", "Ray", "tom@globex.com", "Globex");
        Load(folder, ann, tom);
        Assert.Equal("PostMessage 0x1001 0x803 3 0", Click("Copy Contact"));
        string[] records = Records(File.ReadAllText(OutFile));
        Assert.Equal(2, records.Length);
        Assert.StartsWith("«Full Name»Ann Lee«Full Name»\r\n«Company»Initrode«Company»\r\n", records[0]);
        Assert.Contains("«RecordID»" + ann.EntryID + "«RecordID»\r\n«SourceInfo»Outlook Profile«SourceInfo»\r\n", records[0]);
        Assert.Contains("«Business email»tom@globex.com«Business email»", records[1]);

        Load(folder, tom);
        Assert.Equal("PostMessage 0x1001 0x803 2 0", Click("Copy Contact"));
        // The copy puts no text on the clipboard: the selected contact is still copied.
        m_explorer.ReadingPaneSelection = "";
        Assert.Equal("PostMessage 0x1001 0x803 2 0", Click("Copy Contact"));
        Assert.StartsWith("«Full Name»Tom Ray«Full Name»", File.ReadAllText(OutFile));
    }

    [Fact]
    public void CopyContactReadsCopiedAddressesOncePerAddress()
    {
        ContactItem jane = NewContact(Folder(OlDefaultFolders.olFolderContacts), "Jane", "Roe", null, "Acme Corp");
        jane.Email2Address = "jane@acme.com";
        MailItem mail = NewMail(Folder(OlDefaultFolders.olFolderInbox), "jane@acme.com", "Meeting", "", 7);
        Load(Folder(OlDefaultFolders.olFolderInbox), mail);
        // Jane's address matches her saved contact's Email2Address, so her record takes Acme Corp
        // and her EntryID. Bob has no contact: his record keeps the line's Initech, an empty
        // RecordID and a trailing space in the name. The duplicate Bob adds no third record.
        m_explorer.AddressLineSelection = "Jane Roe (Acme) <jane@acme.com>; Bob Stone (Initech) <bob@x.com>; Bob Stone (Initech) <bob@x.com>";
        Assert.Equal("PostMessage 0x1001 0x803 3 0", Click("Copy Contact"));
        string[] records = Records(File.ReadAllText(OutFile));
        Assert.Equal(2, records.Length);
        Assert.StartsWith("«Full Name»Jane Roe«Full Name»\r\n«Company»Acme Corp«Company»", records[0]);
        Assert.Contains("«RecordID»" + jane.EntryID + "«RecordID»", records[0]);
        Assert.StartsWith("«Full Name»Bob Stone «Full Name»\r\n«Company»Initech«Company»", records[1]);
        Assert.Contains("«Business email»bob@x.com«Business email»", records[1]);
        Assert.Contains("«RecordID»«RecordID»", records[1]);

        m_explorer.AddressLineSelection = "bob@x.com";
        Assert.Equal("PostMessage 0x1001 0x803 2 0", Click("Copy Contact"));
    }

    [Fact]
    public void CopyContactTakesSelectedTextWithTheSenderOrAsksForAContact()
    {
        MailItem mail = NewMail(Folder(OlDefaultFolders.olFolderInbox), "lena@shop.com", "Order", "Lena Berg, CEO, Shop Ltd", 8);
        Load(Folder(OlDefaultFolders.olFolderInbox), mail);
        // The selected text is written with the sender's address on the next line.
        m_explorer.ReadingPaneSelection = "Lena Berg, CEO";
        Assert.Equal("PostMessage 0x1001 0x803 1 0", Click("Copy Contact"));
        Assert.Equal("Lena Berg, CEO\r\nlena@shop.com", File.ReadAllText(OutFile));

        // With no selection and no contact selected, the file is empty and a box asks for a
        // contact.
        m_explorer.ReadingPaneSelection = null;
        Assert.Equal("PostMessage 0x1001 0x803 0 0", Click("Copy Contact"));
        Assert.Equal("", File.ReadAllText(OutFile));
        Assert.Equal("Select any contact to process", m_boxes.Last());
    }

    [Fact]
    public void CopyEmailIdsWritesEveryAddressFound()
    {
        MailItem mail = NewMail(Folder(OlDefaultFolders.olFolderInbox), "news@shop.com", "Team",
            "Write to sales@shop.com or to j.doe+it@mail.shop.co.uk, not to @nobody.", 9);
        Load(Folder(OlDefaultFolders.olFolderInbox), mail);
        Assert.Equal("PostMessage 0x1001 0x803 4 0", Click("Copy Email Id's"));
        // The add-in ends each line with Environment.NewLine, so it is normalised. "@nobody." has
        // no name part and is skipped, while the plus sign and the extra dots are kept.
        Assert.Equal("sales@shop.com\r\nj.doe+it@mail.shop.co.uk\r\n", File.ReadAllText(OutFile).Replace(Environment.NewLine, "\r\n"));

        // Selected text limits the search to itself. An empty selection gives an empty file rather
        // than the whole mail, unlike Copy Contact.
        m_explorer.ReadingPaneSelection = "ask ann@x.com today";
        Click("Copy Email Id's");
        Assert.Equal("ann@x.com", File.ReadAllText(OutFile).Trim());
        m_explorer.ReadingPaneSelection = "";
        Assert.Equal("PostMessage 0x1001 0x803 4 0", Click("Copy Email Id's"));
        Assert.Equal("", File.ReadAllText(OutFile));

        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Emails", OlDefaultFolders.olFolderContacts);
        // Tom has no address. The selected mail adds none of its addresses here.
        Load(folder, NewContact(folder, "Ann", "Lee", "ann@x.com"), NewContact(folder, "Tom", "Ray", null), NewContact(folder, "Eve", "Ng", "eve@y.org"), mail);
        Assert.Equal("PostMessage 0x1001 0x803 4 0", Click("Copy Email Id's"));
        Assert.Equal(new[] { "ann@x.com", "eve@y.org" }, File.ReadAllLines(OutFile));
    }

    [Fact]
    public void WithoutTheResearchToolRunningTheAddinStartsItOrAsksForItsInstallation()
    {
        MAPIFolder folder = NewFolder(Folder(OlDefaultFolders.olFolderContacts), "Launch", OlDefaultFolders.olFolderContacts);
        Load(folder, NewContact(folder, "Ann", "Lee", "ann@x.com"));
        Environment.SetEnvironmentVariable("STUB_WINDOW_CLASSES", null);
        // The add-in starts the tool with ShellExecute from its install folder, where Mono can't find it.
        Assert.Throws<System.ComponentModel.Win32Exception>(() => Click("Copy Email Id's"));
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(REGKEY))
        {
            key.SetValue("InstallPath", "");
            key.SetValue("WorkDir", Work + "\\");
        }
        // The tool is not started, so nothing is posted.
        Assert.Equal("", Click("Copy Email Id's"));
        // The address is still found at OutFile, so a WorkDir already ending in a backslash gets
        // no second one.
        Assert.Equal("Install dalroVel and try again.", m_boxes.Last());
        Assert.Equal("ann@x.com", File.ReadAllText(OutFile).Trim());
    }

    [Fact]
    public void ExtractEmailsAndSectionNamesReadTheirFiles()
    {
        string file = Path.Combine(Root, "mails.txt");
        File.WriteAllText(file, "a@b.com; x y@z.org\r\nnone here");
        Connect.ExtractEmails(file, file);
        Assert.Equal(new[] { "a@b.com", "y@z.org" }, File.ReadAllLines(file));

        string ini = Path.Combine(Root, "sections.ini");
        // The comment line and "key=[not a section" are not sections, and spaces around a section
        // name are trimmed.
        File.WriteAllText(ini, "; note\r\n [Outlook One] \r\nkey=[not a section\r\n[Two]\r\n");
        Assert.Equal(new[] { "Outlook One", "Two" }, new INI.IniFileName(ini).GetSectionNames());
        // A missing file gives no names instead of throwing.
        Assert.Empty(new INI.IniFileName(ini + ".missing").GetSectionNames());
    }
}
