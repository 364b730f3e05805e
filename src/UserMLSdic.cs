/*
 * Persistent singleton that turns each friend's "MLS" entry into absolute times, keyed by friend
 * ID and then by index. Init builds the table once from GAME_DATA.friendDatas. GetMLS looks up one
 * time and returns 0 for an unknown friend or index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserMLSdic : MonoBehaviour
{
    public static UserMLSdic instance;

	Dictionary<string, Dictionary<string, int>> userTimeDic;

	bool bInitOnce = false;


	// Use this for initialization
	void Start () {
		// The first instance survives scene loads; any later copy destroys its own object.
		if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
	}

	// 처음에만 호출된다
	public void Init() {
		// Later calls return at once, so friends added after the first Init get no entry.
		if(bInitOnce) return;
		bInitOnce = true;
		
		userTimeDic = new Dictionary<string, Dictionary<string, int>>();

		//각 유저별 Index별 Time 을 설정한다.
		//MLS : "1:0,2:20,3:40"

		//현재 friend를 기준으로 한다. 

		foreach( KeyValuePair<string, P_FriendData> p in GAME_DATA.friendDatas )
		{
			 Dictionary<string, int>timeData = new Dictionary<string, int>();
			P_FriendData fd = p.Value;
			if(fd.ext != null  &&  fd.ext.ContainsKey("MLS") ) {
				string strMLS =string.Empty;
				fd.ext.TryGetValue("MLS", out strMLS);
				string[] _mls = strMLS.Split(',');
				foreach( string _index in _mls ) {
					string [] _lifeTime = _index.Split(':') ;
					//1:100 , 즉 1번째는 100초후에 생성된다.
					//이것을 절대값으로 변경한다. 즉 realtimeSinceStartup에 더한다.
					int _time = int.Parse(_lifeTime[1]) + (int) Time.realtimeSinceStartup;
					timeData.Add(_lifeTime[0],  _time);
				}
			}

			// A friend without MLS still gets an empty table, so GetMLS returns 0 for them without
			// logging an error.
			userTimeDic.Add(p.Key, timeData);
		}
	
	}



    /// <summary>
    /// Init must have run first, since userTimeDic is created there.
    /// </summary>
    private int GetMLS(string userID, string strIndex)
    {		
		if(!userTimeDic.ContainsKey(userID)) {
			Debug.LogError( " GetMLS error, user not found, id=" + userID);
			return 0;
		}
		
		Dictionary<string, int> dic = userTimeDic[userID];
		if( dic.ContainsKey(strIndex) ) {
			return dic[strIndex];
		}
		
        return 0;
    }

}
