/*
 * Maps a saved reference-book record to the persistent entity class whose class name matches
 * ReferenceBookTypeName. It then resolves the creator registered for that class in the service
 * container and hands the record over, to build a new entity or update an existing one.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ReferenceBookFactory
    {
        private readonly IServiceProvider serviceProvider;

        public ReferenceBookBase SaveReferenceBookByModel(ReferenceBookRecordModel referenceBookRecordModel)
        {
            // Single throws unless exactly one persistent subclass of ReferenceBookBase has this
            // simple class name.
            Type referenceBookBaseType = Domain.Current.Configuration.Types.PersistentTypes.Single(t => t.IsSubclassOf(typeof(ReferenceBookBase)) && t.Name == referenceBookRecordModel.ReferenceBookTypeName);
            IReferenceBookCreator referenceBookCreator = GetReferenceBookCreator(referenceBookBaseType);

            // An Id of 0 marks a record with no stored entity yet, and only its field list is
            // passed for creation.
            if (referenceBookRecordModel.Id == 0)
                return referenceBookCreator.CreateReferenceBookEntity(referenceBookRecordModel.Fields);
            else
                return referenceBookCreator.GetUpdatedReferenceBookEntity(referenceBookRecordModel);
        }

        public IReferenceBookCreator GetReferenceBookCreator(Type typeOfReferenceBook)
        {
            Type creatorType = typeof(ReferenceBookCreator<>).MakeGenericType(typeOfReferenceBook);
            // The lookup uses the closed ReferenceBookCreator<T> type, so a derived creator is
            // found only if it is registered under that type. A missing registration and a service
            // of another type both give null.
            IReferenceBookCreator referenceBookCreator = serviceProvider.GetService(creatorType) as IReferenceBookCreator;

            if (referenceBookCreator == null)
                throw new NotImplementedException($"NotImplemented {nameof(GetReferenceBookCreator)} for {nameof(typeOfReferenceBook)}: {typeOfReferenceBook}");

            return referenceBookCreator;
        }

        public ReferenceBookFactory(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }
    }
}
