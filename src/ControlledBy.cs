public enum ControlledBy
{
    Player,
    USER_CONTROL = Player
}
