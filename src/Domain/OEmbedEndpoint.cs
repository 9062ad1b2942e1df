/*
 * Describes one provider endpoint from the providers JSON; the requester matches page URLs against
 * Schemes and requests Url with {format} set to json.
 */
using System;
using System.Collections.Generic;

namespace OEmbedAuto.Domain
{
    class OEmbedEndpoint
    {
        public List<string> Schemes { get; set; }
        public string Url { get; set; }
        public Uri Docs_url { get; set; }
        public List<Uri> Example_urls { get; set; }
        public bool? Discovery { get; set; }
        public string Notes { get; set; }
        public List<string> Formats { get; set; }
    }
}
