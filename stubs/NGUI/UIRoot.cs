// Stand-in for NGUI (Tasharen) UIRoot: the root of a UI hierarchy (a type only).
using UnityEngine;

public class UIRoot : MonoBehaviour { }
