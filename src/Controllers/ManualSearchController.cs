/*
 * Serves the manual search page: Index sets the page title in ViewBag, which the view reads, and
 * returns the view named after the action.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Data.Entity.Infrastructure;
using CaravanMobileApplication.Models;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Handlers;
using CaravanMobileApplication.Repositories;

namespace CaravanMobileApplication.Controllers
{
    public class ManualSearchController : Controller
    {
        // GET: ManualSearch
        public ActionResult Index()
        {
            ViewBag.Title = "Caravan Aplication Manual Search";
            return View();
        }
    }
}
