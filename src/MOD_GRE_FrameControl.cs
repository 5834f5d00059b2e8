/*
 * Hosts a frame-length spin box (10 to 258, starting at 258) above a panel holding a function-code
 * list, and rebuilds that list's read and write boundaries whenever a new valid frame length is
 * committed. Leaving the spin box and pressing Enter run the same check. Unchanged text is only
 * rewritten. Out-of-range text brings a warning and the last accepted value back. An in-range
 * change calls SetBoundary and then becomes the new accepted value. SetBoundary rewrites the list
 * entries, may append two read-only entries, sorts the list and refreshes it. The list is created
 * only by the uint constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace BradeVel.Drivers.MOD_GRE
{
    public class MOD_GRE_FrameControl : System.Windows.Forms.UserControl
    {
        // フレーム設定値が変更されたか否かを判断するための変数と定数を宣言および初期化
        private const uint FrameLengthMaxValue = 258;                             // 最大値
        private const uint FrameLengthMinValue = 10;                              // 最小値
        /// <summary>
        /// Last accepted frame length, compared with the typed text to detect a change and written
        /// back on range errors; it starts equal to the spin box's initial 258 and is read again
        /// from the spin box on Load.
        /// </summary>
        private decimal  decFrameLenOldVal = FrameLengthMaxValue;                 // 変更前値

        public MOD_GRE_FuncCodeControl listFunCode;
        private System.Windows.Forms.Label lbFrame;
        /// <summary>
        /// Comparer passed to the list's Sort once the boundaries have been rewritten.
        /// </summary>
        private myCompare StartAddressCompare = new myCompare();
        public System.Windows.Forms.NumericUpDown spinFrame;
        private uint uimodel;

        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.Container components = null;

        public MOD_GRE_FrameControl()
        {
            // この呼び出しは、Windows.Forms フォーム デザイナで必要です。
            InitializeComponent();
        }

        /// <summary>
        /// Creates the function-code list for the given model and adds it to panel1; the
        /// parameterless constructor leaves listFunCode null, so SetPlcModelForListView and
        /// SetBoundary depend on this one.
        /// </summary>
        public MOD_GRE_FrameControl(uint uimodel):this()
        {
            this.uimodel = uimodel;
            listFunCode = new MOD_GRE_FuncCodeControl(this.uimodel,false);
            this.panel1.Controls.Add(listFunCode);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MOD_GRE_FrameControl));
            this.lbFrame = new System.Windows.Forms.Label();
            this.spinFrame = new System.Windows.Forms.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.spinFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // lbFrame
            // 
            this.lbFrame.AccessibleDescription = ((string)(resources.GetObject("lbFrame.AccessibleDescription")));
            this.lbFrame.AccessibleName = ((string)(resources.GetObject("lbFrame.AccessibleName")));
            this.lbFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbFrame.Anchor")));
            this.lbFrame.AutoSize = ((bool)(resources.GetObject("lbFrame.AutoSize")));
            this.lbFrame.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbFrame.Dock")));
            this.lbFrame.Enabled = ((bool)(resources.GetObject("lbFrame.Enabled")));
            this.lbFrame.Font = ((System.Drawing.Font)(resources.GetObject("lbFrame.Font")));
            this.lbFrame.Image = ((System.Drawing.Image)(resources.GetObject("lbFrame.Image")));
            this.lbFrame.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbFrame.ImageAlign")));
            this.lbFrame.ImageIndex = ((int)(resources.GetObject("lbFrame.ImageIndex")));
            this.lbFrame.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbFrame.ImeMode")));
            this.lbFrame.Location = ((System.Drawing.Point)(resources.GetObject("lbFrame.Location")));
            this.lbFrame.Name = "lbFrame";
            this.lbFrame.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbFrame.RightToLeft")));
            this.lbFrame.Size = ((System.Drawing.Size)(resources.GetObject("lbFrame.Size")));
            this.lbFrame.TabIndex = ((int)(resources.GetObject("lbFrame.TabIndex")));
            this.lbFrame.Text = resources.GetString("lbFrame.Text");
            this.lbFrame.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbFrame.TextAlign")));
            this.lbFrame.Visible = ((bool)(resources.GetObject("lbFrame.Visible")));
            // 
            // spinFrame
            // 
            this.spinFrame.AccessibleDescription = ((string)(resources.GetObject("spinFrame.AccessibleDescription")));
            this.spinFrame.AccessibleName = ((string)(resources.GetObject("spinFrame.AccessibleName")));
            this.spinFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("spinFrame.Anchor")));
            this.spinFrame.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("spinFrame.Dock")));
            this.spinFrame.Enabled = ((bool)(resources.GetObject("spinFrame.Enabled")));
            this.spinFrame.Font = ((System.Drawing.Font)(resources.GetObject("spinFrame.Font")));
            this.spinFrame.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("spinFrame.ImeMode")));
            this.spinFrame.Location = ((System.Drawing.Point)(resources.GetObject("spinFrame.Location")));
            this.spinFrame.Maximum = new System.Decimal(new int[] {
            ((int)FrameLengthMaxValue),         // 最大値
            0,                                  // フレーム長設定値エディットボックスに
            0,                                  // 最大値258を指定する
            0});
            this.spinFrame.Minimum = new System.Decimal(new int[] {
            ((int)FrameLengthMinValue),         // 最小値10
            0,
            0,
            0});
            this.spinFrame.Name = "spinFrame";
            this.spinFrame.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("spinFrame.RightToLeft")));
            this.spinFrame.Size = ((System.Drawing.Size)(resources.GetObject("spinFrame.Size")));
            this.spinFrame.TabIndex = ((int)(resources.GetObject("spinFrame.TabIndex")));
            this.spinFrame.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("spinFrame.TextAlign")));
            this.spinFrame.ThousandsSeparator = ((bool)(resources.GetObject("spinFrame.ThousandsSeparator")));
            this.spinFrame.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("spinFrame.UpDownAlign")));
            this.spinFrame.Value = new System.Decimal(new int[] {
            ((int)FrameLengthMaxValue),         // 最大値を
            0,                                  // フレーム長初期値として
            0,                                  // エディットボックスに指定する
            0});
            this.spinFrame.Visible = ((bool)(resources.GetObject("spinFrame.Visible")));
            this.spinFrame.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spinFrame_KeyDown);
            this.spinFrame.Leave += new System.EventHandler(this.spinFrame_Leave);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = ((string)(resources.GetObject("panel1.AccessibleDescription")));
            this.panel1.AccessibleName = ((string)(resources.GetObject("panel1.AccessibleName")));
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
            this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
            this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
            this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
            this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            // 
            // MOD_GRE_FrameControl
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.spinFrame);
            this.Controls.Add(this.lbFrame);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MOD_GRE_FrameControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.MOD_GRE_FrameControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spinFrame)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public void SetPlcModelForListView(uint uimodel)
        {
            this.uimodel = uimodel;
            // The stored uimodel is also read later by SetBoundary, for the model bit check and
            // for the form used to refresh the list.
            listFunCode.SetPlcModelForListView(uimodel);
        }

        private void spinFrame_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Parses the typed text rather than Value; empty, negative or non-numeric text
                // throws and is caught below, which leaves the accepted value and the list
                // untouched.
                uint uival = uint.Parse(spinFrame.Text);
                // フレーム設定値が変更されていない場合は処理なし
                if (uival == decFrameLenOldVal)
                {
                    // Rewriting the text turns input such as "0258" into "258" without
                    // recalculating anything.
                    spinFrame.Text = uival.ToString();
                }
                // フレーム設定値が指定範囲外にある場合はエラーメッセージ表示
                // 値を変更前の値に戻す
                else if (uival < FrameLengthMinValue || FrameLengthMaxValue < uival)
                {
                    ShowRangeError(FrameLengthMinValue.ToString(), FrameLengthMaxValue.ToString());
                    spinFrame.Text = decFrameLenOldVal.ToString();
                    spinFrame.Value = decFrameLenOldVal;
                }
                // 変更する場合はフレーム設定値を変更
                else
                {
                    //
                    // スピンボタンの値ではなく、入力値をチェックして
                    // 変更しているかどうかを判断する
                    //
                    SetBoundary(spinFrame.Value);
                    // Recorded only after SetBoundary has run, so typing the same length again
                    // counts as unchanged.
                    decFrameLenOldVal = spinFrame.Value;
                }
            }
            catch (FormatException)
            {}
            catch (OverflowException)
            {}
        }

        // 各ファンクションコードの読み出し/書き込み領域の境界値を計算する
        public void SetBoundary(decimal decFrameLen)
        {
            MOD_GRE_FuncItem lv;
            // Each pass removes the head entry and appends it again after updating it, so after
            // nSize passes every entry has been visited once and the order is back to where it
            // started.
            int nSize = this.listFunCode.m_ListView.Count;
            // Cleared when any entry already has code 0x81 or 0x01, so the read-only pair below is
            // added only when neither exists.
            bool bAddReadOnly = true;
            for (int i = 0; i < nSize; i++)
            {
                lv = (MOD_GRE_FuncItem)this.listFunCode.m_ListView[0];
                this.listFunCode.m_ListView.RemoveAt(0);
                switch (lv.uiDevCode)
                {
                    case 0x80:
                        // The decimal is divided before the cast, so the fraction is dropped
                        // afterwards: length 258 gives 125 * 16 = 2000 and length 11 gives 1.5,
                        // then 1, then 16; the write boundary is then capped at 800.
                        lv.uiWriteBoundary = (uint)((spinFrame.Value - 8) / 2 ) * 16;

                        if (lv.uiWriteBoundary > 100 * 8)
                        {
                            lv.uiWriteBoundary = 100 * 8;
                        }
                        lv.uiReadBoundary = (uint)((spinFrame.Value - 8) / 2 ) * 16;
                        break;
                    case 0x81:
                        lv.uiReadBoundary = (uint)((spinFrame.Value - 8) / 2 ) * 16;
                        bAddReadOnly = false;
                        break;
                    case 0x00:
                        // Here the cast comes first and the division is integer division: length
                        // 258 gives 250 / 2 = 125, capped to 100 for writes, and length 11 gives 3
                        // / 2 = 1.
                        lv.uiWriteBoundary = (uint)(spinFrame.Value - 8) / 2;

                        if (lv.uiWriteBoundary > 100)
                        {
                            lv.uiWriteBoundary = 100;
                        }
                        lv.uiReadBoundary = (uint)(spinFrame.Value - 8) / 2;
                        break;
                    case 0x01:
                        lv.uiReadBoundary = (uint)(spinFrame.Value - 8) / 2;
                        bAddReadOnly = false;
                        break;
                }
                this.listFunCode.m_ListView.Add(lv);
            }
            // Only when bit value 2 of the model is clear and no 0x81 or 0x01 entry was found, two
            // read-only entries are appended: address 0, range 0x10000, write function and write
            // boundary 0, and read boundaries computed as above.
            if ((this.uimodel & 2) == 0)
            {
                if (bAddReadOnly)
                {
                    lv.uiDevCode = 0x81;
                    lv.uiAddress = 0;
                    lv.uiRange = 0x10000;
                    lv.uiReadFunc = 2;
                    lv.uiReadBoundary = (uint)((spinFrame.Value - 8) / 2) * 16;
                    lv.uiWriteFunc = 0;
                    lv.uiWriteBoundary = 0;
                    this.listFunCode.m_ListView.Add(lv);

                    lv.uiDevCode = 0x01;
                    lv.uiAddress = 0;
                    lv.uiRange = 0x10000;
                    lv.uiReadFunc = 4;
                    lv.uiReadBoundary = (uint)(spinFrame.Value - 8) / 2;
                    lv.uiWriteFunc = 0;
                    lv.uiWriteBoundary = 0;
                    this.listFunCode.m_ListView.Add(lv);
                }
            }
            // Sorted only after every entry and any appended pair are in place; the list is then
            // refreshed through a new form built with the current model.
            this.listFunCode.m_ListView.Sort(this.StartAddressCompare);

            MOD_GRE_FuncCodeForm ifcf = new MOD_GRE_FuncCodeForm(this.uimodel,false,null);
            listFunCode.UpdateListView(ifcf);
        }
        
        private void MOD_GRE_FrameControl_Load(object sender, System.EventArgs e)
        {
            // Aligns the change baseline with the value the spin box holds once the control has
            // loaded.
            decFrameLenOldVal = spinFrame.Value;
        }

        private void spinFrame_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter が押されたら拾い上げる
            if(e.KeyCode == Keys.Return)
            {
                // Enter commits the value the same way leaving the box does.
                spinFrame_Leave(sender, e);
            }
        }

        private void ShowRangeError(string strMin, string strMax)
        {
            // The resource name is built from the runtime type's namespace, here
            // "BradeVel.Drivers.MOD_GRE.MOD_GRE_String".
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(string.Format("{0}.MOD_GRE_String", this.GetType().Namespace), System.Reflection.Assembly.GetExecutingAssembly());
            // The limits, for example 10 and 258, are formatted into the range text, which is then
            // inserted into the second message line.
            string strRange = string.Format(resources.GetString("RangeFormat"), strMin, strMax);
            MessageBox.Show(this, resources.GetString("MsgRange1") + "\n" + string.Format(resources.GetString("MsgRange2"), strRange),
                            resources.GetString("TitleRange"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
