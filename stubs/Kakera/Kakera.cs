// Stands in for Kakera's Unimgpicker (image picker plug-in); src/ only imports the namespace.
namespace Kakera
{
}
