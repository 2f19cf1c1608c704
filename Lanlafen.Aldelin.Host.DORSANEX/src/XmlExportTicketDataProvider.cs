/*
 * Builds the XML object for each kind of ticket export request by copying the request's id,
 * message and timestamp and turning its ids into exportable details. Equipment ids become a name,
 * inventory number and unit path through the ORM Query, and user ids become staff names through
 * IUserStore. Setting Timestamp goes through the base class setter, which stores the string form.
 * For created tickets, each active job state is copied field by field into an XmlExportJobState,
 * so ActiveJobs must not be null. Every Get method calls GetEquipment.
 */
using System.Linq;
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using @this = XmlExportTicketDataProvider;

    /// <summary>
    /// <see cref="IXmlExportTicketDataProvider"/> implementation.
    /// </summary>
    public class XmlExportTicketDataProvider : IXmlExportTicketDataProvider
    {
        /// <summary>
        /// Source of staff details for every user id that a request carries.
        /// </summary>
        private readonly IUserStore userStore;

        /// <inheritdoc/>
        public XmlExportTicketCreated GetCreate(TicketCreatedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Type = GetType(request.TicketType),
                Equipment = GetEquipment(request.EquipmentId),
                Author = GetUser(request.CreateUser),
                Message = request.Message,
                Timestamp = request.Timestamp,
                ActiveJobs = request
                    .ActiveJobs
                    .Select(
                        x => new XmlExportJobState
                        {
                            Id = x.Id,
                            WorkCenterId = x.WorkCenterId,
                            JobStatus = x.JobStatus,
                            SecondaryJobStatus = x.SecondaryJobStatus,
                            ProductionType = x.ProductionType,
                        })
                    .ToArray(),
            };

        /// <inheritdoc/>
        public XmlExportTicketAssigned GetAssign(TicketAssignedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                Author = GetUser(request.AssignByUser),
                Executor = GetUser(request.AssignToUser),
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketAssignAccepted GetAssignAccept(TicketAssignAcceptedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                AcceptedBy = GetUser(request.AcceptUser),
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketAssignRejected GetAssignRefuse(TicketAssignRefusedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                RefusedBy = GetUser(request.RefuseUser),
                Message = request.Message,
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketStarted GetStart(TicketStartedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                StartedBy = GetUser(request.StartUser),
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketCompleted GetComplete(TicketCompletedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                CompletedBy = GetUser(request.CompleteUser),
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketCompleteAccepted GetCompleteAccept(TicketCompleteAcceptedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                AcceptedBy = GetUser(request.AcceptUser),
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketCompleteRejected GetCompleteRefuse(TicketCompleteRefusedExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                RefusedBy = GetUser(request.RefuseUser),
                Message = request.Message,
                Timestamp = request.Timestamp,
            };

        /// <inheritdoc/>
        public XmlExportTicketCancelled GetCancel(TicketCancelledExportRequest request) =>
            new()
            {
                TicketId = request.Id,
                Equipment = GetEquipment(request.EquipmentId),
                CancelledBy = GetUser(request.CancelUser),
                Message = request.Message,
                Timestamp = request.Timestamp
            };
        
        /// <summary>
        /// Loads the ticket type by key with SingleOrDefault and keeps only its id and name. A
        /// missing type throws EntityNotFoundException&lt;TicketType&gt; with the id, which stops
        /// the created-ticket export from being built.
        /// </summary>
        private XmlExportTicketType GetType(long typeId)
        {
            var ticketType = Query.SingleOrDefault<TicketType>(typeId);
            if (ticketType == null)
            {
                throw new EntityNotFoundException<TicketType>(typeId);
            }
            return new XmlExportTicketType { Id = ticketType.Id, Name = ticketType.Name };
        }
        
        /// <summary>
        /// Looks up the user through userStore and copies the personnel number and the three name
        /// parts into an XmlExportStaff.
        /// </summary>
        private XmlExportStaff GetUser(long userId)
        {
            userStore.TryGetUser(userId, out DorsanexUser user);
            return new XmlExportStaff
            {
                PersonnelNumber = user.PersonnelNumber,
                Name = user.Name,
                Patronymic = user.Patronymic,
                Surname = user.Surname
            };
        }

        /// <summary>
        /// Searches all Equipment for the first row with a matching id. If none matches, it throws
        /// EquipmentNotFoundException, so every kind of export depends on the equipment still
        /// existing. XmlTaskHelper derives the unit path from the parent unit.
        /// </summary>
        private XmlExportEquipment GetEquipment(long equipmentId)
        {
            var entity = Query.All<Equipment>().FirstOrDefault(eq => eq.Id == equipmentId);
            if (entity == null)
            {
                throw new EquipmentNotFoundException(equipmentId);
            }
            return new XmlExportEquipment
            {
                Name = entity.Name,
                InventoryNumber = entity.InventoryNumber,
                Path = XmlTaskHelper.GetUnitPath(entity.ParentUnit)
            };
        }
        
        /// <summary>
        /// The user store is the only injected dependency; equipment and ticket types are read
        /// through the static Query.
        /// </summary>
        public XmlExportTicketDataProvider(IUserStore userStore)
        {
            this.userStore = userStore;
        }
    }
}
