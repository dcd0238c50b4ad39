public enum ControllerType
{
    LOCAL
}
