/*
 * Tracks when a timed item effect ends, in scaled game time, and carries five float values for
 * callers.
 */
using UnityEngine;

public class ItemStatus {
	private float _timeItemEnd;
	public float[] values = new float[5];

	public ItemStatus(float sec_p) {
		_timeItemEnd = Time.time + sec_p;
	}
	
	/// <summary>
	/// Only ever extends the end time; a shorter duration leaves it as it is and returns false.
	/// </summary>
	public bool SetTime(float sec_p) {
		if(_timeItemEnd < Time.time + sec_p ) {
			_timeItemEnd = Time.time + sec_p;
			return true;
		}
		return false;
	}	

	public void StartItem(float sec_p) {
		if(_timeItemEnd < Time.time + sec_p ) {
			_timeItemEnd = Time.time + sec_p;
		}
	}

	public bool IsEnd() {
		if(_timeItemEnd < Time.time) {
			return true;
		}
		return false;
	}
}
