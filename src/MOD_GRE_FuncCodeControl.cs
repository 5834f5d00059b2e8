/*
 * Shows function code entries as a details list, one row per MOD_GRE_FuncItem in m_ListView.
 * SetPlcModelForListView resets m_ListView to a coil entry and a holding register entry. It then
 * builds a MOD_GRE_FuncCodeForm for the model only to look up device names, and redraws.
 * UpdateListView rebuilds every row in list order: the device name, then address, range, read
 * function, read boundary, write function and write boundary. The boundaries stay 0 until
 * something else fills them.
 */
using System.Collections;
using System.Windows.Forms;

namespace BradeVel.Drivers.MOD_GRE
{
    /// <summary>
    /// Function code list. m_ListView holds the entries as MOD_GRE_FuncItem values, and listView
    /// shows one row for each.
    /// </summary>
    public class MOD_GRE_FuncCodeControl : System.Windows.Forms.UserControl
    {
        public ArrayList m_ListView = new ArrayList();
        public System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader chDevice;
        private System.Windows.Forms.ColumnHeader chAddress;
        private System.Windows.Forms.ColumnHeader chRange;
        private System.Windows.Forms.ColumnHeader chReadFunc;
        private System.Windows.Forms.ColumnHeader chReadBoundary;
        private System.Windows.Forms.ColumnHeader chWriteFunc;
        private System.Windows.Forms.ColumnHeader chWriteBoundary;

        /// <summary>
        /// The list is filled for the model at construction.
        /// </summary>
        public MOD_GRE_FuncCodeControl(uint uimodel, bool bEdit)
        {
            InitializeComponent();
            SetPlcModelForListView(uimodel);
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.chDevice = new System.Windows.Forms.ColumnHeader();
            this.chAddress = new System.Windows.Forms.ColumnHeader();
            this.chRange = new System.Windows.Forms.ColumnHeader();
            this.chReadFunc = new System.Windows.Forms.ColumnHeader();
            this.chReadBoundary = new System.Windows.Forms.ColumnHeader();
            this.chWriteFunc = new System.Windows.Forms.ColumnHeader();
            this.chWriteBoundary = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDevice,
            this.chAddress,
            this.chRange,
            this.chReadFunc,
            this.chReadBoundary,
            this.chWriteFunc,
            this.chWriteBoundary});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Name = "listView";
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            this.chDevice.Text = "Device";
            this.chDevice.Width = 110;
            this.chAddress.Text = "Address";
            this.chRange.Text = "Range";
            this.chReadFunc.Text = "Read";
            this.chReadBoundary.Text = "Read max";
            this.chReadBoundary.Width = 70;
            this.chWriteFunc.Text = "Write";
            this.chWriteBoundary.Text = "Write max";
            this.chWriteBoundary.Width = 70;
            // 
            // MOD_GRE_FuncCodeControl
            // 
            this.Controls.Add(this.listView);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "MOD_GRE_FuncCodeControl";
            this.ResumeLayout(false);
        }
        #endregion

        // The model's default entries; SetBoundary adds the read-only ones and computes the boundaries.
        public void SetPlcModelForListView(uint uimodel)
        {
            // MOD_GRE_FuncItem is a struct, so each Add boxes a copy, and changing lv later leaves
            // the entries already added unchanged.
            MOD_GRE_FuncItem lv = new MOD_GRE_FuncItem();
            m_ListView.Clear();
            lv.uiDevCode = 0x80;
            // 0x10000 gives 65536 addresses, which shows as "65536".
            lv.uiRange = 0x10000;
            lv.uiReadFunc = 1;
            lv.uiWriteFunc = 15;
            m_ListView.Add(lv);

            // The second entry reuses lv, so it keeps address 0 and range 0x10000 from the first.
            lv.uiDevCode = 0x00;
            lv.uiReadFunc = 3;
            lv.uiWriteFunc = 16;
            m_ListView.Add(lv);
            // The form is needed only for GetDevName and is disposed as soon as the rows are
            // drawn.
            using (MOD_GRE_FuncCodeForm ifcf = new MOD_GRE_FuncCodeForm(uimodel, false, null))
            {
                UpdateListView(ifcf);
            }
        }

        public void UpdateListView(MOD_GRE_FuncCodeForm ifcf)
        {
            // BeginUpdate and EndUpdate hold off repainting while every row is cleared and added
            // again.
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (MOD_GRE_FuncItem lv in m_ListView)
            {
                listView.Items.Add(new ListViewItem(new string[] { ifcf.GetDevName(lv.uiDevCode),
                    lv.uiAddress.ToString(), lv.uiRange.ToString(), lv.uiReadFunc.ToString(), lv.uiReadBoundary.ToString(),
                    lv.uiWriteFunc.ToString(), lv.uiWriteBoundary.ToString() }));
            }
            listView.EndUpdate();
        }
    }
}
