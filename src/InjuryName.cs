public enum InjuryName
{
    KneeContusion
}
