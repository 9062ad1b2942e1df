// Stand-in for an oEmbed provider's web site, which can't be reached from this machine.
// It serves pages that carry an oEmbed discovery link, and an /oembed endpoint whose JSON
// answers are computed from the requested URL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace OEmbedProviderStub
{
    public static class Program
    {
        static readonly string[] Types = { "photo", "video", "link", "rich" };

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5077/";
            Start(prefix);
            Console.WriteLine("oEmbed provider stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    Answer(await listener.GetContextAsync());
                }
            });
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string body;

            if (request.Url.AbsolutePath == "/oembed")
            {
                Uri.TryCreate(request.QueryString["url"], UriKind.Absolute, out Uri url);
                string[] segments = url?.AbsolutePath.Trim('/').Split('/') ?? new[] { "" };
                string type = segments[0];

                if ((request.QueryString["format"] ?? "json") != "json")
                {
                    response.StatusCode = 501;
                    body = "Not implemented";
                }
                else if (!Types.Contains(type))
                {
                    response.StatusCode = 404;
                    body = "Not found";
                }
                else
                {
                    var embed = new Dictionary<string, object>
                    {
                        ["version"] = "1.0",
                        ["type"] = type,
                        ["title"] = segments[segments.Length - 1],
                        ["provider_name"] = "Local oEmbed stand-in",
                    };

                    if (type != "link")
                    {
                        // Size comes only from maxwidth and maxheight, capped at 640 and 360, and
                        // not from any real media; the title is just the last path segment.
                        int width = Math.Min(640, ParseOr(request.QueryString["maxwidth"], 640));
                        int height = Math.Min(360, ParseOr(request.QueryString["maxheight"], 360));
                        embed["width"] = width;
                        embed["height"] = height;

                        if (type == "photo")
                            embed["url"] = url.GetLeftPart(UriPartial.Path) + ".jpg";
                        else
                            embed["html"] = $"<iframe src=\"{WebUtility.HtmlEncode(url.AbsoluteUri)}\" width=\"{width}\" height=\"{height}\"></iframe>";
                    }

                    response.ContentType = "application/json";
                    body = JsonSerializer.Serialize(embed);
                }
            }
            else
            {
                string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');
                string link = "";

                if (segments.Length == 2 && Types.Contains(segments[0]))
                {
                    string href = request.Url.GetLeftPart(UriPartial.Authority) + "/oembed?url=" + Uri.EscapeDataString(request.Url.AbsoluteUri) + "&amp;format=json";
                    link = $"<link rel=\"alternate\" type=\"application/json+oembed\" href=\"{href}\">";
                }

                response.ContentType = "text/html";
                body = $"<!DOCTYPE html><html><head><title>{WebUtility.HtmlEncode(request.Url.AbsolutePath)}</title>{link}</head><body></body></html>";
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        static int ParseOr(string value, int fallback)
        {
            return int.TryParse(value, out int parsed) ? parsed : fallback;
        }
    }
}
