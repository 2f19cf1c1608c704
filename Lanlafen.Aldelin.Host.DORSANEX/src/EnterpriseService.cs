/*
 * Creates, updates, removes and reads enterprises, registering a matching action object with the
 * notifier after each change. Every lookup goes through GetEnterprise, which turns a missing row
 * into EnterpriseNotFoundException. GetFor also checks the user's availability before mapping the
 * entity to the requested type.
 */
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;

using Lanlafen.Orm;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EnterpriseService : IEnterpriseService
  {
    private readonly IStructuralUnitNotifier structuralUnitNotifier;

    private readonly IEnterpriseMapper mapper;

    private readonly IAvailabilitySettingsService availabilitySettingsService;

    private readonly ISiteService siteService;


    private Enterprise GetEnterprise(long id)
    {
      var enterprise = Query.SingleOrDefault<Enterprise>(id);

      if (enterprise == null)
      {
        throw new EnterpriseNotFoundException();
      }

      return enterprise;
    }


    public T GetFor<T>(long id, string userSid)
    {
      var enterprise = GetEnterprise(id);

      // The enterprise is cast to the group-availability interface; a user without access gets
      // HasNoRightsForEnterprise carrying the enterprise name.
      if (!availabilitySettingsService.AvailableForUser((IAvailableToTheGroupStructuralUnit)enterprise, userSid))
      {
        throw new HasNoRightsForEnterprise(enterprise.Name);
      }

      return mapper.Map<Enterprise, T>(enterprise);
    }


    public EnterpriseModel Create(EnterpriseModel enterpriseModel)
    {
      var enterprise = new Enterprise(enterpriseModel.Name)
      {
        Description = enterpriseModel.Description
      };
      enterprise.Schedule = new Schedule(Session.Current);
      
      var notifyAction = new EnterpriseCreatedActionDto(enterprise.Id, enterprise.Name);
      structuralUnitNotifier.Register(notifyAction);

      return mapper.Map<Enterprise, EnterpriseModel>(enterprise);
    }


    public EnterpriseModel Remove(long enterpriseId)
    {
      var enterprise = GetEnterprise(enterpriseId);
      // The model is mapped before the sites and the enterprise are removed, so the returned model
      // and the removal notice describe the enterprise as it was.
      var model = mapper.Map<Enterprise, EnterpriseModel>(enterprise);

      // Each site is removed through the site service before the enterprise itself.
      foreach (var site in enterprise.Sites)
      {
        siteService.Remove(site.Id);
      }

      enterprise.Remove();
      
      var notifyAction = new EnterpriseRemovedActionDto(model.Id);
      structuralUnitNotifier.Register(notifyAction);

      return model;
    }


    public EnterpriseModel Update(EnterpriseModel enterpriseModel)
    {
      var enterprise = GetEnterprise(enterpriseModel.Id);

      enterprise.Name = enterpriseModel.Name;
      enterprise.Description = enterpriseModel.Description;
      
      var notifyAction = new EnterpriseChangedActionDto(enterprise.Id, enterprise.Name);
      structuralUnitNotifier.Register(notifyAction);

      // Returns the incoming model rather than remapping the entity, so any field not copied above
      // is echoed back as the caller sent it.
      return enterpriseModel;
    }


    public EnterpriseService(IStructuralUnitNotifier structuralUnitNotifier, IEnterpriseMapper mapper, IAvailabilitySettingsService availabilitySettingsService, ISiteService siteService)
    {
      this.structuralUnitNotifier = structuralUnitNotifier;
      this.mapper = mapper;
      this.availabilitySettingsService = availabilitySettingsService;
      this.siteService = siteService;
    }
  }
}
