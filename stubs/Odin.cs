// Stand-in for the Odin serializer (Sirenix): the base class and the attribute, as markers only.
namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class OdinSerializeAttribute : System.Attribute { }
}
