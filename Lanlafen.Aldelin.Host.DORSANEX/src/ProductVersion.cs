/*
 * Models a versioned release of a product whose fields are stored through the ORM field accessors,
 * and links that product version to its technologies. Each version takes its number from the
 * product's GetNextVersionNumber, both when it is created for a product and when it is cloned. It
 * reports the product as its owner. Model and XML updates write the number and the status.
 * Activation is refused while the product already has an active version.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;

using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Версия производимой продукции
    /// </summary>
    [Title("title_productVersion")]
    [Index(nameof(VersionNumber), nameof(Product), Unique = true)]
    [HierarchyRoot]
    [EntityType]
    public class ProductVersion : Version, IHistoryOwner
    {
        /// <summary>
        /// Ссылка на продукцию
        /// </summary>
        [Field]
        [NotNullConstraint]
        [IgnoreHistory]
        public ReferenceBookOfProducts Product
        {
            get
            {
                // The value is kept in the ORM field store under the property name, and the
                // private setter means only the constructors below assign it.
                return GetFieldValue<ReferenceBookOfProducts>(nameof(Product));
            }
            private set
            {
                SetFieldValue<ReferenceBookOfProducts>(nameof(Product), value);
            }
        }

        /// <summary>
        /// Техпроцессы
        /// </summary>
        [IgnoreReadOnly]
        [Field]
        [Association(PairTo = nameof(Lanlafen.Aldelin.Host.DORSANEX.ProductVersion),
             OnOwnerRemove = OnRemoveAction.Cascade,
             OnTargetRemove = OnRemoveAction.Clear)]
        [Title("title_technologies")]
        public DORSANEXEntitySet<Technology> Technologies
        {
            get
            {
                // This is read through the same field store as Product, and the Association
                // attribute pairs the set with the ProductVersion member on Technology.
                return GetFieldValue<DORSANEXEntitySet<Technology>>(nameof(Technologies));
            }
            private set
            {
                SetFieldValue<DORSANEXEntitySet<Technology>>(nameof(Technologies), value);
            }
        }

        /// <inheritdoc/>
        protected override IVersionedObject GetOwner()
        {
            // A version's owner is its product.
            return Product;
        }


        /// <summary>
        /// Полное название версии
        /// </summary>
        public string Name
        {
            get
            {
                // Returns null while Product is unset; otherwise, for a product named "Bolt" and
                // VersionNumber 3, it gives "Bolt #3".
                return Product != null ? $"{Product.Name} #{VersionNumber}" : null;
            }
        }

        /// <inheritdoc/>
        public override IVersion GetVersionClone()
        {
            // The clone keeps the same product but takes the product's next version number instead
            // of this version's number.
            var version = new ProductVersion(this, Product.GetNextVersionNumber());
            return version;
        }

        /// <summary>
        /// Обновляет версию данными из модели
        /// </summary>
        /// <param name="productVersionModel">Модель с данными</param>
        public void Update(ProductVersionModel productVersionModel)
        {
            // Only the number and the status come from this model, so the description stays
            // unchanged, unlike in the XML overload.
            VersionNumber = productVersionModel.Number;
            SetVersionStatus(productVersionModel.Status);
        }

        /// <summary>
        /// Обновляет версию данными из модели
        /// </summary>
        /// <param name="productVersionXml">Модель с данными</param>
        public void Update(ProductVersionXml productVersionXml)
        {
            VersionNumber = productVersionXml.Number;
            VersionDescription = productVersionXml.Description;
            SetVersionStatus(productVersionXml.Status);
        }

        /// <summary>
        /// Возвращает наименование версии
        /// </summary>
        public string GetDisplayName()
        {
            // Unlike Name, there is no space before the number and Product is used without a null
            // check, so "Bolt" version 3 gives "Bolt#3".
            return $"{Product.Name}#{VersionNumber}";
        }

        /// <inheritdoc/>
        protected override void ValidateVersionStatusChange(Status oldVersionStatus,
            Status newVersionStatus)
        {
            // The base rules run first, so an exception from them is thrown before the
            // single-active check below.
            base.ValidateVersionStatusChange(oldVersionStatus, newVersionStatus);
            if (newVersionStatus == Status.Active)
            {
                // Any active version of the same product blocks activation: with version 1 active
                // and version 2 not, activating version 2 throws. If this version is in
                // Product.Versions and is already active, it counts as well.
                var hasActiveProductVersion = Product.Versions.Any(v => v.VersionStatus == Status.Active);
                if (hasActiveProductVersion) {
                    throw new Exception(ResourceManager.GetString("canNotActivateVersionOnlySingleVersionCanBeActive"));
                }
            }
        }

        #region Constructors

        /// <summary>
        /// The version number comes from the product in the base call, before Product is assigned
        /// here.
        /// </summary>
        public ProductVersion(ReferenceBookOfProducts product) : base(product.GetNextVersionNumber()) {
            try {
                Product = product;
                Initialize(typeof(ProductVersion));
            }
            catch (Exception exception) {
                // The failure is passed to InitializationError and then rethrown unchanged, so the
                // caller still gets the original exception.
                InitializationError(typeof(ProductVersion), exception);
                throw;
            }
        }

        protected ProductVersion(ProductVersion source, int version)
            : base(source, version) {
            try {
                // The copy stays attached to the source's product, and the caller supplies the new
                // number, as GetVersionClone does.
                Product = source.Product;
                Initialize(typeof(ProductVersion));
            }
            catch (Exception exception) {
                InitializationError(typeof(ProductVersion), exception);
                throw;
            }
        }

        private ProductVersion(Session session)
            : base(session) {
            try {
                // No Product is assigned here; only type initialization runs.
                Initialize(typeof(ProductVersion));
            }
            catch (Exception exception) {
                InitializationError(typeof(ProductVersion), exception);
                throw;
            }
        }
        #endregion

        #region Autogenerated serialization constructors

        /// <exclude/>
        protected ProductVersion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <exclude/>
        protected ProductVersion(Session session, EntityState state)
            : base(session, state)
        {
        }

        #endregion
    }
}
