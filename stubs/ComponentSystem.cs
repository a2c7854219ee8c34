// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the component system's namespace, which the files import and take nothing from here.
namespace Ans.ComponentSystem
{
}
