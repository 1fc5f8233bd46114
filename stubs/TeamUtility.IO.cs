// Replacement for an input asset's namespace, not the asset: SceneManagerCharSelect names
// TeamUtility.IO and calls nothing in it, and a namespace needs one type to exist.
namespace TeamUtility.IO
{
	internal class NamespaceHolder
	{
	}
}
