using UnityEngine;

/// <summary>
/// A star that flies from the pickup point to the HUD counter, which then pulses.
/// </summary>
public class UIStarEffect : MonoBehaviour
{
	Vector3 _from;
	Vector3 _to;
	float _rate = -1;

	void Start()
	{
		if( _rate < 0 ) gameObject.SetActive( false );
	}

	public void StartEffect( Vector3 from_p, Vector3 to_p )
	{
		_from = from_p;
		_to = to_p;
		_rate = 0;
		transform.position = from_p;
		gameObject.SetActive( true );
	}

	void Update()
	{
		// 0.5 seconds of flight.
		_rate += Time.deltaTime * 2;
		if( _rate < 1 )
		{
			transform.position = _from + ( _to - _from ) * _rate;
			return;
		}
		_rate = -1;
		gameObject.SetActive( false );
		UIMainGame.instance.PlayGetStarUIEffect();
	}
}
