// Stand-in for the SlimDX.Windows namespace: SlimEngine imports it (SceneObject.cs) but calls
// nothing from it. An assembly only has a namespace that holds a type, hence this empty one.
namespace SlimDX.Windows
{
	static class NamespaceHolder
	{
	}
}
