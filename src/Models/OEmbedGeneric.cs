/*
 * Carries the fields shared by every oEmbed reply; the typed reply classes derive from it, and
 * ConvertToTypeObject returns a plain instance for an unrecognized type.
 */
using OEmbedAuto.Models;
using System;

namespace OEmbedAuto.Models
{
    public class OEmbedGeneric
    {
        public string Type { get; set; }
        public string Version { get; set; }
        public string Title { get; set; }
        public string Author_name { get; set; }
        public Uri Author_url { get; set; }
        public string Provider_name { get; set; }
        public Uri Provider_url { get; set; }
        /// <summary>
        /// Not nullable, so a reply without cache_age leaves it at 0.
        /// </summary>
        public long Cache_age { get; set; }
        public Uri Thumbnail_url { get; set; }
        public int? Thumbnail_width { get; set; }
        public int? Thumbnail_height { get; set; }
    }
}
