/*
 * Serves the auto search page: Index puts the page title into ViewBag for the view to read and
 * renders the view named after the action.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace CaravanMobileApplication.Controllers
{
    public class AutoSearchController : Controller
    {
        // GET: AutoSearch
        public ActionResult Index()
        {
            ViewBag.Title = "Caravan Aplication Auto Search";
            return View();
        }
    }
}
