using UnityEngine;

/// <summary>
/// A body's health. It dies once, when health runs out, and hands the death to the level: an
/// enemy's adds a kill and wins the level at the target, the player's loses it.
/// </summary>
public class Health : MonoBehaviour
{
    public float health = 100;
    public bool die;

    public void ApplyDamage(float damage)
    {
        health -= damage;
        if (health > 0 || die)
            return;
        die = true;

        ScriptManager manager = FindObjectOfType<ScriptManager>();
        if (!manager)
            return;
        if (CompareTag("Player"))
            manager.LevelFailed();
        else if (++manager.killCount == manager.totalKillCount)
            manager.LevelComplete();
    }
}
