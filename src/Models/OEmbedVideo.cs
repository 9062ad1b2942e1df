/*
 * Video reply holding embed HTML; ConvertToTypeObject turns missing dimensions into -1.
 */
using OEmbedAuto.Models;

namespace OEmbedAuto.Models
{
    public class OEmbedVideo : OEmbedGeneric
    {
        public string Html { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
