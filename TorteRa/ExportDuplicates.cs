/*
 * The caller sets dupRowArr, m_nDupCnt and m_sOrigRec before showing the form, because OnLoad
 * copies them into the text box and the list only once and later changes never reach the screen.
 * Picking a row in the list switches the choice to updating. OK turns the radio buttons and the
 * selected row into the two result fields, then closes the form with DialogResult.OK. Cancel and
 * Escape close it through the Cancel button's DialogResult and leave the result fields as they
 * were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorteRa
{
    /// <summary>
    /// The duplicates dialog: shows the record being transferred and the contacts that match it.
    /// The user's choice comes back in m_nRdBtnSelected and m_nUpdRecNo: 1 and 0 to replace all,
    /// 2 and the chosen duplicate's 1-based number to update that one, 0 and 0 when cancelled.
    /// </summary>
    public class ExportDuplicates : Form
    {
        public const int MAX_DUPLICATES = 100;
        private static readonly string[] COLUMNS = { "First Name", "Last Name", "Title", "Company", "E-mail", "City", "State", "Zip", "Street", "Phone" };

        // One row a duplicate: first, last, title, company, e-mail, city, state, zip, street, phone
        public string[,] dupRowArr = new string[MAX_DUPLICATES, COLUMNS.Length];
        /// <summary>
        /// Must stay between 0 and MAX_DUPLICATES, since OnLoad reads that many rows of dupRowArr;
        /// a larger count makes it throw IndexOutOfRangeException.
        /// </summary>
        public int m_nDupCnt;
        public string m_sOrigRec;
        public int m_nRdBtnSelected;
        public int m_nUpdRecNo;

        private TextBox txtOrigRec = new TextBox();
        private ListView lvDuplicates = new ListView();
        private RadioButton rbReplaceAll = new RadioButton();
        private RadioButton rbUpdateSelected = new RadioButton();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public ExportDuplicates()
        {
            Text = "Duplicate contacts found";
            ClientSize = new Size(640, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            txtOrigRec.Name = "txtOrigRec";
            txtOrigRec.Bounds = new Rectangle(10, 10, 620, 50);
            txtOrigRec.Multiline = true;
            txtOrigRec.ReadOnly = true;

            lvDuplicates.Name = "lvDuplicates";
            lvDuplicates.Bounds = new Rectangle(10, 70, 620, 200);
            lvDuplicates.View = View.Details;
            lvDuplicates.FullRowSelect = true;
            lvDuplicates.MultiSelect = false;
            lvDuplicates.HideSelection = false;
            foreach (string sColumn in COLUMNS)
            {
                // Ten columns of 90 pixels need 900 pixels, wider than the 620-pixel list, so the
                // list scrolls sideways.
                lvDuplicates.Columns.Add(sColumn, 90);
            }
            // The event also fires when a selection is cleared, which still checks the update
            // button; OK then asks for a row.
            lvDuplicates.SelectedIndexChanged += (sender, e) => rbUpdateSelected.Checked = true;

            rbReplaceAll.Name = "rbReplaceAll";
            rbReplaceAll.Text = "Replace all duplicates";
            rbReplaceAll.Bounds = new Rectangle(10, 280, 300, 24);
            rbReplaceAll.Checked = true;

            rbUpdateSelected.Name = "rbUpdateSelected";
            rbUpdateSelected.Text = "Update the selected duplicate";
            rbUpdateSelected.Bounds = new Rectangle(10, 306, 300, 24);

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.Bounds = new Rectangle(450, 320, 85, 28);
            btnOK.Click += new EventHandler(OnOK);

            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Bounds = new Rectangle(545, 320, 85, 28);
            btnCancel.DialogResult = DialogResult.Cancel;

            // Enter runs OnOK, and Escape clicks Cancel, whose DialogResult closes a form shown
            // with ShowDialog.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { txtOrigRec, lvDuplicates, rbReplaceAll, rbUpdateSelected, btnOK, btnCancel });
        }

        //Filling the dialog with the record and its duplicates
        protected override void OnLoad(EventArgs e)
        {
            txtOrigRec.Text = m_sOrigRec;
            for (int iRow = 0; iRow < m_nDupCnt; iRow++)
            {
                // The first field is the row's own text and the other nine become its subitems, in
                // the order of COLUMNS.
                ListViewItem objRow = new ListViewItem(dupRowArr[iRow, 0]);
                for (int iCol = 1; iCol < COLUMNS.Length; iCol++)
                {
                    objRow.SubItems.Add(dupRowArr[iRow, iCol]);
                }
                lvDuplicates.Items.Add(objRow);
            }
            base.OnLoad(e);
        }

        //Taking the user's choice
        private void OnOK(object sender, EventArgs e)
        {
            if (rbReplaceAll.Checked)
            {
                m_nRdBtnSelected = 1;
                m_nUpdRecNo = 0;
            }
            else
            {
                if (lvDuplicates.SelectedIndices.Count == 0)
                {
                    // Returning before DialogResult is set keeps the dialog open for another
                    // choice.
                    MessageBox.Show(this, "Select the duplicate to update.", Text);
                    return;
                }
                m_nRdBtnSelected = 2;
                // SelectedIndices counts from 0 and the rows follow dupRowArr, so the third row
                // gives 3, the duplicate stored in dupRowArr[2, ...].
                m_nUpdRecNo = lvDuplicates.SelectedIndices[0] + 1;
            }
            // Setting DialogResult closes the modal form and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}
