// Does the research tool's part: loads the TorteRa plug-in, transfers one contact into the
// Outlook stand-in and looks for its duplicates, printing each result.
using System;
using System.IO;
using TorteRa;

class Program
{
    static void Field(INewdalroVelOutlook2012 plugin, COutlookDictionary.eContactItems code, string data)
    {
        plugin.SetDataToOutlook(new PLUGINLPDATA { m_flType = (int)code, m_flddata = data, m_fldlen = data.Length });
    }

    static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "TorteRaHost");
        Directory.CreateDirectory(folder);
        INewdalroVelOutlook2012 plugin = new NewdalroVelOutlook();
        Console.WriteLine("LoadPlugin: " + plugin.LoadPlugin(folder));
        Console.WriteLine("Initialize: " + plugin.Initialize(0));
        Console.WriteLine("LocateDefaultFolder: " + plugin.LocateDefaultFolder());
        Field(plugin, COutlookDictionary.eContactItems.eFirstName, "John");
        Field(plugin, COutlookDictionary.eContactItems.eLastName, "Doe");
        Field(plugin, COutlookDictionary.eContactItems.eCompanyName, "Acme");
        Field(plugin, COutlookDictionary.eContactItems.eEmail1, "john@acme.com");
        Console.WriteLine("saveTransferredContact: " + plugin.saveTransferredContact());
        Console.WriteLine("GetContactID: " + plugin.GetContactID());
        Console.WriteLine("GetContactName: " + plugin.GetContactName());
        // On Mono the COM release after the search throws, so the count comes back as -1;
        // the duplicates it stored can still be picked.
        Console.WriteLine("GetDuplicateRecords: " + plugin.GetDuplicateRecords("[LastName] = 'Doe'", "", false, "John Doe"));
        plugin.GetTheDuplicateContactItem(1);
        Console.WriteLine("first duplicate: " + plugin.GetContactID() + " " + plugin.GetDataFromOutlook((int)COutlookDictionary.eContactItems.eFullName));
        Console.WriteLine("UnInitialize: " + plugin.UnInitialize());
        Console.WriteLine("UnLoadPlugin: " + plugin.UnLoadPlugin());
        Console.WriteLine("log: " + Path.Combine(folder, CPxLog.LOG_FILE_NAME));
        Console.Write(File.ReadAllText(Path.Combine(folder, CPxLog.LOG_FILE_NAME)));
    }
}
