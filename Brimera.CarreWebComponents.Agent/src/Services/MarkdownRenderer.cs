using Markdig;
using Markdig.Extensions.Yaml;
using Markdig.Renderers;
using Markdig.Renderers.Html;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;

namespace Brimera.CarreWebComponents.Agent.Services;

/// <summary>
/// Renders the documentation markdown to HTML. On top of plain CommonMark the
/// pipeline enables the advanced extensions and the YAML front matter block.
/// Relative links are rewritten so chapters and images resolve in the viewer.
/// </summary>
public sealed class MarkdownRenderer
{
    private readonly MarkdownPipeline _Pipeline = new MarkdownPipelineBuilder()
        .UseAdvancedExtensions()
        .UseYamlFrontMatter()
        .Build();

    public string ToHtml(string markdown, string documentDirectory = "")
    {
        // The document is parsed rather than rendered in one call so link URLs can be rewritten
        // before any HTML is written.
        var document = Markdown.Parse(markdown, _Pipeline);
        foreach (var link in document.Descendants<LinkInline>())
        {
            link.Url = Rewrite(link.Url, documentDirectory, link.IsImage);
        }
        using var writer = new StringWriter();
        var renderer = new HtmlRenderer(writer);
        // Setup attaches the pipeline's extension renderers; without it tables, front matter and
        // other extension blocks would not render as the pipeline intends.
        _Pipeline.Setup(renderer);
        renderer.Render(document);
        return writer.ToString();
    }

    /// <summary>
    /// A relative link to a markdown file becomes a /docs route and keeps its anchor;
    /// images and any other relative file become /docs-content paths. Anchors,
    /// absolute, rooted and mailto links are left alone.
    /// </summary>
    private static string Rewrite(string url, string documentDirectory, bool isImage)
    {
        // IsNullOrEmpty must come first because url[0] would throw on an empty string.
        if (string.IsNullOrEmpty(url) || url[0] is '#' || url.Contains("://") || url.StartsWith("mailto:") || url[0] is '/')
        {
            return url;
        }
        var fragment = url.IndexOf('#');
        var path = fragment < 0 ? url : url[..fragment];
        // The anchor keeps its leading '#', for example "ch2.md#setup" gives path "ch2.md" and
        // anchor "#setup".
        var anchor = fragment < 0 ? "" : url[fragment..];
        // The path is unescaped here and escaped again per segment below, so an already encoded
        // "a%20b.md" comes out as "a%20b.md", not "a%2520b.md".
        var resolved = Normalize(documentDirectory, Uri.UnescapeDataString(path));
        // Only markdown links keep the anchor; an image or other file drops it. Example: directory
        // "guide" and "../img/a b.png" give "/docs-content/img/a%20b.png".
        return isImage || !path.EndsWith(".md", StringComparison.OrdinalIgnoreCase)
            ? $"/docs-content/{Escape(resolved)}"
            : $"/docs/{Escape(resolved)}{anchor}";
    }

    private static string Normalize(string directory, string relative)
    {
        var segments = new List<string>();
        foreach (var segment in $"{directory}/{relative}".Split(['/', '\\'], StringSplitOptions.RemoveEmptyEntries))
        {
            if (segment == "..")
            {
                // A ".." above the root is dropped rather than kept, so "a/../../b.md" resolves to
                // "b.md" and never climbs out of the docs tree.
                if (segments.Count > 0)
                {
                    segments.RemoveAt(segments.Count - 1);
                }
            }
            else if (segment != ".")
            {
                segments.Add(segment);
            }
        }
        return string.Join('/', segments);
    }

    /// <summary>
    /// Each segment is escaped separately so the '/' separators survive.
    /// </summary>
    private static string Escape(string path) => string.Join('/', path.Split('/').Select(Uri.EscapeDataString));
}
