namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// The proxy part of LaucherSettings, saved with it by XmlSerializer.
    /// </summary>
    public class Proxy
    {
        public bool UseSystemProxy { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
    }
}
