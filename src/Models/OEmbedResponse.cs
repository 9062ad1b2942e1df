/*
 * Receives the raw JSON of an oEmbed reply and turns it into the class that matches its type
 * string. The requester deserializes into this class first because the reply's type is known only
 * after parsing. ConvertToTypeObject then copies the shared fields plus the ones that type uses
 * into a new object. Nullable sizes let a reply without width or height deserialize, while the
 * typed classes use plain ints.
 */
using OEmbedAuto.Models;
using System;

namespace OEmbedAuto.Models
{
    public class OEmbedResponse : OEmbedGeneric
    {
        public Uri Url { get; set; }
        /// <summary>
        /// Nullable because link replies and some providers send no width or height; the typed
        /// classes receive -1 in that case.
        /// </summary>
        public int? Width { get; set; }
        public int? Height { get; set; }
        public string Html { get; set; }

        /// <summary>
        /// Builds a new object rather than returning this, so the result holds no fields its type
        /// does not use; for example, a link reply loses Url, Width, Height and Html.
        /// </summary>
        public OEmbedGeneric ConvertToTypeObject()
        {
            // Matching is exact and case-sensitive, so "Photo" or a null Type falls through to
            // default.
            switch (Type)
            {
                // Photo keeps Url but not Html; for example, {"type":"photo","width":null} yields
                // Width -1.
                case "photo":
                    return new OEmbedPhoto()
                    {
                        Type = Type,
                        Version = Version,
                        Title = Title,
                        Author_name = Author_name,
                        Author_url = Author_url,
                        Provider_name = Provider_name,
                        Provider_url = Provider_url,
                        Cache_age = Cache_age,
                        Thumbnail_url = Thumbnail_url,
                        Thumbnail_width = Thumbnail_width,
                        Thumbnail_height = Thumbnail_height,

                        Url = Url,
                        Width = Width ?? -1,
                        Height = Height ?? -1,
                    };
                // Video keeps Html and drops Url, as does rich below.
                case "video":
                    return new OEmbedVideo()
                    {
                        Type = Type,
                        Version = Version,
                        Title = Title,
                        Author_name = Author_name,
                        Author_url = Author_url,
                        Provider_name = Provider_name,
                        Provider_url = Provider_url,
                        Cache_age = Cache_age,
                        Thumbnail_url = Thumbnail_url,
                        Thumbnail_width = Thumbnail_width,
                        Thumbnail_height = Thumbnail_height,

                        Html = Html,
                        Width = Width ?? -1,
                        Height = Height ?? -1,
                    };
                case "link":
                    return new OEmbedLink()
                    {
                        Type = Type,
                        Version = Version,
                        Title = Title,
                        Author_name = Author_name,
                        Author_url = Author_url,
                        Provider_name = Provider_name,
                        Provider_url = Provider_url,
                        Cache_age = Cache_age,
                        Thumbnail_url = Thumbnail_url,
                        Thumbnail_width = Thumbnail_width,
                        Thumbnail_height = Thumbnail_height,
                    };
                case "rich":
                    return new OEmbedRich()
                    {
                        Type = Type,
                        Version = Version,
                        Title = Title,
                        Author_name = Author_name,
                        Author_url = Author_url,
                        Provider_name = Provider_name,
                        Provider_url = Provider_url,
                        Cache_age = Cache_age,
                        Thumbnail_url = Thumbnail_url,
                        Thumbnail_width = Thumbnail_width,
                        Thumbnail_height = Thumbnail_height,

                        Html = Html,
                        Width = Width ?? -1,
                        Height = Height ?? -1,

                    };
                // Any other type, including null, yields a plain OEmbedGeneric, so a caller
                // expecting a subclass has to check Type first.
                default:
                    return new OEmbedGeneric()
                    {
                        Type = Type,
                        Version = Version,
                        Title = Title,
                        Author_name = Author_name,
                        Author_url = Author_url,
                        Provider_name = Provider_name,
                        Provider_url = Provider_url,
                        Cache_age = Cache_age,
                        Thumbnail_url = Thumbnail_url,
                        Thumbnail_width = Thumbnail_width,
                        Thumbnail_height = Thumbnail_height,
                    };
            }

            
        }
    }
}
