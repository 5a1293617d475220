/*
 * Searches vehicles by brand, range and model for paged lookups, and bulk-inserts vehicles from an
 * uploaded CSV file. Searching starts from a query over the Vehicles table, shared for the request
 * through HttpContext.Items. GetVehiclesQuery turns the user's words into a filter, which
 * GetVehicles sorts and pages and GetVehiclesCount counts. UploadCsv parses each data line into a
 * new Vehicle and saves them all at once; if the save fails, it logs every nested exception
 * message to ErrorLogs and returns the exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using CaravanMobileApplication.DataAccess;
using CaravanMobileApplication.Estensions;
using NinjaNye.SearchExtensions;
using System.Web.Http;

namespace CaravanMobileApplication.Repositories
{
    public class VehicleRepository : IDisposable
    {
        /// <summary>
        /// This context backs the shared Vehicles query and is released by Dispose; UploadCsv uses
        /// contexts of its own.
        /// </summary>
        private CaravanMobileApplicationEntities db = new CaravanMobileApplicationEntities();

        public IQueryable<Vehicle> Vehicles { get; set; }
        #region Constructors

        public VehicleRepository()
        {
            //vehicle query
            Vehicles = GenerateVehicles();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// pageNum counts from 1: pageSize 20 and pageNum 2 skip 20 rows and return rows 21 to 40
        /// of the brand, range, model ordering. Entity Framework requires the ordering to come
        /// before Skip.
        /// </summary>
        public List<Vehicle> GetVehicles(string searchTerm, int pageSize, int pageNum)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                searchTerm = "Ford"; //set to no pre populated searches
            }
            return GetVehiclesQuery(searchTerm)
                .OrderBy(x => x.Brand)
                .ThenBy(x => x.Range)
                .ThenBy(x => x.Model)
                .Skip(pageSize * (pageNum - 1))
                .Take(pageSize)
                .ToList();
        }

        /// <summary>
        /// Counts all matches for the same filter and default term as GetVehicles, regardless of
        /// page, so it can serve as the paging total.
        /// </summary>
        public int GetVehiclesCount(string searchTerm, int pageSize, int pageNum)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                searchTerm = "Ford"; //set to no pre populated searches
            }
            return GetVehiclesQuery(searchTerm).Count();
        }
        #endregion

        #region Private Methods

        private IQueryable<Vehicle> GetVehiclesQuery(string searchTerm)
        {
            // Uppercasing and trimming happen before the split, so every word compared against the
            // columns is uppercase. Only spaces separate words.
            searchTerm = searchTerm.ToUpper().Trim();

            //split user input into array seperated by spaces ex: ford vanserie 150 2008
            var splitTerms = searchTerm.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            //if there are 2 search terms
            // i.e. Brand and range only
            if (splitTerms.Length == 2)
            {
                // With two words, the first must occur in Brand and the second in Range. For
                // example, "ab cd" needs Brand to contain AB and Range to contain CD.
                var brand = splitTerms[0];
                var range = splitTerms[1];

                return Vehicles.Where(a => a.Brand.Contains(brand) && a.Range.Contains(range));
            }
            //if there are more than 2 search terms
            //i.e. Brand, range and model
            else if (splitTerms.Length > 2)
            {
                //set first two array values to local variables
                var brand = splitTerms[0];
                // With three or more words, the first two filter Brand and Range and Model must
                // contain every remaining word. For example, "ab cd 150 2008" needs Brand to
                // contain AB, Range to contain CD, and Model to contain both 150 and 2008.
                var range = splitTerms[1];

                //positions of brand and range
                var brandAndRangePositions = new [] {0, 1};
                //remaining non-empty terms
                var items = splitTerms.Where((v, i) => i != brandAndRangePositions[0] && i != brandAndRangePositions[1] && !string.IsNullOrEmpty(v)).ToArray();

                // Filter all vehicles that match brand and range and contain all remaining terms in the model
                return Vehicles.Where(a => a.Brand.Contains(brand) && a.Range.Contains(range))
                    .Search(m => m.Model)
                    .ContainingAll(items);
            }
            //for read me search parameters demonstration
            else
            {
                // A single word is the only case left, since callers replace a blank term. It
                // matches if it occurs in any of Brand, Range or Model.
                return Vehicles.Where(a => a.Brand.Contains(searchTerm)
                                           || a.Range.Contains(searchTerm)
                                           || a.Model.Contains(searchTerm));
            }
        }
        /// <summary>
        /// Same per-request reuse as the caravan query, stored under the "vehicles" key; this needs
        /// HttpContext.Current.
        /// </summary>
        private IQueryable<Vehicle> GenerateVehicles()
        {
            //check if already cached
            var key = "vehicles";
            if (HttpContext.Current.Items[key] != null)
            {
                return (IQueryable<Vehicle>)HttpContext.Current.Items[key];
            }

            var vehicles = db.Vehicles.AsQueryable(); //get all data from database
            //add to execution cache
            HttpContext.Current.Items[key] = vehicles;

            return vehicles;
        }

        //UPLOAD .CSV
        public CsvResult UploadCsv(HttpPostedFile file)
        {
            StreamReader reader = new StreamReader(file.InputStream);

            string line;
            List<string> lines = new List<string>();
            // The whole upload is read into memory line by line, with surrounding whitespace
            // trimmed, before any parsing starts.
            while ((line = reader.ReadLine()) != null)
            {
                //Create list of vehicle lines from csv
                lines.Add(line.Trim());
            }

            //remove header
            lines.Remove(lines.FirstOrDefault());

            //remove the Grand Total line so it does not get uploaded.
            lines.Remove(lines.LastOrDefault());

            // The first and last lines have already been dropped as the header and the total line.
            // A file with one line or none leaves nothing to add, and the save then reports 0
            // rows. The new rows go into a separate short-lived context so that one SaveChanges
            // inserts them together.
            using (var dataBase = new CaravanMobileApplicationEntities())
            {
                foreach (var spline in lines)
                {
                    // Each remaining line becomes one Vehicle; a blank line still produces a
                    // Vehicle with empty text fields and zero weights.
                    Vehicle v = new Vehicle();
                    //split on the commas outside quotes; missing trailing columns are empty
                    var parsedVehicle = Regex.Split(spline, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Select(f => f.Trim(' ', '"')).Concat(Enumerable.Repeat(string.Empty, 14)).ToArray();
                    // The regex splits only on commas followed by an even number of quotes, that
                    // is, commas outside quoted fields. Spaces and quotes are then stripped from
                    // each field: A,"B, C",D gives A, B, C and D as three fields. Padding with 14
                    // empty strings keeps indexes 0 to 13 valid for short lines, and columns
                    // beyond the fourteenth are ignored.
                    v.Sref = parsedVehicle[0] != "" ? parsedVehicle[0] : string.Empty;
                    v.Reference = parsedVehicle[1] != "" ? parsedVehicle[1] : string.Empty;
                    v.Brand = parsedVehicle[2] != "" ? parsedVehicle[2] : string.Empty;
                    v.Range = parsedVehicle[3] != "" ? parsedVehicle[3] : string.Empty;
                    v.Model = parsedVehicle[4] != "" ? parsedVehicle[4] : string.Empty;
                    v.Current = parsedVehicle[5] != "" ? parsedVehicle[5] : string.Empty;
                    v.IntroDate = parsedVehicle[6] != "" ? parsedVehicle[6] : string.Empty;
                    v.DiscDate = parsedVehicle[7] != "" ? parsedVehicle[7] : string.Empty;
                    v.Type = parsedVehicle[8] != "" ? parsedVehicle[8] : string.Empty;
                    v.Body = parsedVehicle[9] != "" ? parsedVehicle[9] : string.Empty;
                    // An empty weight column becomes 0. Any other value must parse as an integer,
                    // or int.Parse throws. That exception is not a DbUpdateException, so it
                    // escapes the handler below and nothing from the file is saved.
                    v.Mass = parsedVehicle[10] != "" ? int.Parse(parsedVehicle[10]) : 0;
                    v.Gross = parsedVehicle[11] != "" ? int.Parse(parsedVehicle[11]) : 0;
                    v.Load = parsedVehicle[12] != "" ? int.Parse(parsedVehicle[12]) : 0;
                    v.TowCap = parsedVehicle[13] != "" ? int.Parse(parsedVehicle[13]) : 0;
                    dataBase.Vehicles.Add(v);
                }

                try
                {
                    // SaveChanges returns the number of entries written, which here is the number
                    // of inserted vehicles reported to the controller.
                    var recordsAdded = dataBase.SaveChanges();
                    return new CsvResult {RecordsAdded = recordsAdded, Exceptions = null};
                }
                catch (DbUpdateException ex)
                {
                    //log the message of each inner exception
                    var errors = ex.GetInnerExceptions().ToList();
                    // Errors are logged through a fresh context because the upload context still
                    // holds the unsaved vehicles, which its SaveChanges would try to insert again.
                    using (var dbLogEntityFrameworkErrors = new CaravanMobileApplicationEntities())
                    {
                        // errors starts with the DbUpdateException itself, followed by each
                        // InnerException down the chain, so one ErrorLog row is written for each
                        // level.
                        foreach (var innerException in errors)
                        {
                            var errorLog = new ErrorLog()
                            {
                                DateCreated = DateTime.Now,
                                Message = innerException.Message
                            };
                            dbLogEntityFrameworkErrors.ErrorLogs.Add(errorLog);
                        }
                        dbLogEntityFrameworkErrors.SaveChanges();
                    }
                    // The caller gets RecordsAdded 0 with the exception chain; if writing the log
                    // itself fails, that exception propagates instead.
                    return new CsvResult { RecordsAdded = 0, Exceptions = errors };
                }
            }
        }

    /// <summary>
    /// Result of UploadCsv: Exceptions is null after a successful save and holds the exception
    /// chain after a failed one.
    /// </summary>
    public class CsvResult
    {
        public int RecordsAdded { get; set; }
        public IEnumerable<Exception> Exceptions { get; set; }
    }

        #endregion

        /// <summary>
        /// Disposes only the search context; the contexts in UploadCsv are disposed by their using
        /// blocks.
        /// </summary>
        public void Dispose()
        {
            db.Dispose();
        }
    }
}
