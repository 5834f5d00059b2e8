// Example that does the HMI editor's part: it loads the MOD_GRE driver, fills driver 1's store
// from key=value arguments, and shows each named page in a dialog. OK saves the page and prints
// the store and both summaries.
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.Interface;
using BradeVel.Drivers.MOD_GRE;

static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		DriverProperty drv = new DriverProperty();
		Console.WriteLine("{0} ({1})", drv.GetPropertyName(1), drv.GetPropertyMakerName(1));
		foreach (string arg in args)
		{
			int eq = arg.IndexOf('=');
			if (eq > 0)
			{
				drv.DriverAPIs(1)[arg.Substring(0, eq)] = arg.Substring(eq + 1);
				continue;
			}
			IDriverControl page = drv.NewGUI(1, arg);
			if (page == null)
			{
				Console.WriteLine("{0}: no page", arg);
				continue;
			}
			page.DoDataExchange(false);
			Form dlg = new Form { Text = arg, Width = 560, Height = 360 };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			((Control)page).Dock = DockStyle.Fill;
			dlg.Controls.Add((Control)page);
			dlg.Controls.Add(ok);
			dlg.Controls.Add(cancel);
			if (dlg.ShowDialog() != DialogResult.OK) continue;
			page.DoDataExchange(true);
			foreach (var entry in drv.DriverAPIs(1)) Console.WriteLine("{0} = {1}", entry.Key, entry.Value);
			Console.WriteLine("[lan,summary]: {0}", drv.GetPropertySummary(1, "[lan,summary]"));
			Console.WriteLine("[node,summary]: {0}", drv.GetPropertySummary(1, "[node,summary]"));
		}
	}
}
