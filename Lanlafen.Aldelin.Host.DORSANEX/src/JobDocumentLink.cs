namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using System.Runtime.Serialization;
    using Lanlafen.DORSANEX.Host.Contracts;
    using Lanlafen.Orm;
    using Lanlafen.Orm.Configuration;
    using Lanlafen.Orm.Model;
    using Lanlafen.Orm.Weaving;

    ///<summary>
    ///Attached document for job.
    ///</summary>
    [HierarchyRoot]
    [EntityType]
    public class JobDocumentLink : DORSANEXDomainObject
    {
        /// <summary>
        /// Owner.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(Job.DocumentLinks), OnTargetRemove = OnRemoveAction.Clear, OnOwnerRemove = OnRemoveAction.Cascade)]
        public Job Owner { get; private set; }

        /// <summary>
        /// Type document.
        /// </summary>
        [Field]
        public DocumentLinkType DocumentType { get; private set; }

        /// <summary>
        /// Link to the target document.
        /// </summary>
        [Field]
        public string Link { get; private set; }

        /// <summary>
        /// Updates connection parameters.
        /// </summary>
        /// <param name="documentType">Types of DORSANEX-documents.</param>
        /// <param name="link">Link to the target document.</param>
        public void Update(DocumentLinkType documentType, string link)
        {
            // No validation is done here. Null or empty values are stored as they are.
            this.DocumentType = documentType;
            this.Link = link;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="JobDocumentLink"/> class.
        /// </summary>
        /// <param name="operation">Operation.</param>
        /// <param name="type">Type.</param>
        /// <param name="link">Link.</param>
        public JobDocumentLink(Job operation, DocumentLinkType type, string link)
			: base()
		{
            // Any failure during setup goes through InitializationError before it is rethrown.
            try
            {
                // Owner is paired with Job.DocumentLinks, so this assignment also adds the link to
                // that job's collection. The link is deleted in cascade when the job is removed.
                Owner = operation;
                DocumentType = type;
                // The link text is stored without checking. Null is accepted.
                Link = link;
                base.Initialize(typeof(JobDocumentLink));
            }
            catch (Exception exception)
            {
                base.InitializationError(typeof(JobDocumentLink), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected JobDocumentLink(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
