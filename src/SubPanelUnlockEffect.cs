/*
 * Plays the area-unlock animation: a world-map icon fades and grows while the background fades
 * out, then the panel hides itself. Init picks the icon sprite for the next area, DoBeforeShow
 * resets alpha, scale and particles, and WaitAndHide waits until the stage-select scene stops
 * refreshing before starting UnlockEffect. UnlockEffect runs three per-frame coroutines side by
 * side and polls their done flags, so the panel hides only after the slowest one finishes.
 */
using UnityEngine;
using System.Collections;

public class SubPanelUnlockEffect : SubPanelBasic
{
	public float first_delay =1f;
	public float map_icon_alpha_redeuce = 0.1f;
	public float map_icon_scale_up_value = 0.1f;
	public float map_icon_scale_up_max = 10f;
	public float background_alpha_redeuce = 0.1f;
	
	public GameObject mapIcon;
	public GameObject background;
	public GameObject particleEffect;
		
	public static SubPanelUnlockEffect instance = null;
	
	private static Object resourceData;
	public static SubPanelUnlockEffect GetInstace()
	{
		if( instance == null )
		{
			if( resourceData == null)
			{
				resourceData = Resources.Load("panels/SubPanelUnlockEffect", typeof(SubPanelUnlockEffect));
			}
			instance = (Instantiate(resourceData) as SubPanelUnlockEffect);
		}
        
		return instance;
	}

	public static void Hide()
	{
        if( instance == null ) {return;}
        instance.HidePanel();
	}

	public void Init( int _nextArea ) {
		Debug.LogError(" SubPanelUnlockEffect, _nextArea:" + _nextArea );

		// Only areas 0 to 2 have a sprite; any other value keeps the previous sprite.
		if( _nextArea == 0 ) {
			mapIcon.transform.GetComponent<UISprite>().spriteName = "img_worldmap01";
		}
		else if( _nextArea == 1) {
			mapIcon.transform.GetComponent<UISprite>().spriteName = "img_worldmap02";
		}
		else if( _nextArea == 2) {
			mapIcon.transform.GetComponent<UISprite>().spriteName = "img_worldmap03";
		}
		mapIcon.transform.GetComponent<UISprite>().MakePixelPerfect();
	}
	
	public override void DoBeforeShow ()
	{
		mapIcon.GetComponent<UISprite>().alpha = 1;
		mapIcon.transform.localScale = Vector3.one;
		background.GetComponent<UISprite>().alpha = 1;
		particleEffect.SetActive (true);
	}
	
	public override void DoAfterHide ()
	{
	}
	
	public IEnumerator WaitAndHide() {
		while( StageSelectSceneManager.instance.bRefreshingSceneDoing ) {
			yield return null;
		}
		StartCoroutine (UnlockEffect ());
	}

	public IEnumerator UnlockEffect() {
		yield return new WaitForSeconds (first_delay);
		// State is reset again after the delay, so the animation starts from alpha 1 and scale 1
		// whatever happened during the wait.
		mapIcon.GetComponent<UISprite>().alpha = 1;
		mapIcon.transform.localScale = Vector3.one;
		background.GetComponent<UISprite>().alpha = 1;
		particleEffect.SetActive (true);
		StartCoroutine (mapIconAlpha ());
		StartCoroutine (mapIconScaleUp ());
		StartCoroutine (BgAlpha ());

		while( bMapIconAlphaDone == false || bMapIconScaleDone == false || bBgAlphaDone == false ) {
			yield return new WaitForSeconds ( 0.01f );
		}
		
		// The flags go back to false for the next run.
		bMapIconAlphaDone = false;
		bMapIconScaleDone = false;
		bBgAlphaDone = false;

		HidePanel ();

	}
	
	bool bMapIconAlphaDone = false;
	public IEnumerator mapIconAlpha() {
		bool bLoop = true;
		bMapIconAlphaDone = false;
		
		while( bLoop ) {			
			// Alpha drops by a fixed step each frame; with 0.1 it reaches zero after about 10
			// frames.
			mapIcon.GetComponent<UISprite>().alpha -= map_icon_alpha_redeuce;
			if( mapIcon.GetComponent<UISprite>().alpha <= 0 ) {
				bLoop = false;
			}
			yield return null;
		}
		
		bMapIconAlphaDone = true;
	}
	
	bool bMapIconScaleDone = false;
	public IEnumerator mapIconScaleUp() {
		bMapIconScaleDone = false;
		bool bLoop = true;
		while( bLoop ) {
			// With the default values, scale grows from 1 in steps of 0.1 to 10, about 90 frames,
			// so this is normally the slowest of the three and sets when the panel hides.
			mapIcon.transform.localScale = new Vector3 ( mapIcon.transform.localScale.x + map_icon_scale_up_value , mapIcon.transform.localScale.y + map_icon_scale_up_value , 1 );
			
			if( mapIcon.transform.localScale.x >= map_icon_scale_up_max) {
				bLoop = false;
			}
			yield return null;
		}

		bMapIconScaleDone = true;
	}
	
	bool bBgAlphaDone = false;
	public IEnumerator BgAlpha() {
		bool bLoop = true;
		bBgAlphaDone = false;
		
		while( bLoop ) {
			background.GetComponent<UISprite>().alpha -= background_alpha_redeuce;
			if( background.GetComponent<UISprite>().alpha <= 0 ) {
				// Alpha is held at 0 and the particles are switched off once the background has
				// fully faded.
				background.GetComponent<UISprite>().alpha = 0;
				particleEffect.SetActive( false );
				bLoop = false;
			}
			yield return null;
		}
		
		bBgAlphaDone = true;
	}
}
