using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// A character that moves and aims in one call, for police driven by AICharacterControlPolice.
    /// </summary>
    public class ThirdPersonCharacterPolice : ThirdPersonCharacter
    {
        public void Move(Vector3 move, bool crouch, bool jump, float h, float v)
        {
            Move(move, crouch, jump);
            Aiming(h, v);
        }
    }
}
