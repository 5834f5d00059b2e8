/*
 * Runs xUnit tests that get MOD_GRE pages from DriverProperty.NewGUI, fill or read the store for
 * the test's own id, and compare control values, list rows and summaries. The helpers find
 * controls by name through nested children, flatten each list row into a space-joined string, type
 * into a spin box's inner text box, and raise protected Leave or KeyDown handlers through
 * reflection. With parallel runs disabled, the static id counter and the modal warning boxes that
 * a timer closes don't collide between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.Interface;
using BradeVel.Drivers.MOD_GRE;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Pages come from DriverProperty as the example joins them; each test has a store of its own.
public class DriverTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the field initialiser takes ++lastId and the
	/// first test uses id 101.
	/// </summary>
	static uint lastId = 100;
	readonly DriverProperty drv = new DriverProperty();
	readonly uint id = ++lastId;
	Dictionary<string, string> Store { get { return drv.DriverAPIs(id); } }

	static T Find<T>(object page, string name) where T : Control
	{
		// Searches all nested controls and takes the first match; if no control has that name, the
		// index throws IndexOutOfRangeException.
		return (T)((Control)page).Controls.Find(name, true)[0];
	}
	static string[] Rows(object page)
	{
		// A row reads like "Coil 0 65536 1 736 15 736": name, address, range, read function, read
		// max, write function and write max.
		return Find<ListView>(page, "listView").Items.Cast<ListViewItem>()
			.Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
	}
	static string[] Devices(object page)
	{
		return Find<ComboBox>(page, "cbDevice").Items.Cast<string>().ToArray();
	}
	// Creates the control as showing it would, so that its Load runs before any typing.
	static MOD_GRE_FrameControl Shown(MOD_GRE_FrameControl frame)
	{
		frame.CreateControl();
		return frame;
	}
	// Types into the spin box's own text box, as a person would; its Text setter would clamp the value.
	static void Type(NumericUpDown spin, string text)
	{
		// Single throws unless the spin box holds exactly one text box child.
		spin.Controls.OfType<TextBox>().Single().Text = text;
	}
	// Raises the spin box's own Leave or KeyDown event, as focus or a key would.
	static void Raise(Control control, string method, EventArgs e)
	{
		// Picks the non-public Control method by name and by the exact runtime type of e, so
		// OnLeave takes EventArgs and OnKeyDown takes KeyEventArgs; the virtual call reaches
		// overrides and the handlers they raise.
		typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
	}
	/// <summary>
	/// These are the expected rows for model 0 at frame length 100; the read-only Input and Input
	/// register show write function 0 and write max 0.
	/// </summary>
	static readonly string[] Rows100 = { "Coil 0 65536 1 736 15 736", "Input 0 65536 2 736 0 0", "Input register 0 65536 4 46 0 0", "Holding register 0 65536 3 46 16 46" };

	[Fact]
	public void IdentityAndInquiry()
	{
		Store["[node],model"] = "2";
		Assert.Equal("MOD_GRE", drv.GetPropertyName(id));
		Assert.Equal("Modbus", drv.GetPropertyMakerName(id));
		Assert.Equal(2u, drv.InQuiry(id, "[node],model"));
		// A key missing from the store inquires as 0.
		Assert.Equal(0u, drv.InQuiry(id, "[node],none"));
	}

	[Fact]
	public void PortPageIsUdpAndSavesAcceptedValuesAndRollsBackTheRest()
	{
		// The value is set before the page is created, so the first load shows 30 rather than the
		// control default.
		Store["[lan],timeout"] = "30";
		IDriverControl page = drv.NewGUI(id, "guiportlan");
		page.DoDataExchange(false);
		NumericUpDown timeout = Find<NumericUpDown>(page, "udTimeout"), retry = Find<NumericUpDown>(page, "udRetry"), txWait = Find<NumericUpDown>(page, "udTxWait");
		Assert.Equal(30, timeout.Value);
		Assert.Equal(1024, Find<NumericUpDown>(page, "udMyPort").Minimum);
		Assert.Equal(5000, txWait.Maximum);

		timeout.Value = 20;
		retry.Value = 255;
		txWait.Value = 4000;
		page.DoDataExchange(true);
		// Each set types over-limit or unparsable text (200, 6000, "-" and empty); every save must
		// leave the store at the last accepted 20, 255 and 4000.
		foreach (string[] textsOverLimit in new[] { new[] { "200", "300", "6000" }, new[] { "1000", "1000", "10000" }, new[] { "", "-", "" } })
		{
			Type(timeout, textsOverLimit[0]);
			Type(retry, textsOverLimit[1]);
			Type(txWait, textsOverLimit[2]);
			page.DoDataExchange(true);
			Assert.Equal(new[] { "20", "255", "4000" }, new[] { Store["[lan],timeout"], Store["[lan],retry"], Store["[lan],txwait"] });
		}
	}

	[Fact]
	public void PortSummary()
	{
		Store["[lan],timeout"] = "50";
		Store["[lan],myport"] = "2000";
		// No page is opened here; the summary lists the mode first, then the stored values, with
		// defaults retry=2, txwait=0 and portauto=0 for keys not set.
		Assert.Equal("mode=UdpAdmit, [lan],portauto=0, [lan],myport=2000, [lan],timeout=50, [lan],retry=2, [lan],txwait=0", drv.GetPropertySummary(id, "[lan,summary]"));
	}

	[Fact]
	public void NodePageLoadsModelAndLengthSavesLengthAndSummarizes()
	{
		Store["[node],model"] = "0";
		Store["[node],framelen"] = "100";
		IDriverControl page = drv.NewGUI(id, "guimachinelan");
		page.DoDataExchange(false);
		Assert.Equal(Rows100, Rows(page));

		Find<NumericUpDown>(page, "spinFrame").Value = 200;
		page.DoDataExchange(true);
		Assert.Equal("200", Store["[node],framelen"]);
		// The node summary holds only framelen, and an unknown summary key gives null.
		Assert.Equal("[node],framelen=200", drv.GetPropertySummary(id, "[node,summary]"));
		Assert.Null(drv.GetPropertySummary(id, "[device,summary]"));
	}

	[Fact]
	public void AcceptedLengthRecomputesBoundariesAddsReadOnlyEntriesAndSorts()
	{
		MOD_GRE_FrameControl frame = Shown(new MOD_GRE_FrameControl(0));
		frame.spinFrame.Value = 100;
		// Leaving the spin box accepts the length and recomputes the rows.
		Raise(frame.spinFrame, "OnLeave", EventArgs.Empty);
		Assert.Equal(Rows100, Rows(frame));

		frame.spinFrame.Value = 258;
		// Return accepts 258 and changes the maxima, for example coil read 2000 and holding
		// register write 100.
		Raise(frame.spinFrame, "OnKeyDown", new KeyEventArgs(Keys.Return));
		Assert.Equal(new[] { "Coil 0 65536 1 2000 15 800", "Input 0 65536 2 2000 0 0", "Input register 0 65536 4 125 0 0", "Holding register 0 65536 3 125 16 100" }, Rows(frame));
	}

	[Fact]
	public void CompareGivesOppositeSignsForSwappedCodes()
	{
		myCompare compare = new myCompare();
		foreach (uint[] codes in new[] { new uint[] { 0x81, 0x82 }, new uint[] { 0x7F, 0x80 } })
		{
			MOD_GRE_FuncItem x = new MOD_GRE_FuncItem { uiDevCode = codes[0] }, y = new MOD_GRE_FuncItem { uiDevCode = codes[1] };
			// Swapping the arguments must flip the sign, or give 0 both ways; the pairs sit on
			// each side of 0x80.
			Assert.Equal(-Math.Sign(compare.Compare(x, y)), Math.Sign(compare.Compare(y, x)));
		}
	}

	[Fact]
	public void ModelWithBit1SetKeepsOnlyTheDefaultEntries()
	{
		MOD_GRE_FrameControl frame = Shown(new MOD_GRE_FrameControl(0));
		// Model 2 has bit 1 set, so after the recompute the read-only entries are not added and
		// only the two defaults remain.
		frame.SetPlcModelForListView(2);
		frame.spinFrame.Value = 100;
		Raise(frame.spinFrame, "OnLeave", EventArgs.Empty);
		Assert.Equal(new[] { "Coil 0 65536 1 736 15 736", "Holding register 0 65536 3 46 16 46" }, Rows(frame));
	}

	[Fact]
	public void LengthOutOfRangeWarnsAndRollsBackAndTextThatDoesNotParseIsIgnored()
	{
		MOD_GRE_FrameControl frame = Shown(new MOD_GRE_FrameControl(0));
		frame.spinFrame.Value = 100;
		Raise(frame.spinFrame, "OnLeave", EventArgs.Empty);

		int warnings = 0;
		// The WinForms timer still ticks while the modal warning runs its message loop; every 200
		// ms it closes each open form and counts it, so exactly one warning is expected.
		Timer closer = new Timer { Interval = 200 };
		closer.Tick += (sender, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().ToArray()) { box.Close(); warnings++; } };
		closer.Start();
		Type(frame.spinFrame, "300");
		Raise(frame.spinFrame, "OnLeave", EventArgs.Empty);
		closer.Stop();
		Assert.Equal(1, warnings);
		// An out-of-range 300 is rejected, and both the text and the value roll back to 100.
		Assert.Equal("100", frame.spinFrame.Text);
		Assert.Equal(100, frame.spinFrame.Value);

		Type(frame.spinFrame, "x");
		Raise(frame.spinFrame, "OnLeave", EventArgs.Empty);
		// Text that doesn't parse is left as typed and the rows stay at Rows100.
		Assert.Equal("x", frame.spinFrame.Text);
		Assert.Equal(Rows100, Rows(frame));
	}

	[Fact]
	public void DevicePagesListTheirGroupsDevices()
	{
		IDriverControl bit = drv.NewGUI(id, "guibitdevice"), word = drv.NewGUI(id, "guiworddevice"), system = drv.NewGUI(id, "guisystemdevice");
		bit.DoDataExchange(false);
		word.DoDataExchange(false);
		system.DoDataExchange(false);
		Assert.Equal(new[] { "Coil", "Input" }, Devices(bit));
		Assert.Equal(new[] { "Holding register", "Input register" }, Devices(word));
		// Only guibitdevice filters on 0x80 set, so the system group lists the same devices as the
		// word group.
		Assert.Equal(Devices(word), Devices(system));

		Store["[node],model"] = "2";
		// Reloading rebuilds the list from the new model 2, which drops the read-only Input
		// register.
		word.DoDataExchange(false);
		Assert.Equal(new[] { "Holding register" }, Devices(word));
		// Group names are matched case-sensitively, and an unknown group also gives null.
		Assert.Null(drv.NewGUI(id, "guiBitDevice"));
		Assert.Null(drv.NewGUI(id, "guinodevice"));
	}

	[Fact]
	public void DevicePageSavesAndLoadsDeviceAndAddress()
	{
		IDriverControl page = drv.NewGUI(id, "guibitdevice");
		page.DoDataExchange(false);
		// Index 1 of the bit list is Input, code 0x81, so it saves as "129".
		Find<ComboBox>(page, "cbDevice").SelectedIndex = 1;
		Find<NumericUpDown>(page, "udAddress").Value = 100;
		page.DoDataExchange(true);
		Assert.Equal("129", Store["[device],devcode"]);
		Assert.Equal("100", Store["[device],address"]);

		IDriverControl again = drv.NewGUI(id, "guibitdevice");
		again.DoDataExchange(false);
		// The new page finds the stored 129 in its list and selects Input.
		Assert.Equal("Input", Find<ComboBox>(again, "cbDevice").Text);
		Assert.Equal(100, Find<NumericUpDown>(again, "udAddress").Value);
	}
}
