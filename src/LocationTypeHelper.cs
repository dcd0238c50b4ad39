public static class LocationTypeHelper
{
    /// <summary>
    /// The name that keys a location's texts and images, e.g. "Backyard".
    /// </summary>
    public static string GetLocationTypeName(LocationType locationType)
    {
        return locationType.ToString();
    }
}
