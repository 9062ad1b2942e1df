using OEmbedAuto;
using OEmbedAuto.Models;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace OEmbedAuto.Tests
{
    public class OEmbedRequesterTests
    {
        static readonly string Site = StartStandIn();

        static string StartStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = $"http://127.0.0.1:{port}/";
            OEmbedProviderStub.Program.Start(prefix);
            return prefix;
        }

        [Fact]
        public async Task GetEndpointUrlFindsProviderByScheme()
        {
            var requester = new OEmbedRequester();

            Assert.Equal(new Uri("https://www.youtube.com/oembed"), await requester.GetEndpointUrl("https://www.youtube.com/watch?v=dQw4w9WgXcQ"));
            Assert.Equal(new Uri("https://vimeo.com/api/oembed.json"), await requester.GetEndpointUrl("https://vimeo.com/76979871"));
            // Any subdomain is expected to map to the one fixed endpoint host, so the scheme must
            // use a host wildcard.
            Assert.Equal(new Uri("https://web.microsoftstream.com/oembed"), await requester.GetEndpointUrl("https://contoso.microsoftstream.com/video/42"));
            Assert.Null(await requester.GetEndpointUrl("https://example.com/page"));
            // A bare host with no path is expected to find no provider.
            Assert.Null(await requester.GetEndpointUrl("https://youtu.be"));
        }

        [Fact]
        public async Task GetEndpointUrlDiscoversLinkInPage()
        {
            var requester = new OEmbedRequester();

            Uri endpoint = await requester.GetEndpointUrl(Site + "video/clip", allowDiscovery: true);
            // The page writes the href with &amp;, so discovery must HTML-decode it to give the
            // plain & compared here.
            Assert.Equal(Site + "oembed?url=" + Uri.EscapeDataString(Site + "video/clip") + "&format=json", endpoint.AbsoluteUri);
            Assert.Null(await requester.GetEndpointUrl(Site + "about", allowDiscovery: true));
        }

        [Fact]
        public async Task GetEmbedWithDiscoveryGivesTypedObjects()
        {
            var requester = new OEmbedRequester();

            var photo = Assert.IsType<OEmbedPhoto>(await requester.GetEmbed<OEmbedGeneric>(Site + "photo/sunset", true, 320, 180));
            Assert.Equal("sunset", photo.Title);
            Assert.Equal(320, photo.Width);
            Assert.Equal(180, photo.Height);
            Assert.NotNull(photo.Url);

            var video = Assert.IsType<OEmbedVideo>(await requester.GetEmbed(Site + "video/clip", true));
            Assert.Equal(640, video.Width);
            Assert.Equal(360, video.Height);
            Assert.Contains("<iframe", video.Html);
            // The query of the page URL must survive escaping into the url parameter and back,
            // then appear HTML-encoded inside the iframe.
            Assert.Contains(WebUtility.HtmlEncode(Site + "video/clip?a=1&b=2"), (await requester.GetEmbed<OEmbedVideo>(Site + "video/clip?a=1&b=2", true)).Html);

            Assert.IsType<OEmbedLink>(await requester.GetEmbed(Site + "link/article", true));

            // A maxwidth of 1000 is capped to 640, while a maxheight of 100 is below 360 and kept,
            // as the height attribute in the html also shows.
            OEmbedRich rich = await requester.GetEmbed<OEmbedRich>(Site + "rich/card", true, 1000, 100);
            Assert.Equal(640, rich.Width);
            Assert.Equal(100, rich.Height);
            Assert.Contains("height=\"100\"", rich.Html);
        }

        [Fact]
        public async Task GetEmbedWithExplicitEndpointGivesRawResponseOrNull()
        {
            var requester = new OEmbedRequester();
            var endpoint = new Uri(Site + "oembed");

            // With an explicit endpoint no discovery takes place, and the untyped response still
            // carries the type string and the size.
            OEmbedResponse response = await requester.GetEmbed(Site + "video/clip", endpointUrl: endpoint);
            Assert.Equal("video", response.Type);
            Assert.Equal("clip", response.Title);
            Assert.Equal(640, response.Width);

            Assert.Null(await requester.GetEmbed(Site + "unknown/clip", endpointUrl: endpoint));
        }

        [Fact]
        public void ConvertToTypeObjectDefaultsRichSizesAndKeepsUnknownTypesGeneric()
        {
            // A rich response without sizes gets -1 for width and height while its html is kept.
            var rich = Assert.IsType<OEmbedRich>(new OEmbedResponse { Type = "rich", Html = "<div></div>" }.ConvertToTypeObject());
            Assert.Equal(-1, rich.Width);
            Assert.Equal(-1, rich.Height);
            Assert.Equal("<div></div>", rich.Html);

            // An unrecognised type stays exactly OEmbedGeneric rather than a subclass, and its
            // common fields such as the title are kept.
            var generic = new OEmbedResponse { Type = "audio", Title = "song" }.ConvertToTypeObject();
            Assert.Equal(typeof(OEmbedGeneric), generic.GetType());
            Assert.Equal("song", generic.Title);
        }
    }
}
