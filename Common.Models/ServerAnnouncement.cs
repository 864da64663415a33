namespace Common.Models
{
    /// <summary>
    /// Url holds the detail link, while Title is the short text shown.
    /// </summary>
    public class ServerAnnouncement
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { set; get; }

        /// <summary>
        /// 标签
        /// </summary>
        public string Title { set; get; }

        /// <summary>
        /// 详细
        /// </summary>
        public string Url { set; get; }
    }
}
