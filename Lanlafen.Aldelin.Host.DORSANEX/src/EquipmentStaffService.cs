using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper.QueryableExtensions;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Сервис назначения сотрудников на оборудование
    /// </summary>
    public class EquipmentStaffService : IEquipmentStaffService
    {
        private const string AdministratorSid = "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF";

        private readonly IEquipmentDataService equipmentDataService;
        private readonly IUserStore userStore;
        private readonly IEquipmentStaffMapper equipmentStaffMapper;
        private readonly ILocalizationService localizer;
        private readonly EquipmentStaffNotificationService notifier;

        public EquipmentStaffService(IEquipmentDataService equipmentDataService, IUserStore userStore, IEquipmentStaffMapper equipmentStaffMapper, ILocalizationService localizer, EquipmentStaffNotificationService notifier)
        {
            this.equipmentDataService = equipmentDataService;
            this.userStore = userStore;
            this.equipmentStaffMapper = equipmentStaffMapper;
            this.localizer = localizer;
            this.notifier = notifier;
        }

        /// <summary>
        /// Отправка уведомлений об изменениях
        /// </summary>
        /// <param name="changedAssignments">Перечень измененных назначений формата "оборудование/сотрудник"</param>
        private void NotifyChanged(IEnumerable<(long, long)> changedAssignments)
        {
            var assignments = changedAssignments.ToArray();

            // Listeners are only called when at least one pair changed.
            if (assignments.Length == 0)
                return;

            // The ids of equipment and of staff are sent as two separate distinct lists, and the
            // pairing between them is not kept.
            notifier.Notify(new EquipmentStaffChanged
            {
                WorkCenterIds = assignments.Select(x => x.Item1).Distinct().ToArray(),
                StaffIds = assignments.Select(x => x.Item2).Distinct().ToArray(),
            });
        }

        /// <summary>
        /// Возвращает запрос назначений сотрудников, ограниченный доступными пользователями
        /// </summary>
        private IQueryable<EquipmentStaff> GetQuery()
        {
            var users = userStore.GetUsersQuery<Security.User>(false);

            // The join keeps only assignments whose staff member is returned by the user store, so
            // staff excluded by GetUsersQuery never appear.
            var query = from x in Query.All<EquipmentStaff>()
                        join y in users on x.Staff equals y
                        select x;

            return query;
        }

        /// <summary>
        /// Возвращает запрос всех назначений сотрудников
        /// </summary>
        public IQueryable<EquipmentStaff> GetEntities()
        {
            return GetQuery();
        }

        /// <summary>
        /// Возвращает запрос назначений на оборудование, доступное указанному сотруднику (есть в группах доступа)
        /// </summary>
        /// <param name="userSid">SID пользователя</param>
        private IQueryable<EquipmentStaff> GetEntitiesFor(string userSid)
        {
            var equipmentList = equipmentDataService.GetFor<EquipmentIdent>(userSid).Select(eq => eq.Id).ToArray();
            return GetEntities().Where(es => equipmentList.Contains(es.Equipment.Id));
        }

        /// <summary>
        /// Получает запрос назначений для указанного сотрудника
        /// </summary>
        /// <param name="userSid">SID пользователя</param>
        private IQueryable<EquipmentStaff> InnerGetStaffAssignments(string userSid)
        {
            var staffIdents = GetQuery()
                .Where(es => es.Staff.SID == userSid);

            return staffIdents;
        }

        /// <summary>
        /// Получает запрос назначений для указанного сотрудника только на те ресурсы, по которым у него есть доступ (есть в группах доступа)
        /// </summary>
        /// <param name="userSid">SID пользователя</param>
        private IQueryable<EquipmentStaff> GetCurrentStaffAssignments(string userSid)
        {
            // The equipment list is loaded in memory and then passed to Contains inside the query.
            // Assignments are restricted to equipment the user can reach through access groups.
            var equipmentList = equipmentDataService.GetFor<EquipmentIdent>(userSid).Select(eq => eq.Id).ToArray();
            var staffIdents = InnerGetStaffAssignments(userSid).Where(es => equipmentList.Contains(es.Equipment.Id));
            return staffIdents;
        }

        /// <summary>
        /// Создает назначение сотрудника на ресурс
        /// </summary>
        /// <param name="equipmentId">Id оборудования</param>
        /// <param name="staffId">Id сотрудника</param>
        /// <param name="staffRole">Роль сотрудника</param>
        /// <param name="orderIndex">Индекс сортировки</param>
        private long CreateStaffAssignment(long equipmentId, long staffId, EquipmentStaffRole staffRole, int orderIndex)
        {
            var equipment = Query.Single<Equipment>(equipmentId);
            var staff = userStore.GetUser<DorsanexUser>(staffId, false);
            var assignment = new EquipmentStaff(equipment, staff, staffRole)
            {
                OrderIndex = orderIndex
            };
            return assignment.Id;
        }

        /// <summary>
        /// Проверяет, может ли сотрудник обслужить оборудование
        /// </summary>
        /// <param name="equipmentId">Id оборудования</param>
        /// <param name="userSid">SID пользователя</param>
        /// <param name="role">Роль сотрудника</param>
        private bool EquipmentIsAvailableForStaff(long equipmentId, string userSid, EquipmentStaffRole? role)
        {
            // The administrator SID passes every check without any query.
            if (userSid == AdministratorSid)
                return true;

            var eqStaff = GetCurrentStaffAssignments(userSid);

            // When role is null, any role on the equipment is accepted.
            return eqStaff.Any(a => a.Equipment.Id == equipmentId &&
                                    (role == null || (role != null && (int?)a.StaffRole == (int?)role)));
        }

        /// <summary>
        /// Выставляет порядковые номера в истинном порядке
        /// </summary>
        /// <param name="staff">Сотрудник</param>
        private void InitOrderIndexes(DorsanexUser staff)
        {
            // Renumbering follows the current OrderIndex order, so gaps and duplicates from
            // earlier edits collapse into 0, 1, 2, .... Items with equal indexes keep whatever
            // order the database returns. Only rows whose index differs are written.
            var assignments = InnerGetStaffAssignments(staff.SID).OrderBy(x => x.OrderIndex);
            int orderIndex = 0;
            foreach (var assignment in assignments)
            {
                if (assignment.OrderIndex != orderIndex)
                    assignment.OrderIndex = orderIndex;
                orderIndex++;
            }
        }

        /// <summary>
        /// Опускает ресурс в списке приоритетов
        /// </summary>
        /// <param name="equipmentStaff">Назначение</param>
        private void MoveDownEquipmentStaff(EquipmentStaff equipmentStaff)
        {
            if (equipmentStaff == null)
                throw new ArgumentNullException(nameof(equipmentStaff));

            // Neighbours are found by exact index, so the queue has to be contiguous before any
            // swap.
            InitOrderIndexes(equipmentStaff.Staff);

            // InitOrderIndexes has just renumbered the queue as 0, 1, 2, ... so the neighbour
            // below sits exactly at OrderIndex + 1. SingleOrDefault yields null for the last item,
            // and it throws if two rows share that index.
            var lowerAssignment = InnerGetStaffAssignments(equipmentStaff.Staff.SID).SingleOrDefault(x => x.OrderIndex == equipmentStaff.OrderIndex + 1);
            if (lowerAssignment == null) // Мы находимся в хвосте
                return;

            // The two rows swap indexes. Example: the item at 2 becomes 3, and the old item at 3
            // is set to 3 - 1 = 2.
            equipmentStaff.OrderIndex = equipmentStaff.OrderIndex + 1;
            lowerAssignment.OrderIndex = equipmentStaff.OrderIndex - 1;
        }

        /// <summary>
        /// Поднимает ресурс в списке приоритетов
        /// </summary>
        /// <param name="equipmentStaff">Назначение</param>
        private void MoveUpEquipmentStaff(EquipmentStaff equipmentStaff)
        {
            if (equipmentStaff == null)
                throw new ArgumentNullException(nameof(equipmentStaff));

            InitOrderIndexes(equipmentStaff.Staff);

            if (equipmentStaff.OrderIndex == 0) // Мы находимся в голове очереди
                return;

            // Single is used here because the renumbering guarantees that every index above 0 has
            // a predecessor.
            var upperAssignment = InnerGetStaffAssignments(equipmentStaff.Staff.SID).Single(x => x.OrderIndex == equipmentStaff.OrderIndex - 1);
            // This mirrors the move down. Example: the item at 2 becomes 1, and the old item at 1
            // is set to 1 + 1 = 2.
            equipmentStaff.OrderIndex = equipmentStaff.OrderIndex - 1;
            upperAssignment.OrderIndex = equipmentStaff.OrderIndex + 1;
        }

        /// <summary>
        /// Получает назначения сотрудников с учетом фильтров
        /// </summary>
        /// <param name="role">Фильтр по роли</param>
        /// <param name="equipmentId">Фильтр по Id оборудования</param>
        /// <param name="userId">Фильтр по id сотрудника</param>
        public IQueryable<EquipmentStaffDto> Get(EquipmentStaffRole? role, long? equipmentId = null, long? userId = null)
        {
            var items = this.Get();
            if (role != null)
            {
                // StaffRole.Value throws if a DTO has no role while a role filter is given.
                items = items.Where(x => x.StaffRole.Value == role.Value);
            }

            if (userId != null)
            {
                items = items.Where(x => x.Staff.Id == userId);
            }

            if (equipmentId != null)
            {
                items = items.Where(x => x.Equipment.Id == equipmentId.Value);
            }

            return items;
        }

        /// <summary>
        /// Получает все назначения сотрудников
        /// </summary>
        public IQueryable<EquipmentStaffDto> Get()
        {
            // ToArray runs the query and the projection immediately. Later Where calls in
            // Get(role, ...) filter the result in memory, not in the database.
            return GetEntities().ProjectTo<EquipmentStaffDto>(equipmentStaffMapper.GetMapConfiguration()).ToArray().AsQueryable();
        }

        /// <summary>
        /// Получает все назначения сотрудников, доступные для обслуживания текущему сотруднику 
        /// </summary>
        /// <param name="userSid">SID пользователя</param>
        public IQueryable<EquipmentStaffDto> GetAsUser(string userSid)
        {
            return GetEntitiesFor(userSid).ProjectTo<EquipmentStaffDto>(equipmentStaffMapper.GetMapConfiguration()).ToArray().AsQueryable();
        }

        /// <summary>
        /// Получает назначение сотрудника по ключу (Id)
        /// </summary>
        /// <param name="key">Ключ</param>
        public EquipmentStaffDto Get(long key)
        {
            // Every assignment is loaded before one is picked out by key.
            return this.Get().SingleOrDefault(x => x.Id == key);
        }

        /// <summary>
        /// Выполняет переназначение сотрудников
        /// </summary>
        /// <param name="userId">Id сотрудника</param>
        /// <param name="assignments">Информация о назначениях</param>
        public void ReassignStaff(long userId, EquipmentStaffAssignmentModel[] assignments)
        {
            // GetUserInfo is called with false, so the lookup follows the same setting that
            // GetQuery uses to limit users.
            var employeeSid = userStore.GetUserInfo(userId, false, null).SID;

            // Получаем текущие назначения

            var currentAssignments = InnerGetStaffAssignments(employeeSid).ToArray();
            // With no current assignments the maximum starts at 0, so the first added item gets 1
            // rather than 0. Example: with existing indexes 0 and 4, the new items get 5, 6, and
            // so on.
            var maxOrderIndex = currentAssignments.Select(assignment => assignment.OrderIndex).DefaultIfEmpty(0).Max();

            // This is a set of (equipment, staff) pairs, so several changes to one pair produce a
            // single notification entry.
            var changedAssignments = new HashSet<(long, long)>();

            // Находим назначения, которые будем добавлять
            var assignmentsToAdd = assignments.Where(assignment => !currentAssignments
                .Any(currentAssignment => currentAssignment.Equipment.Id == assignment.EquipmentId &&
                                          currentAssignment.StaffRole == assignment.StaffType)
            ).ToArray();

            // Находим назначения, которые будем удалять
            var assignmentIdsToRemove = currentAssignments.Where(currentAssignment => !assignments
                .Any(assignment => assignment.EquipmentId == currentAssignment.Equipment.Id &&
                                   assignment.StaffType == currentAssignment.StaffRole)
            ).Select(currentAssignment => currentAssignment.Id).ToArray();

            // Обновляем порядковые номера у назначений на оборудовании
            foreach (var currentAssignment in currentAssignments)
            {
                // Items kept in the request take the Order sent by the client as it stands.
                // Indexes are not renumbered afterwards, so duplicates or gaps from the client
                // remain.
                var newAssignment = assignments.FirstOrDefault(assignment => currentAssignment.Equipment.Id == assignment.EquipmentId &&
                                                                             currentAssignment.StaffRole == assignment.StaffType);
                if (newAssignment != null && newAssignment.Order != currentAssignment.OrderIndex)
                {
                    currentAssignment.OrderIndex = newAssignment.Order;

                    changedAssignments.Add((currentAssignment.Equipment.Id, currentAssignment.Staff.Id));
                }
            }

            // Находим назначения, которые будем удалять
            var assignmentsToRemove = currentAssignments.Where(x => assignmentIdsToRemove.Contains(x.Id));
            // The pairs are read before removal, while the entities are still loaded.
            foreach (var assignmentToRemove in assignmentsToRemove)
                changedAssignments.Add((assignmentToRemove.Equipment.Id, assignmentToRemove.Staff.Id));

            // Удаляем неактуальные назначения
            this.CancelStaffAssignments(assignmentIdsToRemove, false);

            // Добавляем новые назначения
            foreach (var assignment in assignmentsToAdd)
            {
                // Items added in this call are numbered after the highest index that existed
                // before the call, which may include items that are being removed.
                var newOrderIndex = ++maxOrderIndex;

                this.CreateStaffAssignment(assignment.EquipmentId, assignment.StaffId, assignment.StaffType, newOrderIndex);
                changedAssignments.Add((assignment.EquipmentId, assignment.StaffId));
            }

            NotifyChanged(changedAssignments);
        }

        /// <summary>
        /// Выполняет назначение сотрудника
        /// </summary>
        /// <param name="assignments">Информация о назначении</param>
        public long AssignStaff(EquipmentStaffAssignmentModel[] assignments)
        {
            var assignedStaffsCount = 0;
            var changedAssignments = new HashSet<(long, long)>();

            // Requests are grouped by employee and then by equipment, so each queue is read from
            // the store once.
            var employeesAssignments = assignments.GroupBy(a => a.StaffId).ToDictionary(gr => gr.Key, gr => gr.ToArray());
            foreach (var employeeId in employeesAssignments.Keys)
            {
                var employeeSid = userStore.GetUserInfo(employeeId, false, null).SID;

                var staffEqAssignments = employeesAssignments[employeeId].GroupBy(x => x.EquipmentId).ToDictionary(gr => gr.Key, gr => gr.ToArray());

                var currentAssignments = InnerGetStaffAssignments(employeeSid)
                    .Where(x => staffEqAssignments.Keys.Contains(x.Equipment.Id))
                    .GroupBy(x => x.Equipment.Id)
                    .ToDictionary(gr => gr.Key, gr => gr.Select(x => new { x.Id, x.StaffRole, x.OrderIndex }).ToArray());

                // The union also includes equipment that already has assignments but none
                // requested. For such equipment eqAssignments is empty and nothing is done.
                var changes = currentAssignments.Keys.Union(staffEqAssignments.Keys).ToArray();
                foreach (var eqId in changes)
                {
                    // Without existing assignments numbering starts at 1. Otherwise it continues
                    // after the highest existing index on that equipment. Example: with indexes 3
                    // and 7, new roles get 8, 9, and so on.
                    var orderIndex = 1;

                    // Существующие назначения
                    if (currentAssignments.TryGetValue(eqId, out var currAss))
                        orderIndex = currAss.Select(x => x.OrderIndex).DefaultIfEmpty(0).Max() + 1;

                    // Существующие роли
                    var currentEquipmentAssignments = currentAssignments.ContainsKey(eqId)
                        ? currentAssignments[eqId].Select(x => x.StaffRole).ToArray()
                        : Array.Empty<EquipmentStaffRole>();

                    // Новые назначения
                    var eqAssignments = staffEqAssignments.ContainsKey(eqId)
                        ? staffEqAssignments[eqId].Where(x => !currentEquipmentAssignments.Contains(x.StaffType)).ToArray()
                        : Array.Empty<EquipmentStaffAssignmentModel>();

                    // The return value counts the assignments created, not the employees.
                    assignedStaffsCount += eqAssignments.Length;

                    foreach (var assignment in eqAssignments)
                    {
                        this.CreateStaffAssignment(eqId, employeeId, assignment.StaffType, orderIndex++);
                        changedAssignments.Add((eqId, employeeId));
                    }
                }
            }

            NotifyChanged(changedAssignments);

            return assignedStaffsCount;
        }

        /// <summary>
        /// Отменяет назначение сотрудника
        /// </summary>
        /// <param name="equipmentStaffId">Id назначения сотрудника</param>
        public string CancelStaffAssignment(long equipmentStaffId)
        {
            // Query.Single throws if the id does not exist. The name and ids are read before
            // Remove, while the entity is still alive.
            var assignment = Query.Single<EquipmentStaff>(equipmentStaffId);
            var staffName = assignment.Staff.DisplayName;

            var changedAssignment = (assignment.Equipment.Id, assignment.Staff.Id);

            assignment.Remove();

            NotifyChanged(new[] { changedAssignment });

            return staffName;
        }

        /// <summary>
        /// Отменяет назначение сотрудников
        /// </summary>
        /// <param name="equipmentStaffIds">Id назначений сотрудников</param>
        /// <param name="notifyChanges">Отправить уведомления об изменениях</param>
        /// <returns>Количество отмененных назначений</returns>
        private int CancelStaffAssignments(long[] equipmentStaffIds, bool notifyChanges)
        {
            var assignments = Query.All<EquipmentStaff>()
                .Where(c => equipmentStaffIds.Contains(c.Id))
                .Select(x => new
                {
                    x.Id,
                    EquipmentId = x.Equipment.Id,
                    StaffId = x.Staff.Id
                })
                .ToArray();

            var assignmentsCount = assignments.Length;

            // Ids that are unknown, or an empty array, return 0 without deleting anything and
            // without sending a notification.
            if (assignmentsCount == 0)
                return 0;

            var removingEntityIds = assignments.Select(x => x.Id).ToArray();

            // Only the ids confirmed by the query above are deleted, and the returned count
            // matches them.
            Session.Current.Remove(Query.All<EquipmentStaff>().Where(c => removingEntityIds.Contains(c.Id)));

            if (notifyChanges)
                NotifyChanged(assignments.Select(x => (x.EquipmentId, x.StaffId)));

            return assignmentsCount;
        }

        /// <summary>
        /// Отменяет назначения сотрудников
        /// </summary>
        /// <param name="equipmentStaffIds">Id назначений сотрудников</param>
        public int CancelStaffAssignments(long[] equipmentStaffIds)
        {
            return CancelStaffAssignments(equipmentStaffIds, true);
        }

        /// <summary>
        /// Увеличивает приоритет назначения сотрудника
        /// </summary>
        /// <param name="equipmentStaffId">Id назначения сотрудника</param>
        public long IncreaseAssignedStaffPriority(long equipmentStaffId)
        {
            var assignment = this.GetEntities().Single(x => x.Id == equipmentStaffId);
            MoveUpEquipmentStaff(assignment);

            // A notification is sent even when the item was already at the head and nothing moved.
            NotifyChanged(new[] { (assignment.Equipment.Id, assignment.Staff.Id) });

            return assignment.Id;
        }

        /// <summary>
        /// Снижает приоритет назначения сотрудника
        /// </summary>
        /// <param name="equipmentStaffId">Id назначения сотрудника</param>
        public long DecreaseAssignedStaffPriority(long equipmentStaffId)
        {
            var assignment = this.GetEntities().Single(x => x.Id == equipmentStaffId);
            MoveDownEquipmentStaff(assignment);

            NotifyChanged(new[] { (assignment.Equipment.Id, assignment.Staff.Id) });

            return assignment.Id;
        }

        /// <summary>
        /// Проверяет доступность оборудования для обслуживания сотрудника
        /// </summary>
        /// <param name="equipmentId">Id оборудования</param>
        /// <param name="userSid">SID пользователя</param>
        /// <param name="staffType">Роль сотрудника</param>
        public void EnsureEquipmentIsAvailableForStaff(long equipmentId, string userSid, EquipmentStaffRole? staffType)
        {
            if (userSid == AdministratorSid)
                return;

            if (!EquipmentIsAvailableForStaff(equipmentId, userSid, staffType))
                throw new InvalidOperationException(localizer.Translate("workCenterAccessDenied"));
        }

        /// <summary>
        /// Возвращает Id рабочих центров, переданные сотруднику в очередь
        /// </summary>
        /// <param name="staffRole">Роль сотрудника</param>
        /// <param name="userSid">SID пользователя</param>
        public long[] GetWorkCenterIds(EquipmentStaffRole staffRole, string userSid)
        {
            var directAccessList = GetQuery()
                .Where(x => x.StaffRole == staffRole && x.Staff.SID == userSid)
                .OrderBy(x => x.OrderIndex)
                .Select(x => x.Equipment.Id)
                .Distinct()
                .ToArray();

            // The directly assigned ids, in queue order, are passed on. The final list and its
            // order come from the equipment data service.
            return equipmentDataService.GetAvailableWorkCenterIds(userSid, directAccessList, null).ToArray();
        }

        /// <summary>
        /// Возвращает рабочие центры, переданные сотруднику в очередь, в порядке очереди
        /// </summary>
        /// <param name="staffRole">Роль сотрудника</param>
        /// <param name="userSid">SID пользователя</param>
        public IdNameModel[] GetWorkCenters(EquipmentStaffRole staffRole, string userSid)
        {
            var ids = GetWorkCenterIds(staffRole, userSid);
            var names = Query.All<Equipment>().Where(x => ids.Contains(x.Id)).ToDictionary(x => x.Id, x => x.Name);
            return ids.Where(names.ContainsKey).Select(id => new IdNameModel { Id = id, Name = names[id] }).ToArray();
        }

        /// <summary>
        /// Возвращает сотрудников (без повторений), назначенных в указанной роли на любой из рабочих центров
        /// </summary>
        /// <param name="role">Роль сотрудника</param>
        /// <param name="workCenterIds">Id рабочих центров</param>
        public StaffDto[] GetUsers(EquipmentStaffRole role, IReadOnlyCollection<long> workCenterIds)
        {
            return Get(role).Where(x => workCenterIds.Contains(x.Equipment.Id)).Select(x => x.Staff).Distinct().ToArray();
        }
    }
}
