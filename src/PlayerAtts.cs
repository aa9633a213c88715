using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// What the player carries: throwable bags, the first of them the grenades, and ammo bags, the
    /// second of them the missiles.
    /// </summary>
    public class PlayerAtts : MonoBehaviour
    {
        public List<ThrowableBag> throwableBag = new List<ThrowableBag>();
        public List<AmmoBag> ammoBag = new List<AmmoBag>();
    }
}
