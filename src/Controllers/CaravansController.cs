/*
 * Answers the caravan lookup for the Select2 list. Each request builds a new CaravanRepository,
 * takes one page of caravans and the total for the same search, and turns both into the paged
 * result.
 */
using System.Web.Http;
using CaravanMobileApplication.Repositories;

namespace CaravanMobileApplication.Controllers
{
    public class CaravansController : ApiController
    {
        // GET: api/Caravans?searchTerm=&pageSize=&pageNum=
        public Select2PagedResult Get(string searchTerm, int pageSize, int pageNum)
        {
            var repository = new CaravanRepository();
            var caravans = repository.GetCaravans(searchTerm, pageSize, pageNum);
            var totalCaravans = repository.GetCaravansCount(searchTerm, pageSize, pageNum);
            return Select2Json.CaravansToSelect2Format(caravans, totalCaravans);
        }
    }
}
