namespace TalvoNix.ConfigurationTool
{
    /// <summary>
    /// Registry view flags of the access mask passed to RegOpenKeyEx (KEY_WOW64_32KEY,
    /// KEY_WOW64_64KEY).
    /// </summary>
    public enum RegSAM
    {
        WOW64_64Key = 0x0100,
        WOW64_32Key = 0x0200
    }
}
