/*
 * How UI particles are drawn: as billboards or stretched billboards.
 */
namespace UiParticles
{
    public enum UiParticleRenderMode
    {
        Billboard,
        StreachedBillboard
    }
}
