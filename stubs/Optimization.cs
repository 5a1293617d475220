// Stand-in for Microsoft.AspNet.Web.Optimization (System.Web.Optimization), which no registry serves here.
// It does no bundling or minifying: Render writes one tag for each file that a bundle includes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace System.Web.Optimization
{
    public interface IItemTransform
    {
    }

    // Rendering each file at its own address keeps a stylesheet's relative urls right, so there is nothing to rewrite.
    public class CssRewriteUrlTransform : IItemTransform
    {
    }

    public class Bundle
    {
        internal readonly List<string> Paths = new List<string>();

        public Bundle(string virtualPath)
        {
            Path = virtualPath;
        }

        public string Path { get; }

        public Bundle Include(params string[] virtualPaths)
        {
            Paths.AddRange(virtualPaths);
            return this;
        }

        public Bundle Include(string virtualPath, params IItemTransform[] transforms)
        {
            // The transforms are dropped and only the path is recorded, whereas
            // System.Web.Optimization applies each transform to that file's content when it builds
            // the bundle.
            return Include(new[] { virtualPath });
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath)
        {
        }
    }

    public class BundleCollection
    {
        private readonly Dictionary<string, Bundle> bundles = new Dictionary<string, Bundle>(StringComparer.OrdinalIgnoreCase);

        public void Add(Bundle bundle)
        {
            bundles[bundle.Path] = bundle;
        }

        internal IEnumerable<string> Resolve(string virtualPath)
        {
            Bundle bundle;
            var paths = bundles.TryGetValue(virtualPath, out bundle) ? bundle.Paths : new List<string> { virtualPath };
            return paths.SelectMany(Expand);
        }

        // Matches "{version}" and "*" against the files that exist; a path that matches no file is left out.
        private static IEnumerable<string> Expand(string virtualPath)
        {
            var slash = virtualPath.LastIndexOf('/');
            var folder = HostingEnvironment.MapPath(virtualPath.Substring(0, slash + 1));
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }
            var pattern = "^" + Regex.Escape(virtualPath.Substring(slash + 1))
                .Replace(Regex.Escape("{version}"), @"\d+(\.\d+)*(-[\w.]+)?")
                .Replace(Regex.Escape("*"), ".*") + "$";
            return Directory.GetFiles(folder)
                .Select(System.IO.Path.GetFileName)
                .Where(name => Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase))
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => VirtualPathUtility.ToAbsolute(virtualPath.Substring(0, slash + 1) + name));
        }
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            return Tags.Render("<script src=\"{0}\"></script>", paths);
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            return Tags.Render("<link href=\"{0}\" rel=\"stylesheet\"/>", paths);
        }
    }

    internal static class Tags
    {
        internal static IHtmlString Render(string format, string[] paths)
        {
            var html = new StringBuilder();
            foreach (var url in paths.SelectMany(BundleTable.Bundles.Resolve))
            {
                html.AppendFormat(format, HttpUtility.HtmlAttributeEncode(url)).AppendLine();
            }
            return new HtmlString(html.ToString());
        }
    }
}
