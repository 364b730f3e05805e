// Stand-in for Stan's Assets SA.Common.Pattern.Singleton<T>: the one T, made on first use on a new GameObject
// named after T that outlives scene loads. Both the Instance and the older lower-case instance accessor exist.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T made;

		public static T Instance
		{
			get
			{
				if (made == null)
				{
					made = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(made.gameObject);
				}
				return made;
			}
		}

		public static T instance { get { return Instance; } }
	}
}
