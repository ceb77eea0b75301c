/*
 * Removes collection plan status rows whose plan id matches no stored collection plan. Both tables
 * are loaded whole into memory through one data context, and the orphans are found by a linear
 * search and deleted in a single save.
 */
using Microsoft.EntityFrameworkCore;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Usecase.Interface;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OPCUA.Admin.Usecase
{
    public class FindAndRemoveDeletedCollectionPlans : IFindAndRemoveDeletedCollectionPlans
    {
        public async Task Execute()
        {
            using var dataContext = new DataContext();
            var dbCollectionPlanStatus = await dataContext.CollectionPlansStatus.ToListAsync();

            // With no statuses there is nothing to orphan, so the plan table is never read.
            if (dbCollectionPlanStatus == null || dbCollectionPlanStatus.Count == 0)
                return;

            var dbCollectionPlans = await dataContext.CollectionPlans.ToListAsync();

            var filteredStatuses = new List<CollectionPlanStatus>();

            foreach (var status in dbCollectionPlanStatus)
            {
                var collectionPlan = dbCollectionPlans.Find(w => status.CollectionPlanId == w.Id);

                if (collectionPlan == null)
                    filteredStatuses.Add(status);
            }

            // Skips the save when every status still has a matching plan.
            if (filteredStatuses.Count == 0)
                return;
            dataContext.CollectionPlansStatus.RemoveRange(filteredStatuses);
            await dataContext.SaveChangesAsync();
        }
    }
}
