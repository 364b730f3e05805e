using UnityEngine;

/// <summary>
/// The equipped pet, built by StageManager from Resources/Pet. It follows the runner; its skill
/// fires through Player.CheckPetSkillActive.
/// </summary>
public class Pet : MonoBehaviour
{
	public static Pet instance;

	public string skillCode;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		transform.position = Player.instance.transform.position + new Vector3( -1.5f, 1.5f, 0 );
	}
}
