using UnityEngine;

/// <summary>
/// Holds the enemy's shooting point, set in the scene, and hands it to the enemy's
/// ChangeShootingPoint when the enemy starts.
/// </summary>
public class ArmedEnemyShootingPoint : MonoBehaviour
{
    public Transform shootingPoint;

    void Start()
    {
        GetComponent<ChangeShootingPoint>().shootingPoint = shootingPoint;
    }
}
