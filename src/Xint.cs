// Anti-cheat int, on the model of Xfloat: copies XOR-encoded with SecurityNumber.lKey.
public class Xint
{
	/// <summary>
	/// Three encoded copies of the value; Get returns the value that two of them agree on.
	/// </summary>
	long[] _encValue = new long[3];
	long _key;

	public Xint(int v) { Set(v); }

	public void Set(int v) {
		_key = SecurityNumber.lKey;
		for(int i = 0; i < 3; i++) _encValue[i] = v ^ _key;
	}

	public int Get() {
		// Any two matching copies win, so one altered copy is outvoted. If all three differ, the
		// mismatch is reported and -9999999 comes back.
		if(_encValue[0] == _encValue[1] || _encValue[0] == _encValue[2]) return (int)(_encValue[0] ^ _key);
		if(_encValue[1] == _encValue[2]) return (int)(_encValue[1] ^ _key);
		SecurityNumber.MemoryControlDetective();
		return -9999999;
	}

	public void Add(int v) { Set(Get() + v); }

	public override string ToString() { return Get().ToString(); }

	public static implicit operator int(Xint x) { return x.Get(); }
}
