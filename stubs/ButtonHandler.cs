// Stand-in for the on-screen button of the cross-platform input, which can't be had here: it keeps
// whether the button is held.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour
    {
        public bool pressed;

        public void SetUpState() => pressed = false;
    }
}
