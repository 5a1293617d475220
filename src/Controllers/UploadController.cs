/*
 * Takes a vehicle CSV upload and hands it to VehicleRepository for parsing and insertion,
 * answering with JSON. Index renders the upload page. UploadVehicleCsv reads the first file of the
 * current request and reports how many rows were inserted.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CaravanMobileApplication.Repositories;
using CaravanMobileApplication.DataAccess;
using Newtonsoft.Json;
using System.Net.Http;
using System.IO;

namespace CaravanMobileApplication.Controllers
{
    public class UploadController : Controller
    {
        // GET: Upload
        public ActionResult Index()
        {
            ViewBag.Title = "Upload vehicle csv";
            return View();
        }

        //Upload file post
        [HttpPost]
        public ActionResult UploadVehicleCsv()
        {
            //Check file is not null
            var file = System.Web.HttpContext.Current.Request.Files.Count > 0 ? System.Web.HttpContext.Current.Request.Files[0] : null;
            // An absent file or a zero-length one never reaches the repository and gets an empty
            // JsonResult.
            if (file != null && file.ContentLength > 0)
            {
                var result = new VehicleRepository().UploadCsv(file);
                // A failed save comes back with RecordsAdded 0, so it falls through to the same
                // empty JsonResult as a file with no data rows; the exception list is not sent to
                // the client.
                if (result.RecordsAdded > 0)
                {
                    return new JsonResult { Data = $"File Upload Success {result.RecordsAdded} inserted" };
                }
                return new JsonResult();
            }
            else
            {
                return new JsonResult();
            }
        }
    }
}
