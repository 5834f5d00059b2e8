using System.Collections;
using System.Reflection;
using System.Resources;

namespace BradeVel.Drivers.MOD_GRE
{
    /// <summary>
    /// Function code form. It gives the names of the device codes that its PLC model has; the
    /// read-only codes 0x81 and 0x01 only where bit 1 of the model is clear.
    /// </summary>
    public class MOD_GRE_FuncCodeForm : System.Windows.Forms.Form
    {
        public ArrayList m_DevCodes = new ArrayList();
        private Hashtable m_DevNames = new Hashtable();

        public MOD_GRE_FuncCodeForm(uint uimodel, bool bEdit, ArrayList listItems)
        {
            InitializeComponent();
            ResourceManager resources = new ResourceManager(string.Format("{0}.MOD_GRE_String", this.GetType().Namespace), Assembly.GetExecutingAssembly());
            foreach (uint uiDevCode in new uint[] { 0x80, 0x81, 0x00, 0x01 })
            {
                if ((uiDevCode & 1) == 0 || (uimodel & 2) == 0)
                {
                    m_DevCodes.Add(uiDevCode);
                    m_DevNames[uiDevCode] = resources.GetString("Dev" + uiDevCode.ToString("X2"));
                }
            }
        }

        public string GetDevName(uint uiDevCode)
        {
            return (string)m_DevNames[uiDevCode];
        }

        #region Windows フォーム デザイナで生成されたコード
        private void InitializeComponent()
        {
            // 
            // MOD_GRE_FuncCodeForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 200);
            this.Name = "MOD_GRE_FuncCodeForm";
            this.Text = "Function code";
        }
        #endregion
    }
}
