/*
 * Stores one segment's point list for MoveSequence.
 */
using UnityEngine;
using System.Collections.Generic;

//MoveSequence.cs에서 사용
public class MoveSequencePath : MonoBehaviour {
    public List<Vector3> path;
}
