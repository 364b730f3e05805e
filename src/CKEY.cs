/// <summary>
/// String constants that name the fields of data sent to and received from the game server, so
/// every sender and reader of a field uses one spelling. The first keys are readable words; most
/// are short codes of K plus three digits, kept in number blocks by purpose: K0xx for sign-in and
/// account data, then K099 and K100, K2xx for notification bodies, K50x for purchases, K51x for
/// privacy consent, K53x for the cross-game exchange and K9xx for events. Because each is const, a
/// changed value changes the key at every use, and it must still match the other side.
/// </summary>
public class CKEY
{
    /////////////////////////////////////////////////////////
    // 클라이언트 전송
    // 공통
    public const string USERID = "userid";
    public const string KAKAOTOKEN = "kakaotoken";
    public const string CLIENTVERSION = "clientversion";
    public const string FRIENDS = "friends";
    public const string DEVICENAME = "devicename";
    public const string OSINFO = "osinfo";
    public const string MACADDR = "macaddr";
    public const string APPID = "appid";
    public const string DEVICETOKEN = "devicetoken";
    public const string ACCESSTOKEN = "accesstoken";
    // signin.do
    public const string GAMESERVERURL = "gameserverurl";
    /// <summary>
    /// From here on the sign-in keys are codes rather than words; the codes are not numbered
    /// without gaps, since K005, K006 and K008 to K010 have no constant in this class.
    /// </summary>
    public const string NOTICEMSG = "K001";
    public const string PRICEDATA = "K002";
    public const string GAMEOPTION = "K003";
    public const string GAMENOTICE = "K004";
    public const string EXECARGS = "K007";
    public const string HIGHSCORE = "K011";
    public const string LIFE = "K012";
    public const string NEXTLIFETIME = "K013";
    public const string EXP = "K014";
    public const string LEVEL = "K015";
    public const string MONEY = "K016";
    public const string GOLD = "K017";
    public const string RECENTSCORE = "K019";
    public const string BUYITEM = "K020";
    public const string PLAYITEM = "K021";
    public const string S_KEY = "K022";
    public const string S_CODE = "K023";
    public const string PLAYSCORE = "K024";
    public const string PLAYMONEY = "K025";
    public const string RANDOM = "K026";
    public const string LEVELBONUS = "K027";
    public const string LIFECOUNT = "K031";
    public const string COINCOUNT = "K032";
    public const string IDLIST = "K034";
    public const string COUPONURL = "K035";
    public const string GIFTGOLD = "K035";
    public const string GOLDGIFTLIST = "K036";
    public const string GOLDGIFTCODE = "K037";
    public const string SYSTEMGIFTLIST = "K038";
    public const string SYSTEMGIFTCODE = "K039";
    public const string FRIENDID = "K042";
    public const string MSGCODE = "K043";
    public const string NEXTSENDLIFETIME = "K045";
    public const string PLAYRESULT = "K046";
    public const string RESETLEFTTIME = "K047";
    public const string EVENTDATAS = "K048";
    public const string FRDATAS = "K050";
    public const string MESSAGECOUNT = "K060";
    public const string MESSAGES = "K061";
    public const string MSGTEXT = "K062";
    public const string INVITEDCOUNT = "K063";
    public const string INVITEREWARD = "K064";
    public const string WINNING = "K065";
    public const string INVITEPOPUPTEXT = "K066";
    public const string RCMCLIENTVER = "K070";
    public const string RCMCLIENTMSG = "K071";
    public const string RESETRECORDMSG = "K072";
    public const string LASTWEEKSCORE = "K073";
    public const string CHECKPLAY = "K084";
    public const string BADPLAY = "K085";


    /// <summary>
    /// K099 and K100 stand apart from the K0xx run, which otherwise ends at K085.
    /// </summary>
    public const string KAKAOMSGCNT = "K099";
    public const string PREMIUMLIFECNT = "K100";

    // NOTIFY BODY
    public const string NOTIFY_MSGLIST = "K200";
    /// <summary>
    /// The four CHANGED_ keys follow NOTIFY_MSGLIST directly, so all notification-body keys stay
    /// inside K200 to K204.
    /// </summary>
    public const string CHANGED_LIFE = "K201";
    public const string CHANGED_EXP = "K202";
    public const string CHANGED_MONEY = "K203";
    public const string CHANGED_GOLD = "K204";
    // 재화 구매
    // 재화 구매 요청
    public const string SIGNEDDATA = "K501";
    public const string SIGNATURE = "K502";
    public const string OK_ORDERIDLIST = "K503";
    public const string FAILED_PAYMENTDATA = "K504";
    // 최근 재화 구매 요청 건
    public const string TRANSACTIONDATA = "K505";
    public const string TRANSACTIONID = "K506";
    public const string TRANSACTIONRESULT = "K507";

    // 개인정보보호 확인
    public const string AGREED = "K510";
    public const string COACC = "K511";

    // 월드 쿠키 교환
    public const string COGAMETODAYINFO = "K530";
    /// <summary>
    /// K534 has no constant here, so COGAMEREQCOUNT at K535 breaks the run from K530.
    /// </summary>
    public const string COGAMEDATALIST = "K531";
    public const string COGAMEID = "K532";
    public const string COGAMEDATA = "K533";
    public const string COGAMEREQCOUNT = "K535";

    // 이벤트 
    public const string EVTCODE = "K901";
    public const string EVTVALUE = "K902";
    public const string EVTRESULT = "K903";
    public const string EVTREWARD = "K904";
    public const string EVENTMODE = "K910";
    public const string EVENTPOPUP = "K911";
    public const string EVENTID = "K912";
}
