namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// One server entry, as WindowEditServer edits it.
    /// </summary>
    public class ServerClient
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string ConfigToken { get; set; }
        public int Port { get; set; }
        public int Timeout { get; set; }
        public int ReadWriteTimeout { get; set; }
    }
}
