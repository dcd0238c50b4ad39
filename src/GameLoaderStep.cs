/// <summary>
/// The steps of GameLoader in the order it walks them: handlers advance with "+= 1" (or "+= 2" to
/// skip a wait step), so each wait step follows the step that starts it.
/// </summary>
public enum GameLoaderStep
{
    LoadAPIs,
    LoadAPIsWait,
    ReadServerDateTime,
    WaitingServerDateTime,
    ReadMasterListVersions,
    ReadMasterListVersionsWait,
    ReadMasterListCatalogs,
    ReadMasterListCatalogsWait,
    UserDataManager,
    UserDataManagerWait,
    InitAppPrices,
    CheckSyncUser,
    CheckSyncUserWait,
    GenerateUserEmblem,
    GenerateUserEmblemWait,
    ValidatePlayers,
    CreateUICachedPlayers,
    CreatePlayerShirtTexture,
    CreatePlayerShirtTextureWait,
    UpdateShirtTexture,
    CreateGoalKeeperShirtTexture,
    CreateGoalKeeperShirtTextureWait,
    UpdateGoalKeeperShirtTexture,
    SetCurrentBall,
    CheckPlayersConsistency,
    LoadingStartupGifts,
    StartupGiftsWaiting,
    CheckStartRewards,
    LoadStadiumScene,
    LoadingFinished
}
