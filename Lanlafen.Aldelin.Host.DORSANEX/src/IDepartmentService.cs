/*
 * Declares department operations: lookup by id with an optional user SID, a grid page and an
 * id-filtered list for a user, add and update returning the info view model, 3D model assignment,
 * and deletion by id.
 */
using System.Collections.Generic;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDepartmentService
    {
        DepartmentModel Get(long id, string userSid = null);

        GridRequestResult<DepartmentWithPath> GetGrid(string userSid, GridRequestOptions gridRequestOptions);

        /// <summary>
        /// ids defaults to null.
        /// </summary>
        DepartmentWithPath[] GetList(string sid, IEnumerable<long> ids = null);

        DepartmentInfoViewModel Add(DepartmentAddInputModel entity);

        DepartmentInfoViewModel Update(DepartmentInfoInputModel entity);

        void UpdateThreeDModel(long id, long? threeDModelId);

        void Delete(long id);
    }
}
