/*
 * Command-line demo that takes a page URL and optional maximum width and height from its
 * arguments, prints the oEmbed endpoint found for that URL or "none found", then fetches the embed
 * and prints its title and provider. It also prints the size and the url or html of whichever
 * typed subclass came back, and stops early if no response was obtained.
 */
using OEmbedAuto.Models;
using System;
using System.Threading.Tasks;

namespace OEmbedAuto.Example
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            string url = args[0];
            // Both limits are parsed only when three or more arguments are given, so with exactly
            // two arguments the second is ignored and no size limit is sent; a non-numeric size
            // throws from int.Parse.
            int? maxWidth = args.Length > 2 ? int.Parse(args[1]) : (int?)null;
            int? maxHeight = args.Length > 2 ? int.Parse(args[2]) : (int?)null;

            var requester = new OEmbedRequester();
            Uri endpoint = await requester.GetEndpointUrl(url, allowDiscovery: true);
            Console.WriteLine("Endpoint: " + (endpoint?.ToString() ?? "none found"));

            // The result is asked for as the base type, but the tests show it arrives as the
            // matching subclass, which the switch below depends on.
            OEmbedGeneric embed = await requester.GetEmbed<OEmbedGeneric>(url, true, maxWidth, maxHeight);
            if (embed == null)
            {
                Console.WriteLine("No oEmbed response for " + url);
                return;
            }

            Console.WriteLine("Type: " + embed.GetType().Name);
            Console.WriteLine("Title: " + embed.Title);
            Console.WriteLine("Provider: " + embed.Provider_name);
            // Link responses and any other type match no case here, so only title and provider are
            // printed for them.
            switch (embed)
            {
                case OEmbedPhoto photo:
                    Console.WriteLine($"Size: {photo.Width}x{photo.Height}");
                    Console.WriteLine("Url: " + photo.Url);
                    break;
                case OEmbedVideo video:
                    Console.WriteLine($"Size: {video.Width}x{video.Height}");
                    Console.WriteLine("Html: " + video.Html);
                    break;
                case OEmbedRich rich:
                    Console.WriteLine($"Size: {rich.Width}x{rich.Height}");
                    Console.WriteLine("Html: " + rich.Html);
                    break;
            }
        }
    }
}
