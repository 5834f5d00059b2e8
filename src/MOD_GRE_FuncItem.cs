namespace BradeVel.Drivers.MOD_GRE
{
	/// <summary>
	/// One function code entry: a device code, its address range, and the read and write function
	/// with the most that one frame carries.
	/// </summary>
	public struct MOD_GRE_FuncItem
	{
		public uint uiDevCode;
		public uint uiAddress;
		public uint uiRange;
		public uint uiReadFunc;
		public uint uiReadBoundary;
		public uint uiWriteFunc;
		public uint uiWriteBoundary;
	}
}
