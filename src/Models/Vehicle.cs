/*
 * Vehicle record with an integer Id key plus the same fourteen fields as CsvUploadModel. The
 * repositories query and insert DataAccess.Vehicle, whose properties are PascalCase.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CaravanMobileApplication.Models
{
    public class Vehicle
    {
        public int Id { get; set; }
        public string SREF { get; set; }
        public string REFERENCE { get; set; }
        public string BRAND { get; set; }
        public string RANGE { get; set; }
        public string MODEL { get; set; }
        public string CURRENT { get; set; }
        public string INTRO_DATE { get; set; }
        public string DISC_DATE { get; set; }
        public string TYPE { get; set; }
        public string BODY { get; set; }
        public int MASS { get; set; }
        public int GROSS { get; set; }
        public int LOAD { get; set; }
        public int TOW_CAP { get; set; }

    }
}
