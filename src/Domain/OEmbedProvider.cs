/*
 * Groups a provider's name and site with the endpoints the requester searches in list order.
 */
using System;
using System.Collections.Generic;

namespace OEmbedAuto.Domain
{
    class OEmbedProvider
    {
        public string Provider_name { get; set; }
        public Uri Provider_url { get; set; }
        public List<OEmbedEndpoint> Endpoints { get; set; }
    }
}
