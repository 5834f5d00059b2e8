using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.MOD_GRE
{
    /// <summary>
    /// Node page. It holds the frame length page for the node's PLC model.
    /// </summary>
    public class MOD_GRE_MachineControl : DriverControl
    {
        private MOD_GRE_FrameControl frameControl;

        public MOD_GRE_MachineControl()
        {
            InitializeComponent();

            // NewGUI sets DriverAPIs only after this, so the model is asked for by the latest ID.
            frameControl = new MOD_GRE_FrameControl(DriverProperty.DrvProperty.InQuiry(DriverProperty.DriverID_Native, "[node],model"));
            frameControl.Dock = DockStyle.Fill;
            this.Controls.Add(frameControl);
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            // 
            // MOD_GRE_MachineControl
            // 
            this.Name = "MOD_GRE_MachineControl";
            this.Size = new System.Drawing.Size(520, 240);
        }
        #endregion

        // ウィンドウとプロパティの間のデータ転送を行います。
        // Loading also rebuilds the list for the stored model and recomputes it for the loaded length.
        public override uint DoDataExchange(bool bSave)
        {
            DDX_Text(bSave, frameControl.spinFrame, "[node],framelen");
            if (bSave == false)
            {
                frameControl.SetPlcModelForListView(DriverProperty.DrvProperty.InQuiry(DriverProperty.DriverID_Native, "[node],model"));
                frameControl.SetBoundary(frameControl.spinFrame.Value);
            }
            return 0;
        }
    }
}
