// Stand-in for the Spine runtime for Unity (Esoteric Software). The game's code names the namespace
// Spine.Unity in a using but uses none of its types, so this only makes the namespace exist.
namespace Spine.Unity
{
    internal static class SpineRuntime { }
}
