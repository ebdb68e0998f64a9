// Stand-in for Outlook's object model (Microsoft.Office.Interop.Outlook): the explorer's window.
// While it is active, Ctrl+C puts on the clipboard what Outlook copies: text selected in the
// reading pane as Text, Html and Rtf (nothing when the pane has the focus and no text is
// selected); addresses selected in a mail's address line as Text alone;
// otherwise the selected items as list rows.
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    internal class ExplorerWindow : Form
    {
        private readonly _Explorer m_explorer;
        private bool m_bControl;

        internal ExplorerWindow(_Explorer explorer)
        {
            m_explorer = explorer;
            Text = "Outlook";
            KeyPreview = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.LControlKey)
            {
                m_bControl = true;
            }
            else if (e.KeyCode == Keys.C && (m_bControl || e.Control))
            {
                Copy();
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.LControlKey)
            {
                m_bControl = false;
            }
            base.OnKeyUp(e);
        }

        private void Copy()
        {
            DataObject data = new DataObject();
            string text = m_explorer.ReadingPaneSelection;
            if (text == "")
            {
                return;
            }
            if (text != null)
            {
                data.SetText(text, TextDataFormat.Text);
                data.SetText("<html><body>" + WebUtility.HtmlEncode(text) + "</body></html>", TextDataFormat.Html);
                data.SetText(@"{\rtf1 " + text.Replace("\\", "\\\\") + "}", TextDataFormat.Rtf);
            }
            else
            {
                data.SetText(m_explorer.AddressLineSelection ?? ListRows(), TextDataFormat.Text);
            }
            Clipboard.SetDataObject(data, true);
        }

        private string ListRows()
        {
            List<string> rows = new List<string>();
            foreach (object item in m_explorer.Selection)
            {
                _MailItem mail = item as _MailItem;
                if (mail != null)
                {
                    if (rows.Count == 0) { rows.Add("From\tSubject\tReceived\tSize\tCategories"); }
                    rows.Add(mail.SenderEmailAddress + "\t" + mail.Subject + "\t" + mail.ReceivedTime + "\t" + (mail.Body ?? "").Length + "\t" + mail.Categories);
                }
                else
                {
                    rows.Add(((OutlookItem)item).Heading);
                }
            }
            return string.Join("\r\n", rows);
        }
    }
}
