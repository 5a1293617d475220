/*
 * Answers the vehicle lookup for the Select2 list. Each request builds a new VehicleRepository,
 * takes one page of vehicles and the total for the same search, and turns both into the paged
 * result.
 */
using System.Web.Http;
using CaravanMobileApplication.Repositories;

namespace CaravanMobileApplication.Controllers
{
    public class VehiclesController : ApiController
    {
        // GET: api/Vehicles?searchTerm=&pageSize=&pageNum=
        public Select2PagedResult Get(string searchTerm, int pageSize, int pageNum)
        {
            var repository = new VehicleRepository();
            var vehicles = repository.GetVehicles(searchTerm, pageSize, pageNum);
            var totalVehicles = repository.GetVehiclesCount(searchTerm, pageSize, pageNum);
            return Select2Json.VehiclesToSelect2Format(vehicles, totalVehicles);
        }
    }
}
