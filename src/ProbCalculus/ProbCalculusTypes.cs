/*
 * Booster pack tiers and quality tiers, each with Common as its 0 value.
 */
namespace ProbCalculus
{
    public enum BoosterPackType
    {
        Common,
        Silver,
        Gold
    }

    public enum QualityType
    {
        Common,
        Rare,
        Epic,
        Legend
    }
}
