namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// How a dialog of the program was closed.
    /// </summary>
    public enum DialogResult
    {
        OK,
        Cancel,
        Delete
    }
}
