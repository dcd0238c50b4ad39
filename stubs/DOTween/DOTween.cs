// Stands in for DOTween (DG.Tweening). src/ only imports the namespace (EmblemItem, EmblemLabel) and calls
// no tween, so the namespace is all there is.
namespace DG.Tweening
{
}
