// Stand-in for Stan's Assets (Android Native) GooglePlayResult and GP_AdvertisingIdLoadResult: call results.
public class GooglePlayResult
{
	public GooglePlayResult(bool succeeded) { IsSucceeded = succeeded; }

	public bool IsSucceeded { get; private set; }
}

public class GP_AdvertisingIdLoadResult : GooglePlayResult
{
	public string id = "";

	public GP_AdvertisingIdLoadResult(bool succeeded) : base(succeeded) { }
}
