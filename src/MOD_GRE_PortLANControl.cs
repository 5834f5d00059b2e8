/*
 * Adapts the base LAN port settings panel to UDP only. The constructor fixes the mode to UdpAdmit,
 * limits the transmit wait to 0–5000 and limits the local port to 1024–65535. DoDataExchange moves
 * the auto-port flag, local port, timeout, retry count and transmit wait between the controls and
 * the "[lan]" keys, in that order, using the base DDX helpers and the direction set by bSave. Each
 * numeric setter checks the control text first and falls back to the last accepted value on bad
 * text, and also on out-of-range values when saving. It then exchanges the value and records the
 * control value as the new fallback.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.MOD_GRE
{
    public class MOD_GRE_PortLANControl : PortLANControl
    {
        /// <summary>
        /// Fallback values used when control text is rejected; each is replaced by the control's
        /// value after every exchange.
        /// </summary>
        decimal decTimeoutOldVal = 10;
        decimal decRetryOldVal = 2;
        /// <summary>
        /// Starts at 0 because it has no initializer.
        /// </summary>
        decimal decTxWaitOldVal;
        
        // 必要なデザイン変数です。
        private System.ComponentModel.IContainer components = null;
        
        public MOD_GRE_PortLANControl()
        {
            // この呼び出しは、Windows.Forms フォーム デザイナで必要です。
            InitializeComponent();

            //----- 追加始め -----------------------
            // UDPの送信待ち時間の最大値を5000にする
            NumericUpDown udTxWait = (NumericUpDown)ControlGet("udTxWait");
            // The same 5000 limit is applied to typed text in SetTxWaitValue.
            udTxWait.Maximum = 5000;
            udTxWait.Minimum = 0;

            // TCP/UDPモードをUDP固定とする
            TcpMode = enMode.UdpAdmit;

            NumericUpDown udMyPort = (NumericUpDown)ControlGet("udMyPort");
            // Ports 0–1023 cannot be chosen.
            udMyPort.Minimum = 1024;
            udMyPort.Maximum = 65535;
            //----- 追加終り -----------------------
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MOD_GRE_PortLANControl));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MOD_GRE_PortLANControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        }

        #endregion

        // ウィンドウとプロパティの間のデータ転送を行います。
        // ** bSave **
        // データ転送の方向です。
        // true           ウィンドウ → プロパティ
        // false          ウィンドウ ← プロパティ
        // ** 戻り値 **
        // 0              正常
        public override uint DoDataExchange(
            bool bSave          // [in] データ転送の方向
        )
        {
            CheckPortAuto(bSave);
            SetPortNo(bSave);
            SetTimeoutValue(bSave);
            SetRetryValue(bSave);
            SetTxWaitValue(bSave);
            // Always returns 0; none of the setters reports a failure to the caller.
            return 0;
        }
        
        private void CheckPortAuto(bool bSave)
        {
            CheckBox ckAuto = (CheckBox)ControlGet("chAutoAlloc");
            DDX_Check(bSave, ckAuto, "[lan],portauto");
        }
        
        private void SetPortNo(bool bSave)
        {
            NumericUpDown udPortNo = (NumericUpDown)ControlGet("udMyPort");
            DDX_Text(bSave, udPortNo, "[lan],myport");
        }
        
        // タイムアウト値の設定
        private void SetTimeoutValue(bool bSave)
        {
            NumericUpDown udTimeout = (NumericUpDown)ControlGet("udTimeout");

            // Text longer than three characters, or text that isn't a number, is replaced by the
            // last accepted value.
            uint uiTimeout;
            // Text longer than three characters or not a non-negative integer reverts in either
            // direction, but the 1–127 range is checked only when saving; for example "200" on
            // save reverts to the previous value, initially 10.
            if(udTimeout.Text.Length <= 3 && uint.TryParse(udTimeout.Text, out uiTimeout))
            {
                if(bSave == true && (1 > uiTimeout || uiTimeout > 127))
                {
                    udTimeout.Text = decTimeoutOldVal.ToString();
                    udTimeout.Value = decTimeoutOldVal;
                }
            }
            else
            {
                udTimeout.Text = decTimeoutOldVal.ToString();
                udTimeout.Value = decTimeoutOldVal;
            }

            DDX_Text(bSave, udTimeout, "[lan],timeout");
            // Taken after the exchange, so when loading, the value read from the property becomes
            // the fallback.
            decTimeoutOldVal = udTimeout.Value;
        }

        // リトライ数 の設定
        private void SetRetryValue(bool bSave)
        {
            NumericUpDown udRetry = (NumericUpDown)ControlGet("udRetry");

            uint uiRetry;
            // Same rule as the timeout, with a 0–255 range on save and a starting fallback of 2.
            if(udRetry.Text.Length <= 3 && uint.TryParse(udRetry.Text, out uiRetry))
            {
                if(bSave == true && (0 > uiRetry || uiRetry > 255))
                {
                    udRetry.Text = decRetryOldVal.ToString();
                    udRetry.Value = decRetryOldVal;
                }
            }
            else
            {
                udRetry.Text = decRetryOldVal.ToString();
                udRetry.Value = decRetryOldVal;
            }

            DDX_Text(bSave, udRetry, "[lan],retry");
            decRetryOldVal = udRetry.Value;
        }

        // 送信待ち 時間の設定
        private void SetTxWaitValue(bool bSave)
        {
            NumericUpDown udTxWait = (NumericUpDown)ControlGet("udTxWait");

            uint uiTxWait;
            // Four characters are allowed so that 5000 fits; "5001" passes the length check but
            // reverts on save, and "12345" always reverts.
            if(udTxWait.Text.Length <= 4 && uint.TryParse(udTxWait.Text, out uiTxWait))
            {
                if(bSave == true && (0 > uiTxWait || uiTxWait > 5000))
                {
                    udTxWait.Text = decTxWaitOldVal.ToString();
                    udTxWait.Value = decTxWaitOldVal;
                }
            }
            else
            {
                udTxWait.Text = decTxWaitOldVal.ToString();
                udTxWait.Value = decTxWaitOldVal;
            }

            DDX_Text(bSave, udTxWait, "[lan],txwait");
            decTxWaitOldVal = udTxWait.Value;
        }
    }
}
