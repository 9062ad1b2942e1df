using OEmbedAuto;
using OEmbedAuto.Models;
using System;
using System.Threading.Tasks;
using Xunit;

namespace OEmbedAuto.Tests
{
    public class OEmbedRequesterTests
    {
        [Fact]
        public async Task GetEndpointUrlFindsProviderByScheme()
        {
            var requester = new OEmbedRequester();

            Assert.Equal(new Uri("https://www.youtube.com/oembed"), await requester.GetEndpointUrl("https://www.youtube.com/watch?v=dQw4w9WgXcQ"));
            Assert.Equal(new Uri("https://vimeo.com/api/oembed.json"), await requester.GetEndpointUrl("https://vimeo.com/76979871"));
            Assert.Equal(new Uri("https://web.microsoftstream.com/oembed"), await requester.GetEndpointUrl("https://contoso.microsoftstream.com/video/42"));
            Assert.Null(await requester.GetEndpointUrl("https://example.com/page"));
        }
    }
}
