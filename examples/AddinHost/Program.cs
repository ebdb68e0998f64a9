// Does Outlook's part for the add-in: the research tool's registry values and ini file, two
// contacts selected in the explorer window, the research tool's window open; then it loads
// PxOutlookAddin.Connect, clicks "Copy Contact" and prints the file written.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using OutlookApp = Microsoft.Office.Interop.Outlook.Application;

class Program
{
    static ContactItem Contact(MAPIFolder folder, string first, string last, string company, string email)
    {
        // "IPM.Contact" gives a ContactItem, and Save stores it in the folder so the explorer can
        // select it.
        ContactItem contact = (ContactItem)folder.Items.Add("IPM.Contact");
        contact.FirstName = first;
        contact.LastName = last;
        contact.CompanyName = company;
        contact.Email1Address = email;
        contact.Save();
        return contact;
    }

    // A user reads each message box the add-in shows and presses its button.
    static void AnswerMessageBoxes()
    {
        // A Windows Forms timer ticks on this thread, so it keeps running while a message box the
        // add-in shows pumps messages, and it can press that box's button.
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            // Boxes are found by their runtime class name and their text is read from a private
            // field by reflection, so this works only where a message box is a form of that class
            // with that field.
            foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Console.WriteLine("message box: " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                // Presses the first button, which is OK on a one-button box.
                box.Controls.OfType<Button>().First().PerformClick();
            }
        };
        timer.Start();
    }

    /// <summary>
    /// Windows Forms windows and the clipboard need a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // The first argument, when given, is the folder for the work and install directories;
        // otherwise a folder under the temp path is used.
        string root = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "AddinHost");
        string work = Path.Combine(root, "work");
        string install = Path.Combine(root, "install");
        Directory.CreateDirectory(work);
        Directory.CreateDirectory(install);
        // Writing under HKEY_LOCAL_MACHINE needs administrator rights on Windows.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\dalroVel\dalroVel Plugin"))
        {
            key.SetValue("WorkDir", work);
            key.SetValue("InstallPath", install);
        }
        File.WriteAllText(Path.Combine(install, "OutlookPRD2010.ini"), "[Outlook Contacts]\r\nFolder=Contacts\r\n");

        OutlookApp app = new OutlookApp();
        MAPIFolder contacts = app.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
        Explorer explorer = contacts.GetExplorer();
        explorer.AddToSelection(Contact(contacts, "Ann", "Lee", "Initrode", "ann@initrode.com"));
        explorer.AddToSelection(Contact(contacts, "Tom", "Ray", "Globex", "tom@globex.com"));
        explorer.Activate();
        Environment.SetEnvironmentVariable("STUB_WINDOW_CLASSES", "AccountResearcherWndClass");
        AnswerMessageBoxes();

        PxOutlookAddin.Connect addin = new PxOutlookAddin.Connect();
        Array custom = new object[0];
        // IDTExtensibility2 passes custom as a ref array; an empty one is enough here.
        addin.OnConnection(app, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom);
        foreach (CommandBarControl control in explorer.CommandBars["dalroVel"].Controls)
        {
            Console.WriteLine("toolbar button: " + control.Caption);
        }
        // Office control indexes count from 1, so this is the toolbar's first control.
        CommandBarButton copyContact = (CommandBarButton)explorer.CommandBars["dalroVel"].Controls[1];
        Console.WriteLine("click: " + copyContact.Caption);
        // Activate waits until the explorer window is the active one, so the click runs with the
        // explorer in front.
        explorer.Activate();
        copyContact.Execute();
        Console.WriteLine("LR_OutlookAddin.txt:");
        // Execute raises Click synchronously, so the file is complete once the call returns.
        Console.WriteLine(File.ReadAllText(Path.Combine(work, "LR_OutlookAddin.txt")));
        addin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
        Console.WriteLine("add-in disconnected");
    }
}
