/*
 * Before the base upgrade step, loads every Equipment, trims whitespace from its name, and then
 * renames duplicates so that each name is unique. The oldest entry in each group keeps the name,
 * and the others receive the first free " (n)" suffix.
 */
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
    public class UniqueWorkCenterNameUpgradeHandler : DorsanexUpgradeHandlerExtension
    {
        public override void OnUpgrade(HostUpgradeContext upgradeContext)
        {
            using (new IgnoreReadonlyScope())
            {
                // Loaded once so that both passes work on the same objects and the duplicate pass
                // sees the trimmed names.
                var workCenters = Query.All<Equipment>().ToArray();
                TrimWorkCenterNames(workCenters);
                RenameDuplicatedWorkCenters(workCenters);
            }
            
            base.OnUpgrade(upgradeContext);
        }

        private static void TrimWorkCenterNames(Equipment[] workCenters)
        {
            foreach (var workCenter in workCenters)
            {
                // Writes only when trimming changes the value, so names that are already clean are
                // not touched.
                if (!string.Equals(workCenter.Name, workCenter.Name.Trim()))
                    workCenter.Name = workCenter.Name.Trim();
            }
        }
        
        private static void RenameDuplicatedWorkCenters(Equipment[] workCenters)
        {
            // Seeded with every current name so that a generated name can never take one already
            // in use.
            var existingWorkCenterNames = workCenters.Select(x => x.Name).ToHashSet();

            var duplicatedWorkCenters = workCenters
                .GroupBy(x => x.Name)
                .Where(group => group.Count() > 1);

            foreach (var duplicatedWorkCenter in duplicatedWorkCenters)
            {
                var groupKey = duplicatedWorkCenter.Key;
                var suffix = 1;
                // Ordering by CreatedOn keeps the name on the earliest-created work center.
                foreach (var workCenter in duplicatedWorkCenter
                             .OrderBy(x => x.CreatedOn)
                             .Skip(1))
                {
                    string candidateName;
                    // Add both tests and reserves the name. With three "Lathe" entries plus an
                    // existing "Lathe (1)", the second tries "Lathe (1)", fails, and gets "Lathe
                    // (2)"; the third gets "Lathe (3)".
                    while (!existingWorkCenterNames.Add(candidateName = $"{groupKey} ({suffix++})"))
                    {
                        // intentionally left blank
                    }

                    workCenter.Name = candidateName;
                }
            }
        }
    }
}
