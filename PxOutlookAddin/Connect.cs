/*
 * Outlook add-in that adds a toolbar and a menu popup with two commands, both of which read the
 * current Explorer selection, write the result to LR_OutlookAddin.txt in a working directory read
 * from the registry, and then hand off to an external desktop window. The copy-contact path sends
 * Ctrl+C, reads the clipboard and records which formats it offered in shared flags.
 * FormatSelectedText then turns the selection into tagged field blocks, looking contacts up by
 * email address when a mail item is selected. The email-extraction path writes raw text or contact
 * addresses and then reduces the file to addresses with a regex. CheckLR_or_launch ends both paths
 * by posting a mode number to the running window, or by starting the executable from the
 * registered install folder. OnStartupComplete must run before any click handler, because it sets
 * the version and product fields they read.
 */
using System;
using System.Runtime.InteropServices;
using Extensibility;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace PxOutlookAddin
{
	/// <summary>
	///   The object for implementing an Add-in.
	///</summary>
	[GuidAttribute("C0FD1DB5-760D-4F76-81D3-EFA954766F5B"), ProgId("PxOutlookAddin.Connect")]
	public partial class Connect : Object, Extensibility.IDTExtensibility2
	{
		private const int WM_USER = 0x400;
		/// <summary>
		/// WM_USER is the first message number Windows leaves for private use. This message sits
		/// above it and is posted to the external window with the selection mode in wParam.
		/// </summary>
		private const int WM_LRS_OUTLOOK_PLUGIN = WM_USER + 0x403;

		/// <summary>
		/// Appended to the install folder. FormatSelectedText uses the first name when the Outlook
		/// major version is 14 or lower and the second otherwise, and reads the file's first
		/// section name as source info.
		/// </summary>
		private const string OUTLOOKPRDDOTINI      = "OutlookPRD.ini";
		private const string OUTLOOKPRDDOTINI_2013 = "OutlookPRD2010.ini";

		/// <summary>
		/// FindWindow searches for this class to tell whether the external program is already
		/// running.
		/// </summary>
		private const string LEADRESEARCHER_STD_CLASS = "AccountResearcherWndClass";

		/// <summary>
		/// Looked up under HKEY_LOCAL_MACHINE for the WorkDir and InstallPath values. The
		/// Wow6432Node path is tried only when this key cannot be opened.
		/// </summary>
		private const string LEADRESEARCHER_STD_REGKEY_EX = @"SOFTWARE\dalroVel\dalroVel Plugin";
		private const string LEADRESEARCHER_STD_REGKEY_WOW64_EX = @"SOFTWARE\Wow6432Node\dalroVel\dalroVel Plugin";

		private const string DALROVEL = "dalroVel";
		/// <summary>
		/// Used as both caption and tag for the two commands.
		/// </summary>
		private const string EXTRACTEMAILID = "Copy Email Id's";
		private const string COPYRESEARCH = "Copy Contact";

		/// <summary>
		/// Tokens which are to be replaced in the template file.
		/// </summary>
		private const string FIRSTNAME_ETAG = "«First Name»";
		private const string MIDDLENAME_ETAG = "«Middle Name»";
		private const string LASTNAME_ETAG = "«Last Name»";
		/// <summary>
		/// FormatSelectedText writes each field with the same tag on both sides of its value, one
		/// per line, e.g. «City»Springfield«City».
		/// </summary>
		private const string FULLNAME_ETAG = "«Full Name»";

		private const string TITLE_ETAG = "«Job Title»";
		private const string COMPANY_ETAG = "«Company»";
		private const string WEBSITE = "«Website»";

		private const string EMAILADDR_ETAG = "«Business Email»";
		private const string PERSONALEMAIL_ETAG = "«Personal Email»";
		private const string PHONENUMBER_ETAG = "«Business Phone»";
		private const string DIRECTPHONE_ETAG = "«Direct Phone»";

		private const string BUSINESSADDR_ETAG = "«Business Address»";
		private const string CITY_ETAG = "«City»";
		private const string STATE_ETAG = "«State»";
		private const string ZIP_ETAG = "«Zip»";
		private const string COUNTRY_ETAG = "«Country»";

		private const string LINKEDINID_ETAG = "«LinkedIn ID»";
		private const string TWITTERID_ETAG = "«Twitter ID»";

		// my data

		private const string MYNAME_ETAG = "«My Full Name»";
		private const string MYTITLE_ETAG = "«My Title»";
		private const string MYCOMPANY_ETAG = "«My Company»";
		private const string MYWEBSITE_ETAG = "«My Website»";
		private const string MYBUSINESSPHONE_ETAG = "«My Business Phone»";
		private const string MYDIRECTPHONE_ETAG = "«My Direct Phone»";
		private const string MYLINEDINID_ETAG = "«My LinkedIn ID»";
		private const string MYTWITTERID_ETAG = "«My Twitter ID»";
		private const string NEWLINE = "\r\n";

		/// <summary>
		/// Tokens which are to be replaced in the template file in outlook.
		/// </summary>

		private const string B_FULLNAME_ETAG = "«Full Name»";
		/// <summary>
		/// FormatSelectedText mixes this set with the first one, e.g. B_TITLE_ETAG next to
		/// FULLNAME_ETAG. Several tags have the same text in both sets, so either constant produces
		/// the same marker.
		/// </summary>
		private const string B_TITLE_ETAG = "«Title»";
		private const string B_COMPANY_ETAG = "«Company»";
		private const string B_WEBSITE_ETAG = "«Website»";
		private const string B_WEBSITE_LBL_ETAG = "«Website_lable»";
		private const string B_EMAILADDR_ETAG = "«Business email»";
		private const string B_PERSONALEMAIL_ETAG = "«Personal Email»";
		private const string B_PHONENUMBER_ETAG = "«Business Phone»";
		private const string B_DIRECTPHONE_ETAG = "«Direct Phone»";

		private const string B_BUSINESSADDR_ETAG = "«Business Address»";
		private const string B_CITY_ETAG = "«City»";
		private const string B_STATE_ETAG = "«State»";
		private const string B_ZIP_ETAG = "«Zip»";
		private const string B_COUNTRY_ETAG = "«Country»";


		private const string B_LINKEDINID_ETAG = "«LinkedIn»";
		private const string B_MOBILENUMBER_ETAG = "«Cell Phone»";
		private const string B_ADDRESS_ETAG = "«Address»";

		private const string B_PHDIRTZ_ETAG = "«Tz_Dir»";
		private const string B_PHMINTZ_ETAG = "«Tz_Min»";
		private const string B_FACEBOOK_ETAG = "«Facebook»";
		private const string B_TWITTER_ETAG = "«Twitter»";
		private const string B_FAX_ETAG = "«Fax»";

		/// <summary>
		/// The record id holds the contact's EntryID. Source info holds the first ini section name
		/// when it contains "Outlook"; otherwise it is empty between its tags.
		/// </summary>
		private const string B_RECORDID_ETAG = "«RecordID»";
		private const string B_SOURCEINFO_ETAG = "«SourceInfo»";



		/// <summary>
		/// Set in OnStartupComplete. The exe name is launched from the install folder, and the
		/// product name appears in message boxes.
		/// </summary>
		private String m_strProductName ;

		private String m_strProduct_MenuName;

		private String m_strProduct_ExeName;

		/// <summary>
		/// CheckLR_or_launch uses these Win32 calls to find the external window, post it a message,
		/// and bring a newly launched instance to the front.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern IntPtr FindWindow(String strClassName, String strWindowName);

		[DllImport("User32.DLL", CharSet = CharSet.Unicode)]
		public static extern int PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// Set in OnConnection and released in OnBeginShutdown. The click handlers read the
		/// Explorer selection through it, so they need it to be non-null.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.Application applicationObject;
		private object addInInstance;
		/// <summary>
		/// Keeping each button in a field keeps its COM wrapper alive. If the wrapper were
		/// collected, its Click handler would stop firing.
		/// </summary>
		private CommandBarButton toolbarButton;
		private CommandBarButton toolbarButtonExtractEmailId;
		private CommandBarButton readingpaneExtractEmailid;
		private Inspectors Inspectors;

		private CommandBarPopup cmdBar_Menu;
		private CommandBarButton ExtractEmailId_CM;
		private CommandBarButton CopyResearch_CM;
		private CommandBarPopup callBarPopUp;

		//POPUP
		private CommandBarButton FirstName;
		private CommandBarButton Middlename;
		private CommandBarButton LastName;
		private CommandBarButton FullName;
		private CommandBarButton JobTitle;
		private CommandBarButton Website;
		private CommandBarButton Company;
		private CommandBarButton BizEmail;
		private CommandBarButton PersonalEmail;
		private CommandBarButton BizPhone;
		private CommandBarButton DirectPhone;
		private CommandBarButton BizAddress;
		private CommandBarButton City;
		private CommandBarButton State;
		private CommandBarButton Zip;
		private CommandBarButton Country;
		private CommandBarButton LinkedIn;
		private CommandBarButton Twitter;


		//MY data
		private CommandBarButton MyName;
		private CommandBarButton MyTitle;
		private CommandBarButton MyCompany;
		private CommandBarButton MyWebsite;
		private CommandBarButton MyBusinessPhone;
		private CommandBarButton MyDirectPhone;
		private CommandBarButton MyLinkedIn;
		private CommandBarButton MyTwitter;

		/// <summary>
		/// Values sent as wParam to the external window: 0 unknown, 1 text, 2 single contact, 3
		/// multiple contacts, 4 email-id extraction.
		/// </summary>
		enum eSelectedItemType 
		{
			eUnknown = 0,
			eText,
			eSelectedSingleContact,
			eSelectedMultipleContact,
			eExtractEmailId
		};

		/// <summary>
		/// Outlook major version as text, e.g. "16". FormatSelectedText converts it with
		/// Convert.ToInt32 to choose the ini file.
		/// </summary>
		String m_version;

		/// <summary>
		/// Reset at the start of every CheckLR_or_launch call, then set to the handle that was
		/// found.
		/// </summary>
		IntPtr m_windowHandle = IntPtr.Zero;

		int m_nMenuCreated = 0;

		bool m_bNewProcess = false;
		bool m_bNewProcessReadPane = false;
		bool m_bMenuCreated = false;
		bool m_bMenuCreatedReadPane = false;
		bool m_bRegistered = false;
		bool m_bDeleteMenu = false;
		/// <summary>
		/// The clipboard readers set these to record which formats the copied selection offered.
		/// FormatSelectedText treats a mail item whose copy offered all three as a free-text
		/// selection.
		/// </summary>
		bool m_bText = false;
		bool m_bHtml = false;
		bool m_bRtf = false;

		public Connect()
		{

		}

		/// <summary>
		/// When the add-in is loaded after Outlook has started, the host does not raise
		/// OnStartupComplete, so it is called here to build the UI.
		/// </summary>
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			applicationObject = (Microsoft.Office.Interop.Outlook.Application)application;
			addInInstance = addInInst;

			if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
			{
				OnStartupComplete(ref custom);
			}
		}

		/// <summary>
		/// The host raises OnBeginShutdown only on host shutdown. For any other disconnect it is
		/// called here, so the COM objects are released before the application reference is
		/// dropped.
		/// </summary>
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
			if (disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
			{
				OnBeginShutdown(ref custom);
			}
			applicationObject = null;
		}

		public void OnAddInsUpdate(ref System.Array custom)
		{
		}

		/// <summary>
		/// Builds a top toolbar with two buttons and a menu bar popup with the same two commands.
		/// Each command is wired to one of the two click handlers.
		/// </summary>
		public void OnStartupComplete(ref System.Array custom)
		{
			// "16.0.0.0" gives "16": FormatSelectedText picks the ini file by this major version.
			m_version = applicationObject.Version.Split('.')[0];

			m_strProductName = DALROVEL;
			m_strProduct_MenuName = DALROVEL;
			m_strProduct_ExeName = DALROVEL + ".exe";

			CommandBars commandBars = applicationObject.ActiveExplorer().CommandBars;

			// The fourth CommandBars.Add argument and the last Controls.Add argument mark the bar
			// and its controls as temporary, so Outlook does not keep them after the session ends.
			CommandBar toolBar = commandBars.Add(DALROVEL, MsoBarPosition.msoBarTop, false, true);

			toolbarButton = (CommandBarButton)toolBar.Controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			toolbarButton.Caption = COPYRESEARCH;
			toolbarButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
			// getImage returns the embedded icon converted to a COM picture.
			toolbarButton.Picture = getImage();
			toolbarButton.Tag = COPYRESEARCH;
			toolbarButton.Visible = true;
			toolbarButton.Click += new _CommandBarButtonEvents_ClickEventHandler(OnLRSToolbarButtonClick);

			toolbarButtonExtractEmailId = (CommandBarButton)toolBar.Controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			toolbarButtonExtractEmailId.Caption = EXTRACTEMAILID;
			toolbarButtonExtractEmailId.Style = MsoButtonStyle.msoButtonCaption;
			toolbarButtonExtractEmailId.Tag = EXTRACTEMAILID;
			toolbarButtonExtractEmailId.Visible = true;
			toolbarButtonExtractEmailId.Click += new _CommandBarButtonEvents_ClickEventHandler(onExtractEmailIdButtonClick);

			toolBar.Visible = true;

			// The popup is added to the active Explorer's menu bar and carries the same two
			// commands as the toolbar.
			cmdBar_Menu = (CommandBarPopup)commandBars.ActiveMenuBar.Controls.Add(MsoControlType.msoControlPopup, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			cmdBar_Menu.Caption = m_strProduct_MenuName;
			cmdBar_Menu.Visible = true;

			CopyResearch_CM = (CommandBarButton)cmdBar_Menu.Controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			CopyResearch_CM.Caption = COPYRESEARCH;
			CopyResearch_CM.Visible = true;
			CopyResearch_CM.Click += new _CommandBarButtonEvents_ClickEventHandler(OnLRSToolbarButtonClick);

			ExtractEmailId_CM = (CommandBarButton)cmdBar_Menu.Controls.Add(MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			ExtractEmailId_CM.Caption = EXTRACTEMAILID;
			ExtractEmailId_CM.Visible = true;
			ExtractEmailId_CM.Click += new _CommandBarButtonEvents_ClickEventHandler(onExtractEmailIdButtonClick);

			// Cached here and released in OnBeginShutdown.
			Inspectors = applicationObject.Inspectors;
		}

		private void OutlookInspectorWindow_Close()
		{
		}

		/// <summary>
		/// Releases the cached COM wrappers and sets each field to null, so a second call skips
		/// them. Any exception is swallowed so shutdown continues. GC.Collect lets the remaining
		/// runtime wrappers be finalized.
		/// </summary>
		public void OnBeginShutdown(ref System.Array custom)
		{
			try
			{
				if (this.toolbarButton != null)
				{
					Marshal.ReleaseComObject(this.toolbarButton);
					this.toolbarButton = null;
				}

				if (this.cmdBar_Menu != null)
				{
					Marshal.ReleaseComObject(this.cmdBar_Menu);
					this.cmdBar_Menu = null;
				}

				if (this.Inspectors != null)
				{
					Marshal.ReleaseComObject(this.Inspectors);
					this.Inspectors = null;
				}

				if (this.applicationObject != null)
				{
					Marshal.ReleaseComObject(this.applicationObject);
					this.applicationObject = null;
				}
				GC.Collect();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Writes text that may contain addresses to the temp file, reduces the file to one address
		/// per line with ExtractEmails, and then signals mode 4. The type of the first selected
		/// item alone picks the branch: a mail item uses the copied selection, and a contact
		/// gathers Email1Address from every selected contact.
		/// </summary>
		private void onExtractEmailIdButtonClick(Microsoft.Office.Core.CommandBarButton cmdBarbutton, ref bool cancel)
		{
			string workdir = GetLRRegistryPath("WorkDir");
			string templocation = workdir + "LR_OutlookAddin.txt";
			string bodytext = null;
			int nModetoAction = (int)eSelectedItemType.eExtractEmailId;

			// Outlook collections are 1-based, so index 1 is the first selected item.
			object selectedItem = applicationObject.ActiveExplorer().Selection[1];

			if (selectedItem is Microsoft.Office.Interop.Outlook.MailItem)
			{
				string outputtext = null;

				GetSelectedForExtractEmails(ref outputtext);

				// If the copied text contains the message list's tab-separated column header row,
				// the Body of the first selected mail is scanned instead of the copied text.
				if (outputtext.IndexOf(@"From	Subject	Received	Size	Categories") > -1 || outputtext.IndexOf(@"To	Subject	Sent	Size	Categories") > -1)
				{
					bodytext = ((Microsoft.Office.Interop.Outlook.MailItem)selectedItem).Body;

					// When no WorkDir value exists, the file step is skipped but the external
					// program is still signalled.
					if (!string.IsNullOrEmpty(workdir))
					{
						File.WriteAllText(templocation, bodytext);

						// Input and output are the same path, so the file is rewritten in place
						// with only the matched addresses.
						ExtractEmails(templocation, templocation);
					}

					CheckLR_or_launch(nModetoAction);

					return;
				}

				if (!string.IsNullOrEmpty(workdir))
				{
					File.WriteAllText(templocation, outputtext);

					ExtractEmails(templocation, templocation);
				}

				CheckLR_or_launch(nModetoAction);

				return;
			}
			else if (selectedItem is Microsoft.Office.Interop.Outlook.ContactItem)
			{
				string emailids = null;

				int nCount = applicationObject.ActiveExplorer().Selection.Count;

				for (int cnt = 1; cnt <= nCount; cnt++)
				{
					object objItem = applicationObject.ActiveExplorer().Selection[cnt];

					Microsoft.Office.Interop.Outlook.ContactItem contact =
						objItem as Microsoft.Office.Interop.Outlook.ContactItem;

					// emailids starts as null. String concatenation treats null as empty, so the
					// first address needs no special case.
					if (contact != null)
						emailids += (contact.Email1Address + NEWLINE);
				}

				if (!string.IsNullOrEmpty(workdir))
				{
					File.WriteAllText(templocation, emailids);

					ExtractEmails(templocation, templocation);
				}

				CheckLR_or_launch(nModetoAction);

				return;
			}

		}

		/// <summary>
		/// Copies the active selection by sending Ctrl+C and returns its plain text, or an empty
		/// string when the clipboard gets no text. The clipboard is cleared before the copy so an
		/// older value cannot be mistaken for the selection, and cleared again afterwards.
		/// </summary>
		private void GetSelectedForExtractEmails(ref string outputtext)
		{
			Clipboard.Clear();

			SendKeys.SendWait(@"^(c)");

			string strTxt = "";

			// The format flags are reset on every call, because FormatSelectedText reads them
			// later.
			m_bText = false;
			m_bHtml = false;
			m_bRtf = false;

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Text))
			{
				m_bText = true;

				strTxt = System.Windows.Forms.Clipboard.GetText(TextDataFormat.Text);
			}

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Html))
			{
				m_bHtml = true;

				System.Windows.Forms.Clipboard.GetText(TextDataFormat.Html);
			}

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Rtf))
			{
				m_bRtf = true;

				System.Windows.Forms.Clipboard.GetText(TextDataFormat.Rtf);
			}

			Clipboard.Clear();

			outputtext = strTxt;
		}


		/// <summary>
		/// The pattern matches word characters with optional parts joined by -, + or ., then @,
		/// then domain parts joined by - or ., then at least one dot suffix. For example, "mail
		/// a.b@x-y.com now" yields a.b@x-y.com. Duplicates are kept, and each match goes on its own
		/// line; with no matches the output file is empty.
		/// </summary>
		public static void ExtractEmails(string inFilePath, string outFilePath)
		{
			string fileContents = System.IO.File.ReadAllText(inFilePath);

			Regex r = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*",
							RegexOptions.IgnoreCase);
			MatchCollection mc = r.Matches(fileContents);

			// Here we build the results:
			StringBuilder s = new StringBuilder();

			foreach (Match m in mc)
			{
				s.AppendLine(m.Value);
			}
			// Write the results.
			System.IO.File.WriteAllText(outFilePath, s.ToString());
		}

		/// <summary>
		/// Copies the selection the same way as GetSelectedForExtractEmails and formats it with
		/// FormatSelectedText. The result is written to the temp file when a working directory is
		/// registered, and the external program is signalled with the mode FormatSelectedText
		/// chose.
		/// </summary>
		private void OnLRSToolbarButtonClick(Microsoft.Office.Core.CommandBarButton cmdBarbutton, ref bool cancel)
		{
			Clipboard.Clear();

			SendKeys.SendWait(@"^(c)");

			string strTxt = "";

			m_bText = false;
			m_bHtml = false;
			m_bRtf = false;

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Text))
			{
				m_bText = true;

				strTxt = System.Windows.Forms.Clipboard.GetText(TextDataFormat.Text);
			}

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Html))
			{
				m_bHtml = true;

				System.Windows.Forms.Clipboard.GetText(TextDataFormat.Html);
			}

			if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Rtf))
			{
				m_bRtf = true;

				System.Windows.Forms.Clipboard.GetText(TextDataFormat.Rtf);
			}

			Clipboard.Clear();

			string formattedtext = null;

			int nModetoAction = 0;

			formattedtext = FormatSelectedText(strTxt, ref nModetoAction);

			string workingdirectory = GetLRRegistryPath("WorkDir");

			if (!string.IsNullOrEmpty(workingdirectory))
			{
				string templocation = workingdirectory + "LR_OutlookAddin.txt";

				File.WriteAllText(templocation, formattedtext);
			}

			CheckLR_or_launch(nModetoAction);
		}

		/// <summary>
		/// If the external window exists, posts WM_LRS_OUTLOOK_PLUGIN with the mode in wParam and
		/// returns without waiting. Otherwise starts the executable from the InstallPath folder and
		/// brings its window forward; no message is posted on that path. With no install path, the
		/// user is asked to install.
		/// </summary>
		private void CheckLR_or_launch(int nEnumToAction)
		{
			String strInstallPath = null;
			m_windowHandle = IntPtr.Zero;

			IntPtr hWnd = IntPtr.Zero;

			hWnd = FindWindow(LEADRESEARCHER_STD_CLASS, null);

			if (hWnd == IntPtr.Zero)
			{
				strInstallPath = GetLRRegistryPath("InstallPath");

				if (!string.IsNullOrEmpty(strInstallPath))
				{
					bool bSuccess = false;

					// Runs m_strProduct_ExeName through the shell "open" verb, with the install
					// folder as the working directory.
					bSuccess = ShellExecute(strInstallPath, m_strProduct_ExeName, null);

					if (!bSuccess)
					{
						MessageBox.Show("Failed to launch " + m_strProductName);

						return;
					}

					hWnd = FindWindow(LEADRESEARCHER_STD_CLASS, null);

					m_windowHandle = hWnd;

					SetForegroundWindow(m_windowHandle);
				}
				else
				{
					MessageBox.Show("Install " + m_strProductName + " and try again.");
				}
			}
			else
			{
				m_windowHandle = hWnd;

				PostMessage(m_windowHandle, WM_LRS_OUTLOOK_PLUGIN, nEnumToAction, 0);
			}
		}

		/// <summary>
		/// Builds the text sent to the external program and sets nMode. The selected items are
		/// handled in turn and their blocks are appended to one string. A contact yields its own
		/// fields; a mail item yields either the copied text plus the sender address, or one block
		/// per address found in the copied text. Returns null after a message box when the list
		/// header was copied, and null when no item produced output.
		/// </summary>
		private string FormatSelectedText(string strSelected, ref int nMode)
		{
			int i = 0;

			nMode = (int)eSelectedItemType.eUnknown;

			string strRes = null;

			// Text copied from the message list is only its column rows and holds no contact data,
			// so the user is asked to select a contact instead.
			if (strSelected.IndexOf(@"From	Subject	Received	Size	Categories") > -1 || strSelected.IndexOf(@"To	Subject	Sent	Size	Categories") > -1)
			{
				MessageBox.Show("Select any contact to process", m_strProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				return null;
			}

			int nCount = applicationObject.ActiveExplorer().Selection.Count;

			for (i = 1; i <= nCount; i++)
			{
				object objItem = applicationObject.ActiveExplorer().Selection[i];

				if (objItem is Microsoft.Office.Interop.Outlook.MailItem)
				{
					// A mail item whose copy offered text, HTML and RTF is handled as free text:
					// its sender address is appended and the mode becomes eText. strSelected
					// itself grows, so with several such mails each sender is added after the ones
					// before it.
					if (m_bText && m_bHtml && m_bRtf)
					{
						Microsoft.Office.Interop.Outlook.MailItem mail =
							(Microsoft.Office.Interop.Outlook.MailItem)objItem;

						string selectedEmailaddr = mail.SenderEmailAddress;

						strSelected = (strSelected + NEWLINE + selectedEmailaddr);

						strRes = strSelected;

						nMode = (int)eSelectedItemType.eText;

						continue;
					}


					char[] delimiter = new char[] { ';' };

					string[] array_Emails = strSelected.Split(delimiter);

					array_Emails = RemoveDuplicatesValue(array_Emails);

					string s_name = "";
					string s_company = "";

					Microsoft.Office.Interop.Outlook.MAPIFolder contacts_folder = null;
					Microsoft.Office.Interop.Outlook.ContactItem foundContact = null;
					Microsoft.Office.Interop.Outlook.Items objItems = null;

					// Addresses are looked up only in the default Contacts folder.
					contacts_folder = applicationObject.ActiveExplorer().
						Session.GetDefaultFolder(
						Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);

					objItems = contacts_folder.Items;

					foreach (string email in array_Emails)
					{
						foundContact = null;

						string _email = email.Replace("'", "");

						if (_email.IndexOf(@"<") > -1 && _email.IndexOf(@">") > -1)
						{
							ExtractContactInfoFromEmail(_email, ref s_name, ref s_company);

							_email = GetSubstringByString("<", ">", _email);

							s_name = s_name.Replace("<", "");

							s_name = s_name.Replace(">", "");

							s_name = s_name.Replace(_email, "");

						}
						_email = _email.Replace(" ", "");

						if (_email.IndexOf(@"(") > -1 && _email.IndexOf(@")") > -1)
						{
							_email = GetSubstringByString("(", ")", _email);
						}

						_email = "\"" + _email + "\"";

						if (foundContact == null)
							foundContact = (Microsoft.Office.Interop.Outlook.ContactItem)objItems.Find("[Email1Address]=" + _email);

						if (foundContact == null)
							foundContact = (Microsoft.Office.Interop.Outlook.ContactItem)objItems.Find("[Email2Address]=" + _email);

						if (foundContact == null)
							foundContact = (Microsoft.Office.Interop.Outlook.ContactItem)objItems.Find("[Email3Address]=" + _email);

						if (foundContact != null)
						{
							// The ini file depends on the major version: 14 or lower uses
							// OUTLOOKPRDDOTINI, and e.g. version "16" uses OUTLOOKPRDDOTINI_2013.
							string strProfileIni = GetLRRegistryPath("InstallPath");

							int nVersion = Convert.ToInt32(m_version);
							if (nVersion <= 14)
								strProfileIni = strProfileIni + OUTLOOKPRDDOTINI;
							else
								strProfileIni = strProfileIni + OUTLOOKPRDDOTINI_2013;


							INI.IniFileName ProfileIni = new INI.IniFileName(strProfileIni);
							// getsection[0] is the first section name of that file. It becomes the
							// source info only when it contains "Outlook".
							string[] getsection = ProfileIni.GetSectionNames();

							// The home phone is written under the Direct Phone tag, and
							// Email2Address under Personal Email.
							strRes = strRes + FULLNAME_ETAG + foundContact.FullName + FULLNAME_ETAG + NEWLINE;
							strRes = strRes + COMPANY_ETAG + foundContact.CompanyName + COMPANY_ETAG + NEWLINE;
							strRes = strRes + B_TITLE_ETAG + foundContact.JobTitle + B_TITLE_ETAG + NEWLINE;
							strRes = strRes + WEBSITE + foundContact.WebPage + WEBSITE + NEWLINE;
							strRes = strRes + B_EMAILADDR_ETAG + foundContact.Email1Address + B_EMAILADDR_ETAG + NEWLINE;
							strRes = strRes + B_ADDRESS_ETAG + foundContact.BusinessAddress + B_ADDRESS_ETAG + NEWLINE;
							strRes = strRes + CITY_ETAG + foundContact.BusinessAddressCity + CITY_ETAG + NEWLINE;
							strRes = strRes + COUNTRY_ETAG + foundContact.BusinessAddressCountry + COUNTRY_ETAG + NEWLINE;
							strRes = strRes + STATE_ETAG + foundContact.BusinessAddressState + STATE_ETAG + NEWLINE;
							strRes = strRes + ZIP_ETAG + foundContact.BusinessAddressPostalCode + ZIP_ETAG + NEWLINE;
							strRes = strRes + PHONENUMBER_ETAG + foundContact.BusinessTelephoneNumber + PHONENUMBER_ETAG + NEWLINE;
							strRes = strRes + DIRECTPHONE_ETAG + foundContact.HomeTelephoneNumber + DIRECTPHONE_ETAG + NEWLINE;
							strRes = strRes + PERSONALEMAIL_ETAG + foundContact.Email2Address + PERSONALEMAIL_ETAG + NEWLINE;
							strRes = strRes + B_MOBILENUMBER_ETAG + foundContact.MobileTelephoneNumber + B_MOBILENUMBER_ETAG + NEWLINE;
							strRes = strRes + B_FAX_ETAG + foundContact.BusinessFaxNumber + B_FAX_ETAG + NEWLINE;
							strRes = strRes + B_RECORDID_ETAG + foundContact.EntryID + B_RECORDID_ETAG + NEWLINE;

							if (getsection[0].Contains("Outlook"))
							{
								strRes = strRes + B_SOURCEINFO_ETAG + getsection[0] + B_SOURCEINFO_ETAG;
							}
							else
							{
								strRes = strRes + B_SOURCEINFO_ETAG + B_SOURCEINFO_ETAG;
							}

							strRes = strRes + NEWLINE;
							// The row of bars ends each record, so the external program can split
							// several contacts in one file.
							strRes = strRes + "[||||||||||||||||||||||||||||||||||||||||||||||||||||||||||]" + NEWLINE;
						}
						else
						{
							// No contact matched. A block is still written, using the name and
							// company parsed from the address text and the bare address, with the
							// other fields left empty between their tags.
							_email = _email.Replace("\"", "");
							strRes = strRes + FULLNAME_ETAG + s_name + FULLNAME_ETAG + NEWLINE;
							strRes = strRes + COMPANY_ETAG + s_company + COMPANY_ETAG + NEWLINE;
							strRes = strRes + B_TITLE_ETAG + B_TITLE_ETAG + NEWLINE;
							strRes = strRes + WEBSITE + WEBSITE + NEWLINE;
							strRes = strRes + B_EMAILADDR_ETAG + _email + B_EMAILADDR_ETAG + NEWLINE;
							strRes = strRes + B_ADDRESS_ETAG + B_ADDRESS_ETAG + NEWLINE;
							strRes = strRes + CITY_ETAG + CITY_ETAG + NEWLINE;
							strRes = strRes + COUNTRY_ETAG + COUNTRY_ETAG + NEWLINE;
							strRes = strRes + STATE_ETAG + STATE_ETAG + NEWLINE;
							strRes = strRes + ZIP_ETAG + ZIP_ETAG + NEWLINE;
							strRes = strRes + PHONENUMBER_ETAG + PHONENUMBER_ETAG + NEWLINE;
							strRes = strRes + DIRECTPHONE_ETAG + DIRECTPHONE_ETAG + NEWLINE;
							strRes = strRes + PERSONALEMAIL_ETAG + PERSONALEMAIL_ETAG + NEWLINE;
							strRes = strRes + B_FAX_ETAG + B_FAX_ETAG + NEWLINE;
							strRes = strRes + B_MOBILENUMBER_ETAG + B_MOBILENUMBER_ETAG + NEWLINE;
							strRes = strRes + B_RECORDID_ETAG + B_RECORDID_ETAG + NEWLINE;
							strRes = strRes + B_SOURCEINFO_ETAG + B_SOURCEINFO_ETAG + NEWLINE;
							strRes = strRes + NEWLINE;
							strRes = strRes + "[||||||||||||||||||||||||||||||||||||||||||||||||||||||||||]" + NEWLINE;
						}
						// Cleared so the next address does not inherit the previous name or
						// company.
						s_name = "";
						s_company = "";
					}


					if (array_Emails.Length == 1)
					{
						nMode = (int)eSelectedItemType.eSelectedSingleContact;
					}
					else
					{
						nMode = (int)eSelectedItemType.eSelectedMultipleContact;
					}
				}
				else if (objItem is Microsoft.Office.Interop.Outlook.ContactItem)
				{
					// A selected contact is formatted from its own fields without any lookup.
					Microsoft.Office.Interop.Outlook.ContactItem contact =
						(Microsoft.Office.Interop.Outlook.ContactItem)objItem;


					if (contact != null)
					{
						string strProfileIni = GetLRRegistryPath("InstallPath");

						int nVersion = Convert.ToInt32(m_version);
						if (nVersion <= 14)
							strProfileIni = strProfileIni + OUTLOOKPRDDOTINI;
						else
							strProfileIni = strProfileIni + OUTLOOKPRDDOTINI_2013;

						INI.IniFileName ProfileIni = new INI.IniFileName(strProfileIni);
						string[] getsection = ProfileIni.GetSectionNames();

						strRes = strRes + FULLNAME_ETAG + contact.FullName + FULLNAME_ETAG + NEWLINE;
						strRes = strRes + COMPANY_ETAG + contact.CompanyName + COMPANY_ETAG + NEWLINE;
						strRes = strRes + B_TITLE_ETAG + contact.JobTitle + B_TITLE_ETAG + NEWLINE;
						strRes = strRes + WEBSITE + contact.WebPage + WEBSITE + NEWLINE;
						strRes = strRes + B_EMAILADDR_ETAG + contact.Email1Address + B_EMAILADDR_ETAG + NEWLINE;
						strRes = strRes + B_ADDRESS_ETAG + contact.BusinessAddress + B_ADDRESS_ETAG + NEWLINE;
						strRes = strRes + CITY_ETAG + contact.BusinessAddressCity + CITY_ETAG + NEWLINE;
						strRes = strRes + COUNTRY_ETAG + contact.BusinessAddressCountry + COUNTRY_ETAG + NEWLINE;
						strRes = strRes + STATE_ETAG + contact.BusinessAddressState + STATE_ETAG + NEWLINE;
						strRes = strRes + ZIP_ETAG + contact.BusinessAddressPostalCode + ZIP_ETAG + NEWLINE;
						strRes = strRes + PHONENUMBER_ETAG + contact.BusinessTelephoneNumber + PHONENUMBER_ETAG + NEWLINE;
						strRes = strRes + DIRECTPHONE_ETAG + contact.HomeTelephoneNumber + DIRECTPHONE_ETAG + NEWLINE;
						strRes = strRes + PERSONALEMAIL_ETAG + contact.Email2Address + PERSONALEMAIL_ETAG + NEWLINE;
						strRes = strRes + B_FAX_ETAG + contact.BusinessFaxNumber + B_FAX_ETAG + NEWLINE;
						strRes = strRes + B_MOBILENUMBER_ETAG + contact.MobileTelephoneNumber + B_MOBILENUMBER_ETAG + NEWLINE;
						strRes = strRes + B_RECORDID_ETAG + contact.EntryID + B_RECORDID_ETAG + NEWLINE;

						if (getsection[0].Contains("Outlook"))
						{
							strRes = strRes + B_SOURCEINFO_ETAG + getsection[0] + B_SOURCEINFO_ETAG + NEWLINE;
						}
						else
						{
							strRes = strRes + B_SOURCEINFO_ETAG + B_SOURCEINFO_ETAG + NEWLINE;
						}

						strRes = strRes + NEWLINE;

						strRes = strRes + "[||||||||||||||||||||||||||||||||||||||||||||||||||||||||||]" + NEWLINE;


						// nCount is the size of the whole selection, so any two selected items
						// give multiple-contact mode, even if only one is a contact.
						if (nCount == 1)
						{
							nMode = (int)eSelectedItemType.eSelectedSingleContact;
						}
						else
						{
							nMode = (int)eSelectedItemType.eSelectedMultipleContact;
						}
					}
				}

			}

			return strRes;
		}

		/// <summary>
		///  remove duplicate value from an array
		/// </summary>
		public string[] RemoveDuplicatesValue(String[] myList)
		{
			ArrayList newList = new ArrayList();
			foreach (String value in myList)
			{

				var item = value.Trim();
				if (!newList.Contains(item))
					newList.Add(item);
			}

			return (string[])newList.ToArray(typeof(string));
		}

		public string GetSubstringByString(string strStart, string strEnd, string strText)
		{
			return strText.Substring((strText.IndexOf(strStart) + strStart.Length), (strText.IndexOf(strEnd) - strText.IndexOf(strStart) - strStart.Length));
		}

		public void ExtractContactInfoFromEmail(string strStr, ref string strName, ref string sCompany)
		{
			// Only the text before the first '<' is searched for a company in parentheses. When
			// one is found, the name is the input cut at the first '('. Otherwise the name is the
			// whole input, address included, and the caller strips the address from it.
			Char[] delimiter = new char[] { '<' };

			String[] array1 = strStr.Split(delimiter);

			if (array1[0].IndexOf(@"(") > -1 && array1[0].IndexOf(@")") > -1)
			{
				sCompany = GetSubstringByString("(", ")", array1[0]);

				char[] del = new char[] { '(' };

				String[] array2 = strStr.Split(del);

				strStr = array2[0];
			}

			strName = strStr;
		}

		/// <summary>
		/// Reads a string value from the product key and returns it with a trailing backslash.
		/// Returns an empty string when the key or value is missing or reading fails, which is why
		/// callers test with IsNullOrEmpty.
		/// </summary>
		private string GetLRRegistryPath(string strKey)
		{
			String strInstallFolder = null;

			RegistryKey LRKey = null;

			LRKey = Registry.LocalMachine;

			RegistryKey LRPluginKey = null;

			LRPluginKey = LRKey.OpenSubKey(LEADRESEARCHER_STD_REGKEY_EX);

			if (LRPluginKey == null)
			{
				LRPluginKey = LRKey.OpenSubKey(LEADRESEARCHER_STD_REGKEY_WOW64_EX);
			}

			if (LRPluginKey != null)
			{
				try
				{
					// A value that is not a string makes the cast throw. The exception is caught
					// and an empty string is returned, and finally closes the key on every path
					// out of the try.
					strInstallFolder = (String)LRPluginKey.GetValue(strKey);

					if (strInstallFolder != null)
					{
						// For "C:\a", the length is 4 and the last backslash is at index 2, so a
						// backslash is appended. "C:\a\" already ends with one and is left
						// unchanged.
						Int32 nPos = strInstallFolder.LastIndexOf("\\");

						Int32 nActualLen = strInstallFolder.Length;

						if ((nActualLen - 1) != nPos)
						{
							strInstallFolder += "\\";
						}

						return strInstallFolder;
					}
					return "";
				}
				catch (System.Exception)
				{
					return "";
				}
				finally
				{
					LRPluginKey.Close();
				}
			}
			else
			{
				return "";
			}
		}


		/// <summary>
		/// With UseShellExecute set to true, WorkingDirectory is used to locate a relative
		/// FileName, so the bare exe name resolves inside the install folder. Process.Start returns
		/// false when no new process was started; a missing file raises an exception to the caller.
		/// </summary>
		public static bool ShellExecute(String dir, String file, String args)
		{
			bool bSuccess = false;

			Process process = new Process();

			process.StartInfo.WorkingDirectory = dir;

			process.StartInfo.FileName = file;

			process.StartInfo.Verb = "open";

			process.StartInfo.Arguments = args;

			process.StartInfo.UseShellExecute = true;

			bSuccess = process.Start();

			return bSuccess;
		}

		/// <summary>
		/// Converts the embedded icon resource into a COM picture for the toolbar button. If that
		/// fails, the error message is shown and null is returned.
		/// </summary>
		private stdole.IPictureDisp getImage()
		{
			stdole.IPictureDisp retVal = null;

			try
			{
				System.Drawing.Image image = Properties.Resources.icon1;

				ImageList imageList = new ImageList();

				imageList.Images.Add(image);

				retVal = ConvertImage.Convert(imageList.Images[0]);
			}
			catch (System.Exception exc)
			{
				MessageBox.Show(exc.Message);
			}

			return retVal;
		}
	}


	/// <summary>
	/// Helper class that makes a .NET Image object compatible with VB6/COM
	/// picture object. The class is based on AxHost, which provides the 
	/// helper routines to make the conversion.
	/// </summary>
	public sealed class ConvertImage : System.Windows.Forms.AxHost
	{
		private ConvertImage() :
		base(null)
		{
			//only static methods in this class.
		}

		/// <summary>
		/// GetIPictureDispFromPicture is a protected static member of AxHost, so this subclass
		/// exists to call it.
		/// </summary>
		public static stdole.IPictureDisp Convert(System.Drawing.Image image)
		{
			//Get the funtion for IPicture... from AxHost.
			return (stdole.IPictureDisp)System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
		}
	}
}
