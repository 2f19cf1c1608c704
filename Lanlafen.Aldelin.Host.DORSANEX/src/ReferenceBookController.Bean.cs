/*
 * Serves generic grids of reference books and other entities over HTTP. A type name from the route
 * is matched against the domain's persistent types and queried through the injected session. Each
 * row is flattened into a dictionary of display values, and total counts come from the same
 * filter. Before saving, a uniqueness check reads the unique IndexAttribute declarations on the
 * record type and, for localizable types, on its localization type; each key field is tested by a
 * reflected call to Any or AnyLocalization, which builds an expression predicate at run time.
 * Removal refuses records still linked to a program-version association and moves downtime rows to
 * the default reason before deleting.
 */
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Reflection;
 
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class ReferenceBookController
    {
        private readonly IDatabaseContext dbContext;
        private readonly ReferenceBookService referenceBookService;
        private readonly IGridColumnService gridColumnService;
        private readonly ITitleService titleService;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly IExtraFieldsService extraFieldsService;
        /// <summary>
        /// The cache that GetProductInfo(wcId) uses to resolve product and control program
        /// information for a program name.
        /// </summary>
        private readonly SuitableProductProgramTechnologyCache processingProgramEventUtil;

        /// <summary>
        /// Property names that get no grid column. Of the shown endpoints, only
        /// GetEntityDatasColumns reads this list; the data endpoints apply their own property
        /// filters.
        /// </summary>
        private static readonly string[] excludeFields = new string[] { nameof(DORSANEXDomainObject.Id), nameof(DORSANEXDomainObject.VersionId), nameof(DORSANEXDomainObject.CreatedOn), nameof(DORSANEXDomainObject.CreatedBy), nameof(DORSANEXDepartment.Site), nameof(DORSANEXDepartment.OwnerDepartment), nameof(DORSANEXDepartment.Departments), nameof(DORSANEXDepartment.Equipments), "WorkingHours", nameof(ReferenceBookOfThreeDModel.OriginalModelFile), nameof(Dashboard.Options), nameof(ReferenceBookOfProducts.Localizations) };

        public ReferenceBookController(IDatabaseContext dbContext,
            ReferenceBookService referenceBookService, IGridColumnService gridColumnService, ITitleService titleService,
            ILocalizationService<LocalizationResources> localizer, IExtraFieldsService extraFieldsService,
            SuitableProductProgramTechnologyCache processingProgramEventUtil)
        {
            // Every dependency except dbContext is checked and throws ArgumentNullException when
            // null.
            this.dbContext = dbContext;
            this.referenceBookService = referenceBookService ?? throw new ArgumentNullException(nameof(referenceBookService));
            this.gridColumnService = gridColumnService ?? throw new ArgumentNullException(nameof(gridColumnService));
            this.titleService = titleService ?? throw new ArgumentNullException(nameof(titleService));
            this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            this.extraFieldsService = extraFieldsService ?? throw new ArgumentNullException(nameof(extraFieldsService));
            this.processingProgramEventUtil = processingProgramEventUtil ?? throw new ArgumentNullException(nameof(processingProgramEventUtil));
        }

        #region ReferenceBookOfControlPrograms

        [HttpGet("getReferenceBookOfControlProgramsRecord/{recordId}")]
        public ReferenceBookRecordModel GetReferenceBookOfControlProgramsRecord(long recordId)
        {
            // The array picks the fields of ReferenceBookOfControlPrograms that go into the record
            // model, while GetReferenceBookRecord passes null for the generic case.
            return referenceBookService.CreateReferenceBookRecordModel(typeof(ReferenceBookOfControlPrograms), recordId, new string[]
            { 
                nameof(ReferenceBookOfControlPrograms.Name),
                nameof(ReferenceBookOfControlPrograms.ProgramType),
                nameof(ReferenceBookOfControlPrograms.ProcessingType),
                nameof(ReferenceBookOfControlPrograms.Category),
                nameof(ReferenceBookOfControlPrograms.Department),
                nameof(ReferenceBookOfControlPrograms.Comment),
                nameof(ReferenceBookOfControlPrograms.Channel)
            });
        }

        [HttpGet("getVersionOfControlProgram/{versionId}")]
        public VersionOfControlProgramModel GetVersionOfControlProgram(long versionId)
        {
            return new VersionOfControlProgramModel(dbContext.Session.Query.Single<VersionOfControlProgram>(versionId));
        }
        #endregion

        [HttpGet("getStatuses")]
        public SelectItem<long>[] GetStatuses()
        {
            return new[]
            {
                new SelectItem<long>
                {
                    // Id carries the enum's numeric value through Convert.ToInt64, Name its
                    // display name from GetName, and Enum its identifier.
                    Id = Convert.ToInt64(Status.NotActive), Name = Status.NotActive.GetName(), Enum = nameof(Status.NotActive)
                },
                new SelectItem<long>
                {
                    Id = Convert.ToInt64(Status.Active), Name = Status.Active.GetName(), Enum = nameof(Status.Active)
                }
            };
        }

        [HttpGet("getProductTypes")]
        public ReferenceBookOfProductTypeModel[] GetProductTypes()
        {
            // Returns every product type, unfiltered and unpaged.
            return dbContext.Session.Query.All<ReferenceBookOfProductType>().Select(t => new ReferenceBookOfProductTypeModel(t)).ToArray();
        }

        [HttpPost("getReferenceBookDatas/{referenceBookTypeName}")]
        public ActionResult<List<Dictionary<string, object>>> GetReferenceBookDatas(string referenceBookTypeName, [FromBody] GridRequestOptions gridOptions)
        {
            var list = new List<Dictionary<string, object>>();
            // Single throws InvalidOperationException unless exactly one persistent
            // ReferenceBookBase subclass has this simple name, so an unknown name fails the
            // request.
            var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookTypeName);
            var options = gridOptions.ToFilterOptions(type);
            // source stays unfiltered and is reused below for the total count, while queryable
            // carries the grid options.
            var source = (IQueryable<ReferenceBookBase>)dbContext.Session.Query.All(type);
            var queryable = source.Options(type, options);
            var includeFields = new List<string>();
            // The emitted columns are every localizable property, plus stored [Field] properties
            // that are not lazy-loaded, not marked Recycled or IgnoreInGrid, and not the
            // Localizations collection. The list is built once from the type and reused for every
            // row.
            var extraFieldsType = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(f =>
                f.GetCustomAttribute<LocalizableFieldAttribute>() != null ||
                (f.GetCustomAttribute<FieldAttribute>() != null && !f.GetCustomAttribute<FieldAttribute>().LazyLoad &&
                 f.GetCustomAttribute<RecycledAttribute>() == null &&
                 f.GetCustomAttribute<IgnoreInGridAttribute>() == null && f.Name != nameof(ReferenceBookOfProducts.Localizations)));
            foreach (PropertyInfo propertyInfo in extraFieldsType)
            {
                includeFields.Add(propertyInfo.Name);
            }
            // Extra-field definitions are fetched once, for the owner type derived from the type
            // name, and every row then gets one value per definition.
            var extraFields = extraFieldsService.GetByOwnerFromDomain(type.Name.GetOwnerType()).ToArray();

            // Enumerating queryable runs the query, and each record becomes a dictionary keyed by
            // property name.
            foreach (ReferenceBookBase referenceBook in queryable)
            {
                var dictionary = new Dictionary<string, object>();
                foreach (var fieldName in includeFields)
                {
                    var prop = type.GetProperty(fieldName);
                    var propValue = prop.GetValue(referenceBook);
                    if (propValue != null)
                    {
                        // Reference values are replaced by text, resolved through the declared
                        // property type: a single entity becomes its display text and an entity
                        // set becomes the helper's joined texts. Scalars and nulls pass through
                        // unchanged.
                        if (propValue.GetType().IsSubclassOf(typeof(Entity)))
                        {
                            propValue = referenceBookService.ReferenceBookHelper.GetDisplayEntityText(prop.PropertyType, propValue);
                        }
                        else if (propValue.GetType().IsSubclassOf(typeof(EntitySetBase)))
                        {
                            propValue = referenceBookService.ReferenceBookHelper.GetJoinedDiplayEntityTexts(prop.PropertyType, propValue);
                        }
                    }
                    dictionary.Add(fieldName, propValue);
                }
                var extraFieldContainer = new ExtraFieldsContainer();
                foreach (var extraField in extraFields)
                {
                    extraFieldContainer.Add(extraField.Item1.Name, extraFieldsService.GetExtraFieldValue(referenceBook, extraField.Item1));
                }
                // Extra-field values are nested under the single ExtraFields key instead of being
                // spread as top-level columns.
                dictionary.Add(nameof(IExtraFieldOwner.ExtraFields), extraFieldContainer);
                list.Add(dictionary);
            }
            var request = Request;
            var result = new GridRequestResult<Dictionary<string, object>>()
            {
                TotalCount = gridOptions.RequireTotalCount == true ? source.Where(type, options.Filter).Count() : null,
                Data = list.ToArray()
            };
            return request.CreateResponse(result);
        }

        [HttpPost("getReferenceBookDatasTotalCount/{referenceBookTypeName}")]
        public int GetReferenceBookDatasTotalCount(string referenceBookTypeName, [FromBody] GridRequestOptions gridOptions)
        {
            // Uses the same type lookup and filter as GetReferenceBookDatas, counted without
            // building any rows.
            var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookTypeName);
            var source = (IQueryable<ReferenceBookBase>)dbContext.Session.Query.All(type);
            var options = gridOptions.ToFilterOptions(type);
            return source.Where(type, options.Filter).Count();
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("removeReferenceBookRecord/{referenceBookTypeName}/{recordId}")]
        public ActionResult RemoveReferenceBookRecord(string referenceBookTypeName, long recordId)
        {
            var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookTypeName);
            // The key is built from the resolved type and the id, and the result is used as
            // ReferenceBookBase.
            var referenceBookRecord = dbContext.Session.Query.Single(Key.Create(Domain.Current, type, recordId)) as ReferenceBookBase;
            // Any association whose program version belongs to a control program with this
            // record's Id blocks removal. The first link found is named in the localized error
            // together with its version name and technology version name.
            var programVersionLink = dbContext.Session.Query.All<NCProgramTechnologyOperationProgramVersionAssociation>().FirstOrDefault(l => referenceBookRecord.Id == l.ProgramVersion.ControlProgram.Id);
            if (programVersionLink != null)
            {
                throw new InvalidOperationException(localizer.Translate("cantRemoveProgramWithJobTechnologyOperationRunLink", programVersionLink.ProgramVersion.Name, programVersionLink.Operation.Stage.TechnologyVersion.Name));
            }

            // Downtime rows that point at a reason being removed are bulk-updated to the
            // system-defined default reason before the removal, so none is left referencing the
            // deleted record.
            if (referenceBookRecord is ReferenceBookReasonsOfDowntime referenceBookReason)
            {
                var defaultDowntimeReason = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default);
                dbContext.Session.Query.All<DowntimeReason>().Where(x => x.Reason == referenceBookReason).Set(x => x.Reason, x => defaultDowntimeReason).Update();
            }
            referenceBookRecord.Remove();
            // An empty string body signals success.
            return Request.CreateResponse(string.Empty);
        }

        [Demand(DORSANEXPermission.ManageReferenceBooks)]
        [HttpPost("saveReferenceBookRecord")]
        public long SaveReferenceBookRecord([FromBody] ReferenceBookRecordModel referenceBookRecordModel)
        {
            // Uniqueness is checked before anything is written. On failure, the conflicting field
            // and the record type are turned into captions for the localized message.
            if (!CheckUnique(referenceBookRecordModel, out string fieldName))
            {
                var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookRecordModel.ReferenceBookTypeName);
                var name = titleService.GetCaption(type, fieldName);
                var recordTitle = titleService.GetCaption(type);
                throw new FieldsOfReferenceBookMustBeUniqeException(localizer.Translate("fieldXOfReferenceBookYMustBeUnique", name, recordTitle));
            }
            // Persisting is delegated to the factory, and the saved object's Id is returned.
            var obj = referenceBookService.ReferenceBookFactory.SaveReferenceBookByModel(referenceBookRecordModel);
            return obj.Id;
        }

        /// <summary>
        /// Tells whether another T (with an Id different from id) already stores value in
        /// propertyName. It builds entity =&gt; entity.propertyName == value &amp; entity.Id != id
        /// and runs Any against the session. It is public because CheckTypeUnique finds it with
        /// Type.GetMethod(string), which searches public members only.
        /// </summary>
        public bool Any<T>(long id, string propertyName, object value) where T : Entity
        {
            ParameterExpression entity = Expression.Parameter(typeof(T), null);
            Expression propExpression = Expression.Constant(value);
            if (value != null)
            {
                var propType = typeof(T).GetProperty(propertyName).PropertyType;
                // When the model's value type differs from the property type, it is converted
                // inside the expression. The order is a static Parse taking the value's own type,
                // then Parse(string) over value.ToString(), otherwise a plain Convert. For
                // example, a long 5 for an int property finds no int.Parse(long), so
                // int.Parse("5") is used.
                if (propType != value.GetType())
                {
                    var parseMethod = propType.GetMethod("Parse", new Type[] { value.GetType() });
                    var extParseMethod = propType.GetMethod("Parse", new Type[] { typeof(string) });
                    if (parseMethod != null)
                    {
                        propExpression = Expression.Call(parseMethod, propExpression);
                    }
                    else if (extParseMethod != null)
                    {
                        propExpression = Expression.Call(extParseMethod, Expression.Constant(value.ToString()));

                    }
                    else
                    {
                        propExpression = Expression.Convert(propExpression, propType);
                    }
                }
            }
            // Expression.And on two booleans is a logical AND that evaluates both sides. For a new
            // record id is 0, so the Id condition compares against 0.
            var body = Expression.And(
                Expression.Equal(Expression.Property(entity, propertyName), propExpression),
                Expression.NotEqual(Expression.Property(entity, nameof(ReferenceBookBase.Id)), Expression.Constant(id)));
            var lambda = Expression.Lambda<Func<T, bool>>(body, entity);
            return dbContext.Session.Query.All<T>().Any(lambda);
        }

        /// <summary>
        /// Localization counterpart of Any: it looks for a T row whose propertyName equals value
        /// and whose Target has a different Id. value is converted against the property type of T
        /// in the same Parse/Convert order as Any.
        /// </summary>
        public bool AnyLocalization<T, L>(long id, string cultureName, string propertyName, object value) where T : DORSANEXLocalization<L> where L : Entity
        {
            ParameterExpression localization = Expression.Parameter(typeof(T), null);
            ParameterExpression target = Expression.Parameter(typeof(L), null);
            Expression cultureExpression = Expression.Constant(cultureName);
            Expression propExpression = Expression.Constant(value);
            if (value != null)
            {
                var propType = typeof(T).GetProperty(propertyName).PropertyType;
                if (propType != value.GetType())
                {
                    var parseMethod = propType.GetMethod("Parse", new Type[] { value.GetType() });
                    var extParseMethod = propType.GetMethod("Parse", new Type[] { typeof(string) });
                    if (parseMethod != null)
                    {
                        propExpression = Expression.Call(parseMethod, propExpression);
                    }
                    else if (extParseMethod != null)
                    {
                        propExpression = Expression.Call(extParseMethod, Expression.Constant(value.ToString()));
                    }
                    else
                    {
                        propExpression = Expression.Convert(propExpression, propType);
                    }
                }
            }
            // For an existing record (non-zero id) the match is also limited to cultureName, so
            // equal text in another culture does not count. For a new record (id 0), rows in every
            // culture are considered.
            bool newReferenceBook = id == 0;
            System.Linq.Expressions.BinaryExpression body;
            if (!newReferenceBook)
            {
                body = Expression.And(
                    Expression.Equal(Expression.Property(localization, propertyName), propExpression),
                    Expression.NotEqual(Expression.Property(Expression.Property(localization, nameof(DORSANEXLocalization<L>.Target)), nameof(ReferenceBookBase.Id)), Expression.Constant(id)));
                body = Expression.And(body, Expression.Equal(Expression.Property(localization, nameof(DORSANEXLocalization.CultureName)), cultureExpression));
            }
            else
            {
                body = Expression.And(
                    Expression.Equal(Expression.Property(localization, propertyName), propExpression),
                    Expression.NotEqual(Expression.Property(Expression.Property(localization, nameof(DORSANEXLocalization<L>.Target)), nameof(ReferenceBookBase.Id)), Expression.Constant(id)));
            }
            var lambda = Expression.Lambda<Func<T, bool>>(body, localization);
            return dbContext.Session.Query.All<T>().Any(lambda);
        }

        /// <summary>
        /// Returns false with fieldName set to the first key field whose value is already taken.
        /// The record type is checked first; if it implements IDPALocalizable&lt;&gt;, its generic
        /// argument is checked next against the same model fields.
        /// </summary>
        private bool CheckUnique(ReferenceBookRecordModel referenceBookRecordModel, out string fieldName)
        {
            fieldName = null;
            var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookRecordModel.ReferenceBookTypeName);
            if (!CheckTypeUnique(type, referenceBookRecordModel, out fieldName))
            {
                return false;
            }
            if (TypeHelper.IsOfGenericInterface(type, typeof(IDPALocalizable<>)))
            {
                // GetInterface takes the CLR name with the arity suffix, hence the backtick-1
                // form.
                var localizationType = type.GetInterface("IDPALocalizable`1").GetGenericArguments()[0];
                if (!CheckTypeUnique(localizationType, referenceBookRecordModel, out fieldName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks every unique IndexAttribute on type and tests each of its key fields on its own,
        /// so a composite index is enforced field by field. Key fields absent from the model are
        /// skipped. On success fieldName is set to an empty string.
        /// </summary>
        private bool CheckTypeUnique(Type type, ReferenceBookRecordModel referenceBookRecordModel, out string fieldName)
        {
            foreach (var item in type.GetCustomAttributes<IndexAttribute>())
            {
                if (item.Unique)
                {
                    foreach (var field in item.KeyFields)
                    {
                        var dtoField = referenceBookRecordModel.Fields.SingleOrDefault(f => f.Name == field);
                        if (dtoField != null)
                        {
                            // Entity-typed fields arrive as a type name plus an id and are loaded
                            // into the actual entity, so the predicate compares entity references.
                            // Other fields use the raw model value.
                            var value = dtoField.FieldType == FieldType.Entity ? GetEntityValue(((EntityFieldTypeModel)dtoField.FieldTypeModel)) : dtoField.Value;
                            bool result = false;
                            // Localization types go through AnyLocalization with the current
                            // culture, using the localized entity type taken from
                            // DORSANEXLocalization<>; other types go through Any. Both are closed
                            // over the runtime type with MakeGenericMethod and invoked by
                            // reflection.
                            if (TypeHelper.IsOfGenericType(type, typeof(DORSANEXLocalization<>)))
                            {
                                var lt = (TypeHelper.GetGenericType(type, typeof(DORSANEXLocalization<>))).GetGenericArguments()[0];
                                result = (bool)typeof(ReferenceBookController).GetMethod(nameof(AnyLocalization)).MakeGenericMethod(type, lt).Invoke(this, new object[] { referenceBookRecordModel.Id, LocalizationContext.Current.CultureName, field, value });
                            }
                            else
                            {
                                result = (bool)typeof(ReferenceBookController).GetMethod(nameof(Any)).MakeGenericMethod(type).Invoke(this, new object[] { referenceBookRecordModel.Id, field, value });
                            }
                            // The first conflicting key field ends the search.
                            if (result)
                            {
                                fieldName = field;
                                return false;
                            }
                        }
                    }
                }
            }
            fieldName = "";
            return true;
        }

        /// <summary>
        /// Loads the entity an EntityFieldTypeModel points to. OfType is bound by reflection to
        /// turn the untyped query into a typed one, which is then cast to a base type whose Id can
        /// be filtered. Only descendants of DORSANEXDomainObject and Security.Subject are
        /// supported, and a missing id gives null.
        /// </summary>
        private Entity GetEntityValue(EntityFieldTypeModel dtoFieldFieldTypeModel)
        {
            Type entityType = Domain.Current.Configuration.Types.PersistentTypes.Single(x => x.Name == dtoFieldFieldTypeModel.EntityTypeName);
            MethodInfo oftypeMethod = typeof(Queryable).GetMethod("OfType").MakeGenericMethod(entityType);
            var query = dbContext.Session.Query.All(entityType);
            if (typeof(DORSANEXDomainObject).IsAssignableFrom(entityType))
            {
                return ((IQueryable<DORSANEXDomainObject>)oftypeMethod.Invoke(null, new object[] { query })).SingleOrDefault(x => x.Id == dtoFieldFieldTypeModel.EntityId);
            }
            else if (typeof(Security.Subject).IsAssignableFrom(entityType))
            {
                return ((IQueryable<Security.Subject>)oftypeMethod.Invoke(null, new object[] { query })).SingleOrDefault(x => x.Id == dtoFieldFieldTypeModel.EntityId);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        [HttpGet("getReferenceBookRecord/{referenceBookTypeName}/{recordId}")]
        public ReferenceBookRecordModel GetReferenceBookRecord(string referenceBookTypeName, long recordId)
        {
            // Passing null for the field list leaves the choice of fields to the service.
            return referenceBookService.CreateReferenceBookRecordModel(referenceBookTypeName, recordId, null);
        }

        [HttpPost("getEntityDatas/{entityTypeName}")]
        public ActionResult GetEntityDatas(string entityTypeName, [FromBody] GridRequestOptions gridOptions)
        {
            var list = new List<Dictionary<string, object>>();
            // Unlike the reference-book endpoints, any persistent Entity subclass can be named
            // here.
            var entityType = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(Entity)) && t.Name == entityTypeName);
            IQueryable<Entity> queryable = null;
            var options = gridOptions.ToFilterOptions(entityType);
            MethodInfo oftypeMethod = typeof(Queryable).GetMethod("OfType");
            var hm = dbContext.Session.Query.All(entityType);
            // OfType is bound to entityType at run time, so the untyped query becomes the
            // IQueryable<Entity> that the grid extensions accept.
            queryable = (IQueryable<Entity>)oftypeMethod.MakeGenericMethod(entityType).Invoke(null, new object[] { hm });
            var pagedQueryable = queryable.Options(entityType, options);
            var includeFields = new List<string>();

            // Included properties are localizable ones and non-Recycled [Field] properties other
            // than Localizations. Unlike GetReferenceBookDatas, this filter does not consult lazy
            // loading or IgnoreInGrid.
            var extraFieldsType = entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(f =>
                f.GetCustomAttribute<LocalizableFieldAttribute>() != null ||
                (f.GetCustomAttribute<FieldAttribute>() != null && f.GetCustomAttribute<RecycledAttribute>() == null &&
                !f.GetType().IsSubclassOf(typeof(EntitySet<>)) && f.Name != nameof(ReferenceBookOfProducts.Localizations)));

            foreach (PropertyInfo propertyInfo in extraFieldsType)
            {
                includeFields.Add(propertyInfo.Name);
            }

            foreach (Entity entity in pagedQueryable)
            {
                var dictionary = new Dictionary<string, object>();
                foreach (var fieldName in includeFields)
                {
                    var prop = entityType.GetProperty(fieldName);
                    var propValue = prop.GetValue(entity);
                    // An entity value becomes its display text when it implements IDisplaysText;
                    // otherwise it becomes its Id, read by reflection through the declared
                    // property type.
                    if (propValue != null && propValue.GetType().IsSubclassOf(typeof(Entity)))
                    {
                        if (propValue is IDisplaysText idt)
                        {
                            propValue = idt.GetDisplayText();
                        }
                        else
                        {
                            propValue = prop.PropertyType.GetProperty("Id").GetValue(propValue);
                        }
                    }
                    // Entity-set values are left out of the row: a value whose base type derives
                    // from EntitySetBase is skipped, while nulls are still added.
                    var typeOfValue = propValue?.GetType().BaseType;
                    if (!(propValue != null && typeOfValue != null && typeof(EntitySetBase).IsAssignableFrom(typeOfValue)))
                    {
                        dictionary.Add(fieldName, propValue);
                    }
                }
                list.Add(dictionary);
            }
            // With a requested total count the rows are wrapped in GridRequestResult; otherwise
            // the bare list is returned. The response shape therefore depends on
            // RequireTotalCount.
            if (gridOptions.RequireTotalCount != null && gridOptions.RequireTotalCount.Value)
            {
                var totalCount = queryable.Where(entityType, options.Filter).Count();
                var response = Request.CreateResponse(new GridRequestResult<Dictionary<string, object>>() { TotalCount = totalCount, Data = list.ToArray() });
                return response;
            }
            return Request.CreateResponse(list);
        }

        [HttpPost("getEntityDatasTotalCount/{entityTypeName}")]
        public int GetEntityDatasTotalCount(string entityTypeName, [FromBody] GridRequestOptions gridOptions)
        {
            var oftypeMethod = typeof(Queryable).GetMethod("OfType");
            var entityType = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(Entity)) && t.Name == entityTypeName);
            var query = dbContext.Session.Query.All(entityType);
            var queryable = (IQueryable<Entity>)oftypeMethod.MakeGenericMethod(entityType).Invoke(null, new object[] { query });
            var options = gridOptions.ToFilterOptions(entityType);
            // Counts with the filter only, matching the TotalCount in GetEntityDatas.
            return queryable.Where(entityType, options.Filter).Count();
        }

        [HttpGet("getEntityDatasColumns/{entityTypeName}")]
        public GridColumnOptions[] GetEntityDatasColumns(string entityTypeName)
        {
            var type = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(Entity)) && t.Name == entityTypeName);
            var gridColumns = new List<GridColumnOptions>();

            // The property selection follows GetReferenceBookDatas, but it also drops
            // excludeFields and does not check lazy loading.
            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(f =>
                f.GetCustomAttribute<LocalizableFieldAttribute>() != null ||
                (f.GetCustomAttribute<FieldAttribute>() != null
                 && f.GetCustomAttribute<RecycledAttribute>() == null && f.GetCustomAttribute<IgnoreInGridAttribute>() == null
                 && !excludeFields.Contains(f.Name) && f.Name != nameof(ReferenceBookOfProducts.Localizations)));

            foreach (PropertyInfo propertyInfo in properties)
            {
                // Entity-set properties get no column, and each remaining property becomes a
                // captioned column typed by its property type.
                if (!typeof(EntitySetBase).IsAssignableFrom(propertyInfo.PropertyType))
                    gridColumns.Add(gridColumnService.CreateColumnWithCaption(propertyInfo.PropertyType, type, propertyInfo.Name, null));
            }

            return gridColumns.ToArray();
        }

        [HttpGet("getDisplayText/{entityTypeName}/{recordId}")]
        public string GetDisplayText(string entityTypeName, long recordId)
        {
            var entityType = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(Entity)) && t.Name == entityTypeName);
            var entity = dbContext.Session.Query.Single(Key.Create(Domain.Current, entityType, recordId));
            // Entities without IDisplaysText fall back to the id as text, for example 42 becomes
            // "42".
            if (entity is IDisplaysText)
            {
                return (entity as IDisplaysText).GetDisplayText();
            }
            return recordId.ToString();
        }
    }
}
