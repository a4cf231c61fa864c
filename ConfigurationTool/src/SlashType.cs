namespace TalvoNix.ConfigurationTool
{
    /// <summary>
    /// The kind of slash Utils.AdjustPath writes: Back gives "\", Forward gives "/".
    /// </summary>
    public enum SlashType
    {
        Back,
        Forward
    }
}
