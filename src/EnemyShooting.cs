using UnityEngine;

/// <summary>The enemy's gunfire, which ChangeShootingPoint switches on and off.</summary>
public class EnemyShooting : MonoBehaviour
{
}
