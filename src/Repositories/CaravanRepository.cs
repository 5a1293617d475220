/*
 * Searches caravans by make or model for paged lookups. The constructor takes a query over the
 * Caravans table that is shared for the rest of the request through HttpContext.Items. GetCaravans
 * sorts and pages the filtered query, and GetCaravansCount counts the same filter. Both replace a
 * blank term with a fixed default make.
 */
using CaravanMobileApplication.DataAccess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Web;
using CaravanMobileApplication;
using CaravanMobileApplication.Estensions;

namespace CaravanMobileApplication.Repositories
{
    public class CaravanRepository : IDisposable
    {
        private CaravanMobileApplicationEntities db = new CaravanMobileApplicationEntities();
        public IQueryable<Caravan> Caravans { get; set; }

        #region Constructors

        public CaravanRepository()
        {
            //caravans query
            Caravans = GenerateCaravans();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// pageNum counts from 1: with pageSize 10 and pageNum 3, the query skips 20 rows and takes
        /// the next 10, ordered by make and then model.
        /// </summary>
        public List<Caravan> GetCaravans(string searchTerm, int pageSize, int pageNum)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                searchTerm = "Jurgens"; //set to no pre populated searches
            }
            return GetCaravansQuery(searchTerm)
                .OrderBy(x => x.Make)
                .ThenBy(x => x.Model)
                .Skip(pageSize * (pageNum - 1))
                .Take(pageSize)
                .ToList();
        }

        /// <summary>
        /// Counts every match across all pages, using the same default term and filter as
        /// GetCaravans, so the result can serve as the paging total.
        /// </summary>
        public int GetCaravansCount(string searchTerm, int pageSize, int pageNum)
        {
            if (string.IsNullOrWhiteSpace(searchTerm))
            {
                searchTerm = "Jurgens"; //set to no pre populated searches
            }
            return GetCaravansQuery(searchTerm).Count();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A row matches when the lowercased term occurs in Make or Model. The query stays
        /// deferred, so the caller's ordering, paging or Count runs in the database.
        /// </summary>
        private IQueryable<Caravan> GetCaravansQuery(string searchTerm)
        {
            //ignore case
            searchTerm = searchTerm.ToLower();
            return Caravans.Where(a => a.Make.Contains(searchTerm)
                || a.Model.Contains(searchTerm));
        }
        /// <summary>
        /// HttpContext.Items lives for one request, so every repository built during that request
        /// reuses the query stored under the "Caravans" key. This needs a current HTTP context.
        /// </summary>
        private IQueryable<Caravan> GenerateCaravans()
        {
            //check if already cached
            var key = "Caravans";
            if (HttpContext.Current.Items[key] != null)
            {
                return (IQueryable<Caravan>)HttpContext.Current.Items[key];
            }
            
            // AsQueryable only builds the query; no rows are read until a caller enumerates it or
            // counts it.
            var caravans = db.Caravans.AsQueryable(); //get all data from database
            //add to execution cache
            HttpContext.Current.Items[key] = caravans;

            return caravans;
        }

        #endregion

        public void Dispose()
        {
            db.Dispose();
        }
    }
}
