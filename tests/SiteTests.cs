/*
 * Runs end-to-end checks against the running site through one shared HttpClient. Page markup is
 * matched with regular expressions, a CSV is posted to the upload action, and the two search APIs
 * are queried through Search, which reads the JSON's Total and each result's text. Test
 * parallelization is turned off for the assembly because all tests share one database, and some of
 * them change it by upload or by an sqlite3 UPDATE.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaravanMobileApplication.Tests
{
    // Talks HTTP to the site that test.sh serves at SITE_URL, with a database of its own seeded from seed.sql.
    public class SiteTests
    {
        /// <summary>
        /// SITE_URL must be set before the class is first used: with it unset, new Uri(null) throws
        /// and the type initializer fails for every test.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL")) };

        /// <summary>
        /// The search term is escaped so that spaces and symbols survive the query string, for
        /// example "ford ranger" is sent as searchTerm=ford%20ranger. Total comes back beside the
        /// texts so that tests can compare the count of all matches with the page they got.
        /// </summary>
        private static async Task<(int Total, string[] Texts)> Search(string api, string searchTerm, int pageSize = 10, int pageNum = 1)
        {
            var json = await Client.GetStringAsync($"api/{api}?searchTerm={Uri.EscapeDataString(searchTerm)}&pageSize={pageSize}&pageNum={pageNum}");
            var result = JsonDocument.Parse(json).RootElement;
            var texts = result.GetProperty("Results").EnumerateArray().Select(r => r.GetProperty("text").GetString()).ToArray();
            return (result.GetProperty("Total").GetInt32(), texts);
        }

        /// <summary>
        /// Each pattern is a regular expression that only has to occur somewhere in the page. The
        /// script tags also check that Scripts.Render expanded the file names into one tag per
        /// file.
        /// </summary>
        [Theory]
        [InlineData("/", "href=\"/AutoSearch\"", "href=\"/ManualSearch\"", "href=\"/Upload\"", "<script src=\"/Scripts/jquery-[0-9.]+js\"></script>")]
        [InlineData("/AutoSearch", "<select id=\"vehicle\"", "<select id=\"caravan\"", "'/api/Vehicles'", "'/api/Caravans'", "<script src=\"/Scripts/select2.min.js\">")]
        [InlineData("/ManualSearch", "<input [^>]*data-val-required=\"[^\"]+\" id=\"Name\"", "<input [^>]*data-val-required=\"[^\"]+\" id=\"GVM\"", "<input [^>]*data-val-required=\"[^\"]+\" id=\"Tare\"", "<script src=\"/Scripts/jquery.validate.unobtrusive.js\">")]
        [InlineData("/Upload", "<form [^>]*action=\"/Upload/UploadVehicleCsv\" method=\"post\" enctype=\"multipart/form-data\"", "<input type=\"file\"", "<script src=\"/Scripts/progress.js\">")]
        public async Task PageHasItsParts(string path, params string[] patterns)
        {
            var html = await Client.GetStringAsync(path);
            Assert.All(patterns, pattern => Assert.Matches(pattern, html));
        }

        [Fact]
        public async Task UploadInsertsEachVehicleLineButTheGrandTotal()
        {
            // Each expected text is "BRAND RANGE year - MODEL", with the year taken from
            // INTRO_DATE. For example, 2013/05 gives "Isuzu DMax 2013 - 250 HO LE", and a blank
            // date leaves a double space. The row U2 checks that a quoted comma stays in the
            // model, the row U3 stops after seven fields, and the Grand Total row must not be
            // inserted, so the count is 3.
            var csv = "SREF,REFERENCE,BRAND,RANGE,MODEL,CURRENT,INTRO_DATE,DISC_DATE,TYPE,BODY,MASS,GROSS,LOAD,TOW_CAP\n"
                + "10,U1,Isuzu,DMax,250 HO LE,Y,2013/05,,LCV,DC,1900,2950,1050,3500\n"
                + "11,U2,Isuzu,DMax,\"300 LX, 4x4\",Y,,,LCV,DC,2000,3000,1000,3500\n"
                + "12,U3,Isuzu,MUX,3.0 LS,Y,2017/01\n"
                + "Grand Total,,,,,,,,,,,,,\n";
            var form = new MultipartFormDataContent { { new StringContent(csv), "file", "vehicles.csv" } };

            var answer = await Client.PostAsync("Upload/UploadVehicleCsv", form);

            Assert.Equal("\"File Upload Success 3 inserted\"", await answer.Content.ReadAsStringAsync());
            Assert.Equal(new[] { "Isuzu DMax 2013 - 250 HO LE", "Isuzu DMax  - 300 LX, 4x4", "Isuzu MUX 2017 - 3.0 LS" }, (await Search("Vehicles", "isuzu")).Texts);
        }

        [Fact]
        public async Task UploadWithoutAFileAnswersNothing()
        {
            // A multipart post that carries no file part must produce an empty body, not an error
            // message or a count.
            var answer = await Client.PostAsync("Upload/UploadVehicleCsv", new MultipartFormDataContent());
            Assert.Equal("", await answer.Content.ReadAsStringAsync());
        }

        [Theory]
        [InlineData("hilux", "Toyota Hilux 2016 - 2.8 GD-6 Raider")]
        [InlineData("ford ranger", "Ford Ranger 2012 - 2.2 TDCi XL", "Ford Ranger 2015 - 3.2 TDCi Wildtrak")]
        [InlineData("ford ranger xl tdci", "Ford Ranger 2012 - 2.2 TDCi XL")]
        [InlineData("", "Ford Everest 2016 - 3.2 XLT", "Ford Ranger 2012 - 2.2 TDCi XL", "Ford Ranger 2015 - 3.2 TDCi Wildtrak")]
        public async Task VehicleSearchFindsBrandRangeAndModelTerms(string searchTerm, params string[] expected)
        {
            // Total must equal the number of texts, so each expected match list has to fit on the
            // first page of 10. Several terms must all match, as "ford ranger xl tdci" keeps only
            // the XL.
            var (total, texts) = await Search("Vehicles", searchTerm);
            Assert.Equal(expected, texts);
            Assert.Equal(expected.Length, total);
        }

        [Theory]
        [InlineData("Vehicles", "ford", "Ford Ranger 2015 - 3.2 TDCi Wildtrak")]
        [InlineData("Caravans", "", "Jurgens Xplorer")]
        public async Task SearchPagesAgainstTheTotal(string api, string searchTerm, string lastOfThree)
        {
            // With pageSize 2 and pageNum 2 over three matches, the second page holds only the
            // third row, while Total still counts all 3 matches rather than the rows on the page.
            var (total, texts) = await Search(api, searchTerm, pageSize: 2, pageNum: 2);
            Assert.Equal(3, total);
            Assert.Equal(new[] { lastOfThree }, texts);
        }

        // Each request searches the database as it is now, not through an earlier request's data context.
        [Theory]
        [InlineData("Caravans", "sprite", "UPDATE Caravans SET Model = 'Swift II' WHERE Model = 'Swift'", "Sprite Swift II")]
        [InlineData("Vehicles", "navara", "UPDATE Vehicles SET Model = '2.3 dCi' WHERE Model = '2.5 dCi'", "Nissan Navara 2010 - 2.3 dCi")]
        public async Task SearchSeesRowsChangedByHand(string api, string searchTerm, string update, string expected)
        {
            // The first search runs before the update so that any cached data would be stale.
            // WaitForExit makes sure the sqlite3 change has been written to the SITE_DB file
            // before the second search runs.
            await Search(api, searchTerm);
            Process.Start("sqlite3", new[] { Environment.GetEnvironmentVariable("SITE_DB"), update }).WaitForExit();
            Assert.Equal(new[] { expected }, (await Search(api, searchTerm)).Texts);
        }

        [Theory]
        [InlineData("jurgens")]
        [InlineData("")]
        public async Task CaravanSearchIgnoresCaseAndFallsBackToJurgens(string searchTerm)
        {
            // "jurgens" has to match the upper-case "JURGENS Fleetline" as well, and an empty term
            // must return the same three caravans.
            var (total, texts) = await Search("Caravans", searchTerm);
            Assert.Equal(new[] { "JURGENS Fleetline", "Jurgens Safari", "Jurgens Xplorer" }, texts);
            Assert.Equal(3, total);
        }
    }
}
