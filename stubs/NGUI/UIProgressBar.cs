// Stand-in for NGUI (Tasharen) UIProgressBar: a bar (here a scroll bar) whose alpha is stored.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float alpha = 1f;
}
