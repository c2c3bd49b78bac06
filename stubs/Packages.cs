// Stand-ins for the small renderer-effect, asset and Unity packages src uses: plain components that
// only keep what is set (nothing is rendered, printed or navigated). Each class says what it stands in for.
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    // Stand-in for the Post Processing Stack's PostProcessLayer: src only switches it on and off.
    public class PostProcessLayer : MonoBehaviour
    {
    }
}

namespace UnityEngine.AI
{
    // Stand-in for Unity's NavMeshAgent: src only imports UnityEngine.AI, so this just gives the namespace a type.
    public class NavMeshAgent : Behaviour
    {
    }
}

namespace UnityEngine.Pool
{
    // Stand-in for Unity's ObjectPool<T>: src only imports UnityEngine.Pool, so this just gives the namespace a type.
    public class ObjectPool<T> where T : class
    {
    }
}

// Stand-in for the PSX retro-look camera effect (PSXEffects): src only switches it on and off.
public class PSXEffects : MonoBehaviour
{
}

namespace Kino
{
    // Stand-in for Kino's DigitalGlitch image effect: keeps the glitch intensity set.
    public class DigitalGlitch : MonoBehaviour
    {
        public float _intensity;
    }

    // Stand-in for Kino's Tube (VHS look) image effect: src only switches it on and off.
    public class Tube : MonoBehaviour
    {
    }

    // Stand-in for Kino's Binary image effect: src only switches it on and off.
    public class Binary : MonoBehaviour
    {
    }
}

namespace LlockhamIndustries.Decals
{
    // Stand-in for the decal package's ParticleCollisionPrinter: src only switches it on and off.
    public class ParticleCollisionPrinter : MonoBehaviour
    {
    }
}

namespace PathCreation
{
    // Stand-in for the path-creation package's PathCreator: src only stores a reference to one.
    public class PathCreator : MonoBehaviour
    {
    }
}
