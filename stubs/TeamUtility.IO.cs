// Replacement for an input asset's namespace, not the asset: SceneManagerCharSelect names
// TeamUtility.IO and calls nothing in it.
namespace TeamUtility.IO
{
}
