using System.Web;
using System.Web.Optimization;

namespace CaravanMobileApplication
{
    public class BundleConfig
    {
        // For more information on Bundling, visit http://go.microsoft.com/fwlink/?LinkId=301862
        public static void RegisterBundles(BundleCollection bundles)
        {
        // {version} matches whichever jQuery file is present, so a package upgrade needs no change
        // here. backstretch and progress load after jQuery in the same bundle.
        bundles.Add(new ScriptBundle("~/bundles/jquery").Include(
                        "~/Scripts/jquery-{version}.js",
                        "~/Scripts/jquery.backstretch.min.js",
                        "~/Scripts/progress.js"));

            bundles.Add(new ScriptBundle("~/bundles/jqueryval").Include(
                        "~/Scripts/jquery.validate*"));

            bundles.Add(new ScriptBundle("~/bundles/select2").Include(
                        "~/Scripts/select2.min.js"));

            // Use the development version of Modernizr to develop with and learn from. Then, when you're
            // ready for production, use the build tool at http://modernizr.com to pick only the tests you need.
            bundles.Add(new ScriptBundle("~/bundles/modernizr").Include(
                        "~/Scripts/modernizr-*"));

            bundles.Add(new ScriptBundle("~/bundles/bootstrap").Include(
                      "~/Scripts/bootstrap.js",
                      "~/Scripts/respond.js"));

            bundles.Add(new StyleBundle("~/Content/css").Include(
                      "~/Content/bootstrap.css"));

            // Only select2.css gets CssRewriteUrlTransform, so its relative image URLs resolve
            // from the bundle path. The other two files are included without URL rewriting.
            bundles.Add(new StyleBundle("~/MainPage/css").Include("~/Content/site.css", "~/Content/Select2/select2-bootstrap.css")
                .Include("~/Content/Select2/select2.css", new CssRewriteUrlTransform()));

            bundles.Add(new StyleBundle("~/Upload/css").Include(
                     "~/Content/bootsrap-fileinput.min.css"));
        }
    }
}
