using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using TorteRa;
using Xunit;
using Code = TorteRa.COutlookDictionary.eContactItems;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TorteRaTests
{
    static INewdalroVelOutlook2012 Plugin()
    {
        INewdalroVelOutlook2012 plugin = new NewdalroVelOutlook();
        Assert.Equal(1, plugin.Initialize(0));
        return plugin;
    }

    static void Set(INewdalroVelOutlook2012 plugin, Code code, string data)
    {
        plugin.SetDataToOutlook(new PLUGINLPDATA { m_flType = (int)code, m_flddata = data, m_fldlen = data.Length });
    }

    [Fact]
    public void TransferredContactIsSavedAndReadBack()
    {
        INewdalroVelOutlook2012 plugin = Plugin();
        Assert.Equal("Contacts", plugin.LocateDefaultFolder());
        Set(plugin, Code.eFirstName, "Ann");
        Set(plugin, Code.eLastName, "Lee");
        Set(plugin, Code.eCompanyName, "Initrode");
        Set(plugin, Code.eStreet, "1 Main St");
        Assert.True(plugin.saveTransferredContact());
        string id = plugin.GetContactID();
        ContactItem saved = (ContactItem)new Application().GetNamespace("MAPI").GetItemFromID(id);
        Assert.Equal("Ann Lee", saved.FullName);
        Assert.Equal("Ann Lee", plugin.GetContactName());
        Assert.Equal("Initrode", plugin.GetDataFromOutlook((int)Code.eCompanyName));
        Assert.Equal("1 Main St", plugin.GetAddressStreet());
    }
}
