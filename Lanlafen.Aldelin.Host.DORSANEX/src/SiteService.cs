/*
 * Handles reading and changing sites through the ORM. For each create, update and remove it
 * registers a structural-unit action with the notifier so that subscribers learn of the change.
 * GetSite and GetEnterprise turn a missing row into a typed not-found exception. Remove runs in
 * its own scope, resolving the database context and department service from that scope's provider,
 * and deletes the root departments before the site itself. GetFor adds a per-user availability
 * check before mapping, and GetParentSite climbs parent units from a department up to its site.
 */
using AutoMapper;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Service for working with sites.
    /// </summary>
    public class SiteService : ISiteService
    {
        readonly IStructuralUnitNotifier structuralUnitNotifier;
        readonly ISiteMapper siteMapper;
        readonly IAvailabilitySettingsService availabilitySettingsService;
        readonly IInScopeExecutor<IServiceProvider> inScopeExecutor;

        Enterprise GetEnterprise(long enterpriseId)
        {
            var enterprise = Lanlafen.Orm.Query.SingleOrDefault<Enterprise>(enterpriseId);
            if (enterprise is null)
            {
                throw new EnterpriseNotFoundException();
            }
            return enterprise;
        }

        Site GetSite(long siteId)
        {
            var site = Lanlafen.Orm.Query.SingleOrDefault<Site>(siteId);
            if (site is null)
            {
                throw new SiteNotFoundException();
            }
            return site;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SiteService(IStructuralUnitNotifier structuralUnitNotifier, ISiteMapper siteMapper, IAvailabilitySettingsService availabilitySettingsService, IInScopeExecutor<IServiceProvider> inScopeExecutor)
        {
            this.structuralUnitNotifier = structuralUnitNotifier;
            this.siteMapper = siteMapper;
            this.availabilitySettingsService = availabilitySettingsService;
            this.inScopeExecutor = inScopeExecutor;
        }

        /// <inheritdoc/>
        public SiteModel GetFor(long id, string userSid)
        {
            var site = GetSite(id);

            // A site that exists but is not available to the user raises HasNoRightsForSite with
            // the site's name, rather than the not-found exception.
            if (!availabilitySettingsService.AvailableForUser(site, userSid))
            {
                throw new HasNoRightsForSite(site.Name);
            }

            return siteMapper.Map<Site, SiteModel>(site);
        }

        /// <inheritdoc/>
        public SiteModel Create(SiteModel siteModel)
        {
            var site = new Site(GetEnterprise(siteModel.EnterpriseId), siteModel.Name)
            {
                Description = siteModel.Description,
            };

            var dto = new SiteCreatedActionDto(site);
            structuralUnitNotifier.Register(dto);
            // The caller's model is returned with its Id filled in from the new site; all other
            // fields are returned unchanged.
            siteModel.Id = site.Id;
            return siteModel;
        }

        /// <inheritdoc/>
        public SiteModel Remove(long siteId)
        {
            return inScopeExecutor.ExecuteRead((serviceProvider) =>
            {
                var databaseContext = serviceProvider.GetRequiredService<IDatabaseContext>();
                var departmentService = serviceProvider.GetRequiredService<IDepartmentService>();

                var site = databaseContext.Session.Query.SingleOrDefault<Site>(siteId);
                if (site is null)
                {
                    throw new SiteNotFoundException();
                }

                // The site is mapped before any deletion, so the returned model and the removal
                // notification still carry its data.
                var result = siteMapper.Map<Site, SiteModel>(site);

                // Only departments with no owner department are collected. ToArray materializes
                // the ids before the loop, so the deletions do not alter the sequence being
                // enumerated.
                var rootDepartmentIdentifiers = site.Departments
                    .Where((department) => department.OwnerDepartment == null)
                    .Select((department) => department.Id)
                    .ToArray();
                foreach (var rootIdentifier in rootDepartmentIdentifiers)
                {
                    departmentService.Delete(rootIdentifier);
                }

                site.Remove();

                // The removal dto carries only the id, because it is built through the id-only
                // base constructor.
                var dto = new SiteRemovedActionDto(result.Id);
                structuralUnitNotifier.Register(dto);
                return result;
            });
        }

        /// <inheritdoc/>
        public SiteModel Update(SiteModel siteModel)
        {
            var site = GetSite(siteModel.Id);

            site.Name = siteModel.Name;
            site.Description = siteModel.Description;

            var dto = new SiteChangedActionDto(site);
            structuralUnitNotifier.Register(dto);
            // Returns the incoming model as given, not a fresh mapping of the updated site.
            return siteModel;
        }

        /// <inheritdoc/>
        public SiteModel GetParentSite(long departmentId)
        {
            IStructuralUnit structuralUnit = Lanlafen.Orm.Query.SingleOrDefault<DORSANEXDepartment>(departmentId);

            // Follows ParentUnit links until the current unit is a Site. For example, a department
            // under another department under a site stops after two steps.
            while (structuralUnit is not Site)
            {
                structuralUnit = structuralUnit.ParentUnit;
            }

            return siteMapper.Map<Site, SiteModel>(structuralUnit as Site);
        }
    }
}
