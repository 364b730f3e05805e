/// <summary>
/// Integer result codes, grouped by number range: -1 for unknown, 99 and 100 to 170 for
/// maintenance, authentication, version and account conditions, the 600s for update failures, the
/// 700s for gameplay and social actions, 5001 to 5013 for payment checks, 6001 to 6006 and 6600 for
/// error levels and play checks, 9000 for messages, and 10000 up for request and connection
/// conditions.
/// </summary>
public class ERR
{
    /// <summary>
    /// UNKNOWN is the only negative code, so it can never equal any numbered result.
    /// </summary>
    public const int UNKNOWN	= -1;
    public const int MESSAGE	= 9000;

    public const int ERR_MAINTENANCE        = 99;

    /// <summary>
    /// Codes 100 to 112 run without gaps; the later account-level codes jump to 140, 151, 152, 160
    /// and 170.
    /// </summary>
    public const int AUTH_ERROR             = 100;
    public const int WRONG_REQUEST          = 101;
    public const int AUTHCHECK_ERROR        = 102;
    public const int SERVER_UPDATED         = 103;
    public const int LOW_CLIENTVERSION		= 104;
    public const int CONNECT_ERROR			= 105;   
    public const int WRONG_UID              = 106;
    public const int WRONG_COMMAND			= 107;
	public const int INTERNAL_ERROR			= 108;
	public const int INIT_ERROR				= 109;
	public const int KAKAOAUTH_ERROR		= 110;
	public const int WEMADEAUTH_ERROR		= 111;
	public const int VALVOTO_BLOCKEDUSER		= 112;
	public const int GAMELOCK_ERROR			= 140;
	public const int PAYMENT_VERIFY_ERROR	= 151;
	public const int PAYMENT_UPDATE_ERROR	= 152;
	public const int SIGNATURE_ERROR		= 160;
	public const int RESTRICT_ACCOUNT       = 170;

	public const int UPDATE_ERROR			= 600;
    public const int UPDATE_ERROR_SENDGOLDGIFT = 601;
    
    /// <summary>
    /// GAME_ERROR heads the 700 block; the specific codes start at 720 and step by tens per topic:
    /// 72x life and items, 73x currency, 75x life messages, 76x gifts, then invite, event and
    /// cross-game codes.
    /// </summary>
    public const int GAME_ERROR             = 700;
    
    public const int LIFE_ERROR				= 720;
	public const int ITEMID_ERROR			= 721;
	public const int LIFECOUNT_ERROR		= 722;
	public const int COINCOUNT_ERROR		= 723;
    public const int ITEMLEVEL_ERROR        = 725;
	public const int NOT_ENOUGH_MONEY_ERROR	= 731;
	public const int NOT_ENOUGH_GOLD_ERROR	= 732;
	public const int LIFESENDTIME_ERROR		= 750;
	public const int LIFEMSGCODE_ERROR		= 751;
	public const int WINSENDLIFEMSG_ERROR	= 752;
    public const int GOLDGIFTCODE_ERROR     = 760;
    public const int SENDGOLDGIFT_ERROR     = 761;

    public const int INVITE_ERROR           = 780;

    public const int EVENT_ERROR = 790;

    public const int COGAME_ERROR = 795;
    public const int COGAMETIME_ERROR = 796;

    public const int PAYMENTERR_WRONGPACKAGENAME		= 5001;
	public const int PAYMENTERR_WRONGPURCHASESTATE		= 5002;
	public const int PAYMENTERR_WRONGPRODUCTID			= 5003;
	public const int PAYMENTERR_ORDERIDDUPLICATED		= 5004;
	public const int PAYMENTERR_ADDLOG					= 5005;
	public const int PAYMENTERR_UPDATEGOLD				= 5006;
	public const int PAYMENTERR_COMPLETE				= 5007;
	public const int PAYMENTERR_WRONGPURCHASETIME		= 5008;
	public const int PAYMENTERR_GIFTGOLD				= 5009;
	public const int PAYMENTERR_CANCELEDPURCHASESTATE	= 5010;
	public const int PAYMENTERR_REFUNDEDPURCHASESTATE	= 5011;
	public const int PAYMENTERR_DOUBLECANCELED			= 5012;
	public const int PAYMENTERR_SUSPICIOUSBADUSER		= 5013;

	/// <summary>
	/// ERRLEVEL_NOTICE shares 6006 with ERRLEVEL_6, so a switch over these constants can hold only
	/// one case label for that number.
	/// </summary>
	public const int ERRLEVEL_1				= 6001;
	public const int ERRLEVEL_2				= 6002;
	public const int ERRLEVEL_3				= 6003;
	public const int ERRLEVEL_4				= 6004;
	public const int ERRLEVEL_5				= 6005;
	public const int ERRLEVEL_6				= 6006;
	public const int ERRLEVEL_NOTICE		= 6006;
	public const int BADPLAY				= 6600;

    /// <summary>
    /// Every code from 10000 up belongs to this group of six, since all other codes are at most
    /// 9000.
    /// </summary>
    public const int EMPTY_DATA             = 10000;
    public const int REQUEST_TIMEOUT        = 10001;
    public const int MISSMATCH_SECURYTY     = 10002;
    public const int TOO_MANY_REQUEST       = 10003;
	public const int DISCONNECT				= 10004;
	public const int KAKAO_INIT_ERR			= 10005;
}
