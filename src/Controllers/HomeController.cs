/*
 * Serves the home page by setting the page title in ViewBag and rendering the default view.
 */
using System.Web.Mvc;

namespace CaravanMobileApplication.Controllers
{
    public class HomeController : Controller
    {
        // GET: Home
        public ActionResult Index()
        {
            ViewBag.Title = "Caravan Application";
            return View();
        }
    }
}
