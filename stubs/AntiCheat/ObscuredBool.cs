// Stand-in for Anti-Cheat Toolkit (Code Stage) ObscuredBool: a bool kept as it is (no obfuscation).
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool
	{
		readonly bool value;

		ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }
	}
}
