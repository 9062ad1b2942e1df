/*
 * Turns a page URL into oEmbed data. The constructor loads the provider list from an embedded JSON
 * resource and appends one extra endpoint. GetEndpointUrl finds the endpoint by scheme matching,
 * or optionally through the page's own oEmbed link tag. The core GetEmbed builds the query,
 * fetches the reply and deserializes an OEmbedResponse, and the generic overload converts that
 * into a typed result. No endpoint, or a non-success HTTP status, gives null.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using OEmbedAuto.Domain;
using OEmbedAuto.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;

namespace OEmbedAuto
{
    public class OEmbedRequester
    {
        internal List<OEmbedProvider> Providers { get; }

        public OEmbedRequester()
        {
            // Construction throws if this resource name is not embedded in the assembly, because
            // the stream is then null.
            using (Stream stream = typeof(OEmbedRequester).GetTypeInfo().Assembly.GetManifestResourceStream("OEmbedAuto.OEmbedProviders.json"))
            using (StreamReader streamReader = new StreamReader(stream))
            using (JsonReader reader = new JsonTextReader(streamReader))
            {
                var serializer = new JsonSerializer();
                Providers = serializer.Deserialize<List<OEmbedProvider>>(reader);
            }

            // Appended after the loaded list, so a loaded provider with a matching scheme takes
            // precedence; this entry has no name or site URL.
            Providers.Add(new OEmbedProvider
            {
                Endpoints = new List<OEmbedEndpoint>
                {
                    new OEmbedEndpoint
                    {
                        Url = "https://web.microsoftstream.com/oembed",
                        Schemes = new List<string>
                        {
                            "https://*.microsoftstream.com/video/*"
                        }
                    }
                }
            });
        }

        public async Task<OEmbedGeneric> GetEmbed(string embedUrl, bool useDiscovery = false)
        {
            // With T fixed to OEmbedGeneric, the cast in the generic overload succeeds for every
            // converted object.
            return await GetEmbed<OEmbedGeneric>(embedUrl, useDiscovery, null, null);
        }

        public async Task<Uri> GetEndpointUrl(string embedUrl, bool allowDiscovery = false)
        {
            // Skips endpoints without schemes and returns the first endpoint, in provider order,
            // that has any scheme matching embedUrl case-insensitively.
            var endpoint = Providers
                .SelectMany(p => p.Endpoints, (p, e) => new { p, e })
                .Where(a => a.e.Schemes != null && a.e.Schemes.Any())
                .SelectMany(a => a.e.Schemes, (a, s) => new { a, s })
                .Where(a => embedUrl.EqualsWildcard(a.s, ignoreCase: true))
                .Select(a => a.a.e)
                .FirstOrDefault();

            // For example, an endpoint Url ending in oembed.{format} becomes oembed.json.
            if (endpoint != null)
                return new Uri(endpoint.Url.Replace("{format}", "json"));

            if (allowDiscovery)
            {
                using (var hc = new HttpClient())
                {
                    var httpResponse = await hc.GetAsync(embedUrl);

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var contentStream = await httpResponse.Content.ReadAsStreamAsync();
                        var htmlDoc = new HtmlDocument();
                        htmlDoc.Load(contentStream);

                        // Only a JSON oEmbed link is sought.
                        var oEmbedLink = htmlDoc.DocumentNode.SelectSingleNode("//link[@type='application/json+oembed']");
                        if (oEmbedLink != null)
                        {
                            // The href is HTML-decoded because attribute text can hold entities
                            // such as &amp; between query parameters.
                            return new Uri(HttpUtility.HtmlDecode(oEmbedLink.Attributes["href"].Value));
                        }
                    }
                }
            }

            // Reached when no scheme matched and discovery was off, failed or found no link.
            return null;
        }

        public async Task<OEmbedResponse> GetEmbed(string embedUrl, bool useDiscovery = false, int? maxWidth = null, int? maxHeight = null, Uri endpointUrl = null)
        {
            // A caller-supplied endpointUrl skips lookup and discovery.
            endpointUrl = endpointUrl ?? await GetEndpointUrl(embedUrl, allowDiscovery: useDiscovery);

            if (endpointUrl != null)
            {
                var query = HttpUtility.ParseQueryString(endpointUrl.Query);

                // Values already on the endpoint URL win; url and format are filled in only when
                // absent or empty.
                if (string.IsNullOrEmpty(query["url"]))
                    query.Add("url", embedUrl);

                if (string.IsNullOrEmpty(query["format"]))
                    query.Add("format", "json");

                if (maxWidth.HasValue)
                    query.Add("maxwidth", maxWidth.Value.ToString());

                if (maxHeight.HasValue)
                    query.Add("maxheight", maxHeight.Value.ToString());

                string requestUrl = endpointUrl.GetLeftPart(UriPartial.Path) + "?" + query.AllKeys.Select(key => key + "=" + Uri.EscapeDataString(query[key])).Aggregate((a, b) => a + "&" + b);

                using (var hc = new HttpClient())
                {
                    var httpResponse = await hc.GetAsync(requestUrl);

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var contentStream = await httpResponse.Content.ReadAsStreamAsync();

                        using (StreamReader sr = new StreamReader(contentStream))
                        using (JsonReader reader = new JsonTextReader(sr))
                        {
                            var serializer = new JsonSerializer();
                            return serializer.Deserialize<OEmbedResponse>(reader);
                        }
                    }

                    return null;
                }
            }

            return null;
        }

        public async Task<T> GetEmbed<T>(string embedUrl, bool useDiscovery = false, int? maxWidth = null, int? maxHeight = null) where T : OEmbedGeneric, new()
        {
            var response = await GetEmbed(embedUrl, useDiscovery, maxWidth, maxHeight);
            // Null passes through when no embed was found; otherwise T must be OEmbedGeneric or
            // match the reply's type, or the cast throws InvalidCastException.
            return (T)response?.ConvertToTypeObject();
        }
    }
}
