namespace SubtitlesReader_VideoPlayer
{
    /// <summary>
    /// A playlist entry: Tag is the display name the list box shows, Value the full path or link.
    /// </summary>
    public class Item
    {
        public string Tag;
        public string Value;
        public override string ToString()
        {
            return Tag;
        }
    }
}
