namespace zenvoRia.Common
{
    /// <summary>
    /// A banner shown across applications; written as XML to a file named by its key.
    /// </summary>
    public class BannerNotification
    {
        public string Key { get; set; }
    }
}
