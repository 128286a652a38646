namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// Saved in LaucherSettings.Status; nothing in the program reads a member of it yet.
    /// </summary>
    public class VersionStatus
    {
    }
}
