// Stand-in for the HMI editor's driver SDK (BradeVel.BaseClasses.EditDriver), which belongs to the
// editor and can't be had. It holds only what the MOD_GRE driver and the example call: one property
// store per driver id, and the page base classes that exchange their controls with that store.
using System.Collections.Generic;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.Interface;

namespace BradeVel.BaseClasses.EditDriver.Interface
{
	public interface IDriverControl
	{
		uint DoDataExchange(bool bSave);
		object GetSummary();
	}
}

namespace BradeVel.BaseClasses.EditDriver
{
	public enum enMode { TcpAdmit, UdpAdmit }

	public class DriverProperty
	{
		static Dictionary<uint, Dictionary<string, string>> stores = new Dictionary<uint, Dictionary<string, string>>();

		public Dictionary<string, string> DriverAPIs(uint DriverID)
		{
			if (!stores.ContainsKey(DriverID)) stores[DriverID] = new Dictionary<string, string>();
			return stores[DriverID];
		}
		public virtual IDriverControl NewGUI(uint DriverID, string Group) { return null; }
		public virtual uint InQuiry(uint DriverID, string Key)
		{
			string strValue;
			uint uiValue;
			if (DriverAPIs(DriverID).TryGetValue(Key, out strValue) && uint.TryParse(strValue, out uiValue)) return uiValue;
			return 0;
		}
		public virtual object GetPropertySummary(uint DriverID, string strKey) { return null; }
		public virtual object GetPropertyName(uint DriverID) { return null; }
		public virtual object GetPropertyMakerName(uint DriverID) { return null; }
	}

	public class DriverControl : UserControl, IDriverControl
	{
		public Dictionary<string, string> DriverAPIs;
		public string Group;
		List<string> touched = new List<string>();

		public virtual uint DoDataExchange(bool bSave) { return 0; }
		public virtual object GetSummary()
		{
			touched.Clear();
			DoDataExchange(false);
			return string.Join(", ", touched);
		}
		public Control ControlGet(string name) { return Controls[name]; }
		public void DDX_Text(bool bSave, Control control, string key)
		{
			string strValue;
			if (bSave) DriverAPIs[key] = control.Text;
			else if (DriverAPIs.TryGetValue(key, out strValue))
			{
				if (control is NumericUpDown) ((NumericUpDown)control).Value = decimal.Parse(strValue);
				else control.Text = strValue;
			}
			touched.Add(key + "=" + control.Text);
		}
		public void DDX_Check(bool bSave, CheckBox control, string key)
		{
			string strValue;
			if (bSave) DriverAPIs[key] = control.Checked ? "1" : "0";
			else if (DriverAPIs.TryGetValue(key, out strValue)) control.Checked = strValue == "1";
			touched.Add(key + "=" + (control.Checked ? "1" : "0"));
		}
	}

	public class PortLANControl : DriverControl
	{
		public enMode TcpMode;

		public PortLANControl()
		{
			string[] names = { "udMyPort", "udTimeout", "udRetry", "udTxWait" };
			string[] texts = { "Own port", "Timeout", "Retry", "Send wait" };
			decimal[] values = { 0, 10, 2, 0 };
			Controls.Add(new CheckBox { Name = "chAutoAlloc", Text = "Assign the port automatically", Location = new System.Drawing.Point(8, 8), AutoSize = true });
			for (int i = 0; i < names.Length; i++)
			{
				Controls.Add(new Label { Text = texts[i], Location = new System.Drawing.Point(8, 40 + 28 * i), AutoSize = true });
				Controls.Add(new NumericUpDown { Name = names[i], Maximum = 65535, Value = values[i], Location = new System.Drawing.Point(120, 38 + 28 * i) });
			}
		}
		public override object GetSummary()
		{
			return "mode=" + TcpMode + ", " + base.GetSummary();
		}
	}
}
