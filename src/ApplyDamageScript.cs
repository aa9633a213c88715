using UnityEngine;

namespace ET
{
    public enum DamageType
    {
        Explosion
    }

    /// <summary>Takes the damage that reaches this body off its Health.</summary>
    public class ApplyDamageScript : MonoBehaviour
    {
        public void ApplyDamage(float damage, Vector3 hitDirection, Vector3 hitPoint, float force, DamageType damageType)
        {
            GetComponent<Health>().ApplyDamage(damage);
        }
    }
}
