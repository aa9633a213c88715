// Stand-in for the UI tween TweenScale, which can't be had here: the game only switches it on and
// off, and nothing is drawn.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
}
