// Stand-in for Unity Standard Assets' ThirdPersonCharacter: the character that the AI control moves; the scripts only switch it on and off.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
    }
}
