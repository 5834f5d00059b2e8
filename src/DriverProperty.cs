/*
 * Supplies the MOD_GRE driver's configuration controls by group name, summary text and a localized
 * name and maker name read from embedded resources. NewGUI is the central factory:
 * GetPropertySummary builds a control through it and asks that control for its summary, and each
 * NewGUI call stores the driver ID in a shared static field.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.Interface;

namespace BradeVel.Drivers.MOD_GRE
{
	/// <summary>
	/// DriverProperty 有關驅動程式的内容
	/// </summary>
	public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
	{
		public static uint DriverID_Native;
		public static DriverProperty DrvProperty;
		public DriverProperty()
		{
			// Each construction replaces the static reference, so DrvProperty points at the most
			// recently created instance.
			DrvProperty = this;
		}
		public override IDriverControl NewGUI(uint DriverID, string Group)
		{
			DriverID_Native = DriverID;
			IDriverControl iDrv = null;
			// The bit, word and system device groups share one control type; an unmatched group,
			// including null, leaves iDrv null.
			if ( Group == "guiportlan" )    iDrv = new MOD_GRE_PortLANControl();
			else if ( Group == "guimachinelan" )  iDrv = new MOD_GRE_MachineControl();
			else if ( Group == "guibitdevice" ) iDrv = new MOD_GRE_DeviceControl();
			else if ( Group == "guiworddevice" ) iDrv = new MOD_GRE_DeviceControl();
			else if ( Group == "guisystemdevice" ) iDrv = new MOD_GRE_DeviceControl();

			// Returning early keeps the casts below from running on null; every control created
			// above must derive from DriverControl.
			if ( iDrv == null ) return null;
			(iDrv as DriverControl).DriverAPIs = DriverAPIs(DriverID);
			(iDrv as DriverControl).Group = Group;
			return iDrv;
		}
		public override uint InQuiry(uint DriverID,string Key)
		{
			return base.InQuiry (DriverID,Key);
		}
		public override object GetPropertySummary(uint DriverID,string strKey)
		{
			DriverControl iDrv = null;
			// Only these two summary keys map to a group; any other key yields null.
			switch (strKey)
			{
				case "[node,summary]":
					iDrv = NewGUI(DriverID,"guimachinelan") as DriverControl;
					break;
				case "[lan,summary]":
					iDrv = NewGUI(DriverID,"guiportlan") as DriverControl;
					break;
			}
			if ( iDrv == null ) return null;
			return iDrv.GetSummary();
		}
		public override object GetPropertyName(uint DriverID)
		{
			// 建立資源檔的物件
			string ResourceFileName = string.Format("{0}.MOD_GRE_String",this.GetType().Namespace);
			// The base name comes from the runtime type's namespace, giving
			// BradeVel.Drivers.MOD_GRE.MOD_GRE_String for this class, looked up in the executing
			// assembly.
			ResourceManager resManager = new ResourceManager(ResourceFileName,Assembly.GetExecutingAssembly());
			
			// 返回本地化資訊
			return resManager.GetString("Name");
		}
        public override object GetPropertyMakerName(uint DriverID)
        {
            // 建立資源檔的物件
            string ResourceFileName = string.Format("{0}.MOD_GRE_String", this.GetType().Namespace);
            ResourceManager resManager = new ResourceManager(ResourceFileName, Assembly.GetExecutingAssembly());

            // 返回本地化資訊
            return resManager.GetString("MakerName");
        }
	}
}
