/// <summary>
/// Command name constants; each value must stay exactly as written to match what uses it.
/// </summary>
public class COMM
{
	public const string	KAKAO_LOGINCHECK		= "kakao_loginCekck";
	public const string	KAKAO_LOGIN				= "kakao_login";
	public const string	KAKAO_LOGOUT			= "kakao_logout";
	public const string	RESTART					= "RESATART";
	public const string	SERVER_CHECK			= "server_check";
}
