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
    /// The task of planned maintenance.
    ///</summary>
    [EntityType]
    public class MaintenanceJob : Job
    {
        /// <summary>
        /// Processing type.
        /// </summary>
        [Field]
        public MaintenanceType Type { get; set; }

        /// <summary>
        /// The reason for the termination of the maintenance.
        /// </summary>
        [Field]
        public string Cause { get; set; }
 
        /// <summary>
        /// Maintenance mode.
        /// </summary>
        [Field]
        public MaintenancePeriodMode Mode { get; private set; }

        /// <summary>
        /// Maintenance policy.
        /// </summary>
        [Field]
        public MaintenanceRuleVersion MaintenanceRuleVersion { get; set; }

        ///<summary>
        /// Update job parameters.
        ///</summary>
        /// <param name="name">Name.</param>
        /// <param name="type">Processing type.</param>
        /// <param name="cause">The reason for the termination of the maintenance.</param>
        public void Update(string name, MaintenanceType type, string cause)
        {
            // Mode is not changed by Update. It can be set only inside this class.
            this.Name = name;
            this.Type = type;
            this.Cause = cause;
        }
         
        /// <inheritdoc/>
        public MaintenanceJob()
			: base()
		{
            try
            {
                // Every new maintenance job starts in RunOnce mode. The private setter keeps
                // outside code from changing it.
                this.Mode = MaintenancePeriodMode.RunOnce;
                // Mode is assigned before Initialize, so the entity is initialized with its
                // default mode already in place.
                base.Initialize(typeof(MaintenanceJob));
            }
            catch (Exception exception)
            {
                base.InitializationError(typeof(MaintenanceJob), exception);
                throw;
            }
        }

        #region Serialization Support

        /// <inheritdoc/>
        protected MaintenanceJob(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

        #endregion
    }
}
