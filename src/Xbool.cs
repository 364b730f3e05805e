// Anti-cheat bool, kept as an Xint.
public class Xbool
{
	Xint _value;

	public Xbool(bool v) { _value = new Xint(v ? 1 : 0); }

	public static implicit operator bool(Xbool x) { return x._value.Get() != 0; }
}
