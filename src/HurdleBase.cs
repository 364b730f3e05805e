/// <summary>
/// A FieldObject with a status and empty virtual handlers named for FieldCollider's enter and exit
/// messages.
/// </summary>
public class HurdleBase : FieldObject
{
	public const string PLAYER_BODYNAME = "PlayerBody";

	public enum TYPE
	{
		IDLE,
		START,
		DIE
	}

	public TYPE status;

	public virtual void OnEnterFieldCollider( FieldCollider.TYPE type_p )
	{
	}

	public virtual void OnExitFieldCollider( FieldCollider.TYPE type_p )
	{
	}
}
