/*
 * Keeps a touch bubble reference; EndTalk hides the whole bubble object.
 */
using UnityEngine;

public class UITalkBubble : MonoBehaviour
{
	public GameObject touchBubble;

	public void EndTalk()
	{
		gameObject.SetActive( false );
	}
}
