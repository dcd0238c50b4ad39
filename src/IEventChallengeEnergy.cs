/// <summary>
/// An event played with energies: GetEnergies is the most it holds, GetEnergyTimeRecover the
/// seconds to recover one.
/// </summary>
public interface IEventChallengeEnergy
{
    int GetEnergies();
    int GetEnergyTimeRecover();
}
