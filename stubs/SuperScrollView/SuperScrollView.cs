// Stands in for SuperScrollView (the scroll-view plug-in); src/ only imports the namespace.
namespace SuperScrollView
{
}
