using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CaravanMobileApplication.Models
{
    /// <summary>
    /// Used as a UI adapter for the DAL after collecting Webapi data and binds it to the DAL model Vehicle 
    /// </summary>
    public class VehicleViewModel
    {
        public int Id { get; set; }

        [Required]
        [Display(Name ="Name")]
        public string Name { get; set; } //Caravan Make - Caravan Model

        [Required]
        [Display(Name = "GVM")]
        public int GVM { get; set; } //Vehicle GVM

        /// <summary>
        /// Tare is kept as a string, so it accepts text a numeric field would reject. Convert it
        /// before comparing it with GVM.
        /// </summary>
        [Required]
        [Display(Name = "TARE")]
        public string Tare { get; set; } //Caravan Mass
    }
}
