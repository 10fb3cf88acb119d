namespace ResourceCrypto
{
    /// <summary>
    /// The library hides its exception texts; they are not decoded here, so a text names only the
    /// id of the resource it stands for.
    /// </summary>
    internal static class ResourceDecryptor
    {
        internal static string LoadResourceString(int id)
        {
            return "ElriNia resource string " + id;
        }
    }
}
