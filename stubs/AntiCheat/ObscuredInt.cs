// Stand-in for Anti-Cheat Toolkit (Code Stage) ObscuredInt: an int kept as it is (no obfuscation).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.value + 1); }

		public override string ToString() { return value.ToString(); }
	}
}
