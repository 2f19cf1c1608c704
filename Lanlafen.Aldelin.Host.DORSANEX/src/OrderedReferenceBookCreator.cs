/*
 * Adds sort-order handling for reference books that carry SortOrder. FillFields assigns the next
 * free order when the incoming fields lack SortOrder, then hands every field to the base loop.
 * FillField here only parses SortOrder and returns early for other names, so subclasses call it
 * first and then handle their own fields.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class OrderedReferenceBookCreator<TReferenceBook> : ReferenceBookCreator<TReferenceBook>
        where TReferenceBook : OrderedReferenceBook, new()
    {
        protected override void FillFields(TReferenceBook referenceBookEntity, System.Collections.Generic.IEnumerable<ReferenceBookRecordFieldModel> fieldModels, bool isEntityNewCreated = false)
        {
            // The sequence is materialized once, so the SortOrder check and the base loop read the
            // same fields.
            ReferenceBookRecordFieldModel[] fieldsWihtoutUniqeFields = fieldModels.ToArray();

            if (!fieldsWihtoutUniqeFields.Any(x => x.Name == nameof(OrderedReferenceBook.SortOrder)))
            {
                referenceBookEntity.SortOrder = GetNextSortOrder();
            }

            base.FillFields(referenceBookEntity, fieldsWihtoutUniqeFields, isEntityNewCreated);
        }

        protected override void FillField(TReferenceBook referenceBookEntity, ReferenceBookRecordFieldModel model, bool isEntityNewCreated = false)
        {
            if (model.Name != nameof(OrderedReferenceBook.SortOrder))
                return;

            int? SortOrder = null;
            if (model?.Value != null)
            {
                // A boxed int is taken as it is. Anything else is parsed from its text, and an
                // unparsable value leaves SortOrder unset.
                if (model.Value is int)
                    SortOrder = (int)model.Value;
                else
                {
                    if (model.Value != null && int.TryParse(model.Value.ToString(), out var sortOrder))
                    {
                        SortOrder = sortOrder;
                    }
                }
            }

            if (SortOrder.HasValue)
                referenceBookEntity.SortOrder = SortOrder.Value;

            // On creation, a missing or unparsable SortOrder falls back to the next free order. On
            // update, the stored order stays.
            if (isEntityNewCreated && !SortOrder.HasValue)
            {
                referenceBookEntity.SortOrder = GetNextSortOrder();
            }
        }

        public static int GetNextSortOrder()
        {
            var maxSortOrder = Session.Current.Query.All<TReferenceBook>()
                .AsEnumerable()
                .Select(x => x.SortOrder)
                .DefaultIfEmpty(0)
                .Max();
            var step = 10;
            // Rounds to the next multiple of 10 strictly above the highest order: a maximum of 0
            // (or no rows) gives 10, 23 gives 30, and 30 gives 40.
            return (maxSortOrder + step) / step * step;
        }

        public OrderedReferenceBookCreator(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
        {
        }
    }
}
