namespace OEmbedAuto.Models
{
    /// <summary>
    /// ConvertToTypeObject switches on the Type string and does not use this enum.
    /// </summary>
    public enum OEmbedType
    {
        /// <summary>
        /// Represents a photo or image resource.
        /// </summary>
        Photo,
        /// <summary>
        /// Represents a video resource.
        /// </summary>
        Video,
        /// <summary>
        /// Represents a link to an HTML page.
        /// </summary>
        Link,
        /// <summary>
        /// An HTML fragment. Usually needed when two or more of the above types are combined, for example, a blog post with text and photos, or a video embed with HTML controls around it.
        /// </summary>
        Rich
    }
}
