/*
 * Photo reply; ConvertToTypeObject sets Width and Height to -1 when the reply omits them.
 */
using OEmbedAuto.Models;
using System;

namespace OEmbedAuto.Models
{
    public class OEmbedPhoto : OEmbedGeneric
    {
        public Uri Url { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
