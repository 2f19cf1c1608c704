/*
 * Builds and updates brigade reference-book entities from input DTOs through the
 * ReferenceBookEntityFactory hooks. Validate checks the name, ConstructEntity gives a blank
 * entity, and InternalUpdate copies the name, resolves the brigadier and brings the employee set
 * in line with the DTO. Users are looked up through the injected IUserStore, which is held in a
 * field.
 */
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class BrigadeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfBrigade, TDto>
    where TDto: IIdContainer, IBrigadeInputModel, IExtraFieldsModel
  {
    private readonly IUserStore userStore;

    /// <inheritdoc />
    protected override ReferenceBookOfBrigade ConstructEntity(TDto dto) =>
      new ReferenceBookOfBrigade();

    /// <inheritdoc />
    protected override void Validate(TDto dto)
    {
      // Only the name is required; a missing brigadier or an empty employee list passes
      // validation.
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    /// <inheritdoc />
    protected override void InternalUpdate(ReferenceBookOfBrigade entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() =>
      {
        entity.Name = dto.Name;
      }, isCreation);
      // A null BrigadierId clears the brigadier rather than keeping the previous one.
      entity.Brigadier = dto.BrigadierId.HasValue ? userStore.GetUser<DorsanexUser>(dto.BrigadierId.Value, false) : null;
      SetEmployees(entity, dto);
    }

    /// <summary>
    /// Brings entity.Employees in line with dto.EmployeesIds by removing and adding members instead
    /// of replacing the collection. For example, current employees 1, 2 and 3 with ids [2, 4]
    /// remove 1 and 3, keep 2 and add 4.
    /// </summary>
    private void SetEmployees(ReferenceBookOfBrigade entity, TDto dto)
    {
      // deleting employees
      var deletingEmployees = entity.Employees
        .Where(c => !dto.EmployeesIds.Contains(c.Id)).ToList();
      // The query reads the collection it changes, so it is materialized before removing.
      foreach (var employee in deletingEmployees) {
        entity.Employees.Remove(employee);
      }
      // adding employees
      var addingEmployeeIds = dto.EmployeesIds
        .Where(c => !entity.Employees.Select(d => d.Id).Contains(c));
      var addingEmployees = userStore
        .GetUsersQuery<DorsanexUser>(false)
        .Where(c => addingEmployeeIds.Contains(c.Id));
      entity.Employees.AddRange(addingEmployees);
    }

    /// <inheritdoc />
    public BrigadeFactory(
      IDatabaseContext databaseContext,
      IExtraFieldsService extraFieldsService,
      IRepositoryExceptionBuilder exceptionBuilder,
      IUserStore userStore)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
      this.userStore = userStore;
    }
  }
}
