// Stands in for the Prime31 plug-ins; src/ only imports the namespace.
namespace Prime31
{
}
