/*
 * Holds per-segment settings for a multi-path movement: one MoveSequencePath child per segment,
 * plus parallel lists of durations, easing type and amount, a time-priority flag and an end
 * message, all addressed by the same index. Every getter and setter first creates its list if it
 * is null. It then pads the list with defaults (0, NONE, false, empty string) up to the index, so
 * reading an unset segment grows the list instead of failing. Path lists grow differently: new
 * segments are cloned from an existing path object and parented under this object at the local
 * origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveSequence : MonoBehaviour {

    public List<MoveSequencePath> paths;
    public List<float> moveSeconds;

    public enum EASING
    {
        NONE,   //안함
        IN,     //속도: 느림 ->빠름
        OUT,    //속도: 빠름 ->느림
        INOUT,  //속도: 느림 ->빠름 ->느림
    };
    public List<EASING> easingType;
    public List<float> easing;     //easing (0~1)  -> 0.2이면 전체구간의 20% 기간변 적용
    
    public List<bool> timePriority;


    //끝나면 보내는 메시지
    public List<string> endMessages;

    public void CheckPath(int index_p)
    {
        // Appends clones of the last path until index_p is valid. For example, with 2 paths and
        // index_p 4, three clones are added, each named path4. At least one path must already
        // exist.
        while (paths.Count <= index_p)
        {
            MoveSequencePath path = Instantiate(paths[paths.Count - 1]) as MoveSequencePath;
            path.name = "path" + index_p;
            path.transform.parent = gameObject.transform;
            path.transform.localPosition = Vector3.zero;
            paths.Add(path);
        }
    }
        
    public void InsertPath(int index_p)
    {
        // Clones the last path and inserts it at index_p, shifting later paths up by one. index_p
        // must be between 0 and Count, inclusive.
        MoveSequencePath path = Instantiate(paths[paths.Count - 1]) as MoveSequencePath;
        path.name = "path" + index_p;
        path.transform.parent = gameObject.transform;
        path.transform.localPosition = Vector3.zero;
        paths.Insert(index_p, path);
    }
    
    public void SetPath(int index_p, List<Vector3> path_p)
    {
        // Grows the list like CheckPath but clones the first path instead, then replaces that
        // segment's point list with path_p.
        while (paths.Count <= index_p)
        {
            MoveSequencePath path = Instantiate(paths[0]) as MoveSequencePath;
            path.name = "path" + index_p;
            path.transform.parent = gameObject.transform;
            path.transform.localPosition = Vector3.zero;
            paths.Add(path);
        }
        paths[index_p].path = path_p;
    }

    public float GetMoveSeconds(int index_p)
    {
        if (moveSeconds == null)
        {
            moveSeconds = new List<float>();
        }
        // Pads with 0 seconds so that index_p is valid. For example, with 2 entries and index 4,
        // three zeros are added and 0 is returned.
        while (index_p >= moveSeconds.Count)
        {
            moveSeconds.Add(0f);
        }

        return moveSeconds[index_p];
    }
    public void SetMoveSeconds(int index_p, float sec_p)
    {
        if (moveSeconds == null)
        {
            moveSeconds = new List<float>();
        }
        while (index_p >= moveSeconds.Count)
        {
            moveSeconds.Add(0f);
        }

        moveSeconds[index_p] = sec_p;
    }

    public float GetEasing(int index_p)
    {
        if (easing == null)
        {
            easing = new List<float>();
        }
        while (index_p >= easing.Count)
        {
            easing.Add(0.0f);
        }

        return easing[index_p];
    }

    
    public EASING GetEasingType(int index_p)
    {
        if (easingType == null)
        {
            easingType = new List<EASING>();
        }
        while (index_p >= easingType.Count)
        {
            easingType.Add(EASING.NONE);
        }

        return easingType[index_p];
    }
    
    public void SetEasing(int index_p, EASING easingType_p, float easing_p)
    {
        if (easing == null)
        {
            easing = new List<float>();
        }
        while (index_p >= easing.Count)
        {
            easing.Add(0.0f);
        }


        // The amount and type lists are padded separately, so they may differ in length before
        // this call. Afterwards both cover index_p.
        easing[index_p] = easing_p;

        if (easingType == null)
        {
            easingType = new List<EASING>();
        }
        while (index_p >= easingType.Count)
        {
            easingType.Add(EASING.NONE);
        }


        easingType[index_p] = easingType_p;
    }

    public bool GetTimePriority(int index_p)
    {
        if (timePriority == null)
        {
            timePriority = new List<bool>();
        }
        while (index_p >= timePriority.Count)
        {
            timePriority.Add(false);
        }

        return timePriority[index_p];
    }
    public void SetTimePriority(int index_p, bool timePriority_p)
    {
        if (timePriority == null)
        {
            timePriority = new List<bool>();
        }
        while (index_p >= timePriority.Count)
        {
            timePriority.Add(false);
        }

        timePriority[index_p] = timePriority_p;
    }

    //endmessages
    public string GetEndMessage(int index_p)
    {
        if (endMessages == null)
        {
            endMessages = new List<string>();
        }
        while (index_p >= endMessages.Count)
        {
            endMessages.Add(string.Empty);
        }

        return endMessages[index_p];
    }

    public void SetEndMessage(int index_p, string endMessage_p)
    {
        if (endMessages == null)
        {
            endMessages = new List<string>();
        }

        while (index_p >= endMessages.Count)
        {
            endMessages.Add(string.Empty);
        }

        endMessages[index_p] = endMessage_p;
    }
}
