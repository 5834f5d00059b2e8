/*
 * Edits one device of a group and its address by keeping m_DevCodes and the cbDevice entries as
 * parallel lists. SetDeviceList fills both from a MOD_GRE_FuncCodeForm made for the stored model,
 * and keeps only the codes whose 0x80 bit matches the group. Loading refills the lists, then
 * selects the stored code. Saving writes the code at the selected index, and the address goes
 * through DDX_Text in both directions.
 */
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.MOD_GRE
{
    /// <summary>
    /// Device page for the bit, word and system device groups: a device of the group and its address.
    /// </summary>
    public class MOD_GRE_DeviceControl : DriverControl
    {
        /// <summary>
        /// Holds boxed uint codes, so index i of cbDevice.Items names the code at index i here;
        /// both must be cleared and filled together.
        /// </summary>
        private ArrayList m_DevCodes = new ArrayList();
        private System.Windows.Forms.Label lbDevice;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.NumericUpDown udAddress;

        public MOD_GRE_DeviceControl()
        {
            InitializeComponent();
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.lbDevice = new System.Windows.Forms.Label();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.lbAddress = new System.Windows.Forms.Label();
            this.udAddress = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.udAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDevice
            // 
            this.lbDevice.Location = new System.Drawing.Point(8, 8);
            this.lbDevice.Name = "lbDevice";
            this.lbDevice.Size = new System.Drawing.Size(96, 20);
            this.lbDevice.TabIndex = 0;
            this.lbDevice.Text = "Device";
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.Location = new System.Drawing.Point(108, 8);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.Size = new System.Drawing.Size(140, 20);
            this.cbDevice.TabIndex = 1;
            // 
            // lbAddress
            // 
            this.lbAddress.Location = new System.Drawing.Point(8, 40);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(96, 20);
            this.lbAddress.TabIndex = 2;
            this.lbAddress.Text = "Address";
            // 
            // udAddress
            // 
            this.udAddress.Location = new System.Drawing.Point(108, 40);
            this.udAddress.Maximum = new System.Decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udAddress.Name = "udAddress";
            this.udAddress.Size = new System.Drawing.Size(80, 20);
            this.udAddress.TabIndex = 3;
            // 
            // MOD_GRE_DeviceControl
            // 
            this.Controls.Add(this.udAddress);
            this.Controls.Add(this.lbAddress);
            this.Controls.Add(this.cbDevice);
            this.Controls.Add(this.lbDevice);
            this.Name = "MOD_GRE_DeviceControl";
            this.Size = new System.Drawing.Size(300, 80);
            this.Load += new System.EventHandler(this.MOD_GRE_DeviceControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udAddress)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        // Group is set only after the page is created, so the device list is filled from it here.
        // The names and the model's devices are the ones the function code list uses.
        private void SetDeviceList()
        {
            // Only guibitdevice selects codes with 0x80 set (0x80 and 0x81); any other group
            // selects codes with it clear (0x00 and 0x01).
            uint uiBit = (Group == "guibitdevice") ? 0x80u : 0;
            m_DevCodes.Clear();
            cbDevice.Items.Clear();
            using (MOD_GRE_FuncCodeForm ifcf = new MOD_GRE_FuncCodeForm(DriverProperty.DrvProperty.InQuiry(DriverProperty.DriverID_Native, "[node],model"), false, null))
            {
                foreach (uint uiDevCode in ifcf.m_DevCodes)
                {
                    if ((uiDevCode & 0x80) == uiBit)
                    {
                        m_DevCodes.Add(uiDevCode);
                        cbDevice.Items.Add(ifcf.GetDevName(uiDevCode));
                    }
                }
            }
            // The form always keeps the even codes 0x80 and 0x00, so every group has at least one
            // entry and index 0 exists.
            cbDevice.SelectedIndex = 0;
        }

        private void MOD_GRE_DeviceControl_Load(object sender, System.EventArgs e)
        {
            // Fills the list only if DoDataExchange has not already done so.
            if (m_DevCodes.Count == 0) SetDeviceList();
        }

        // ウィンドウとプロパティの間のデータ転送を行います。
        public override uint DoDataExchange(bool bSave)
        {
            if (bSave)
            {
                // Stores the code in decimal, for example Input 0x81 as "129".
                DriverAPIs["[device],devcode"] = m_DevCodes[cbDevice.SelectedIndex].ToString();
            }
            else
            {
                SetDeviceList();
                // IndexOf compares the boxed uint by value; a missing or unknown code gives -1,
                // and Math.Max turns that into the first entry.
                int index = m_DevCodes.IndexOf(DriverProperty.DrvProperty.InQuiry(DriverProperty.DriverID_Native, "[device],devcode"));
                cbDevice.SelectedIndex = Math.Max(index, 0);
            }
            DDX_Text(bSave, udAddress, "[device],address");
            return 0;
        }
    }
}
