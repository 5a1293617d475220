/*
 * Converts repository results into a paged result of id and text items, carrying weight figures,
 * plus a total. Each converter maps the entities one to one in the given order. It copies the
 * separately computed total unchanged, so the caller supplies the count of all matches, not just
 * the current page.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace CaravanMobileApplication.Repositories
{
    public static class Select2Json
    {
        //conversion method convert a Vehicle List of repository to Select2Format result
        public static Select2PagedResult VehiclesToSelect2Format(List<DataAccess.Vehicle> vehicles, int totalVehicles)
        {
            Select2PagedResult pagedResults = new Select2PagedResult();
            pagedResults.Results = new List<Select2Result>();
            foreach (DataAccess.Vehicle vehicle in vehicles)
            {
                // The label joins brand, range, the first four characters of IntroDate and model.
                // For example, Brand B, Range R, IntroDate "2008-05" and Model M give "B R 2008 -
                // M". A null IntroDate leaves that slot empty, and a date shorter than four
                // characters is kept whole.
                pagedResults.Results.Add(new Select2Result()
                {
                    id = vehicle.Id.ToString(),
                    text = $"{vehicle.Brand} {vehicle.Range} {vehicle.IntroDate?.Substring(0, Math.Min(4, vehicle.IntroDate.Length))} - {vehicle.Model}",
                    Gross = vehicle.Gross,
                    Load = vehicle.Load,
                    Mass = vehicle.Mass,
                    TowCap = vehicle.TowCap
                });
            }
            pagedResults.Total = totalVehicles;
            return pagedResults;
        }

        public static Select2PagedResult CaravansToSelect2Format(List<DataAccess.Caravan> caravans, int totalCaravans)
        {
            Select2PagedResult pagedResults = new Select2PagedResult();
            pagedResults.Results = new List<Select2Result>();
            foreach (DataAccess.Caravan caravan in caravans)
            {
                // Only Gross and Mass are filled, from GVM and LicenseWeight; Load and TowCap keep
                // their default of 0.
                pagedResults.Results.Add(new Select2Result()
                {
                    id = caravan.Id.ToString(),
                    text = $"{caravan.Make} {caravan.Model}",
                    Gross = caravan.GVM,
                    Mass = caravan.LicenseWeight
                });
            }
            pagedResults.Total = totalCaravans;
            return pagedResults;
        }
    }

    /// <summary>
    /// Total is the count of all matches, not the size of Results, so the two differ whenever more
    /// pages remain.
    /// </summary>
    public class Select2PagedResult
    {
        public int Total { get; set; }
        //the actual results
        public List<Select2Result> Results { get; set; }
    }

    /// <summary>
    /// id holds the entity key as a string and text holds the display label; any weight a converter
    /// does not set stays 0.
    /// </summary>
    public class Select2Result
    {
        public string id { set; get; }
        public string text { set; get; }
        public int Mass { get; set; }
        public int Gross { get; set; }
        public int Load { get; set; }
        public int TowCap { get; set; }
    }
}
