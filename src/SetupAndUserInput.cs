using UnityEngine;

namespace Player
{
    public class SetupAndUserInput : MonoBehaviour
    {
        /// <summary>The aim button is held.</summary>
        public bool Fire2Press;
    }
}
