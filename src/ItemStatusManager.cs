/// <summary>
/// The runner's timed in-stage items (BIG, BOOSTER, MAGNET) and the shield and potion boosters
/// chosen before the stage.
/// </summary>
public class ItemStatusManager
{
	public bool isShield;
	public bool isPotion;

	ItemStatus _booster;
	ItemStatus _big;
	ItemStatus _magnet;

	public void StartBooster( float sec_p ) { _booster = StartItem( _booster, sec_p ); }
	public void StartBig( float sec_p ) { _big = StartItem( _big, sec_p ); }
	public void StartMagnet( float sec_p ) { _magnet = StartItem( _magnet, sec_p ); }

	ItemStatus StartItem( ItemStatus item_p, float sec_p )
	{
		if( item_p == null ) return new ItemStatus( sec_p );
		item_p.StartItem( sec_p );
		return item_p;
	}

	public void StopAllInGameItems()
	{
		_booster = _big = _magnet = null;
	}

	bool IsOn( ItemStatus item_p ) { return item_p != null && !item_p.IsEnd(); }

	public bool IsBooster() { return IsOn( _booster ); }
	public bool IsBig() { return IsOn( _big ); }
	public bool IsMagnet() { return IsOn( _magnet ); }
	public bool IsShield() { return isShield; }
	public bool IsPotion() { return isPotion; }
}
