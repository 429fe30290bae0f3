// Stand-in for Odin Inspector/Serializer (Sirenix): the ScriptableObject base that Odin serializes.
// Not Odin's code.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject { }
}
