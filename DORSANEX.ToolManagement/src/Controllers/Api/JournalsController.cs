/*
 * Controller for journal queries that receives the active-tool-record and magazine-record mappers
 * through its constructor. Its nested filter bundles grid paging options, a time range and item
 * ids.
 */
using DORSANEX.Core;
using DORSANEX.Core.Grid;
using DORSANEX.ToolManagement.Domain;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using ActiveToolRecordMapper = DORSANEX.ToolManagement.Domain.ActiveToolRecordMapper;
using MagazineRecordMapper = DORSANEX.ToolManagement.Domain.MagazineRecordMapper;

namespace DORSANEX.ToolManagement.Controllers.Api;

[Route("api/[controller]")]
public class JournalsController : Controller
{
    private readonly ActiveToolRecordMapper activeToolRecordMapper;
    private readonly MagazineRecordMapper magazineRecordMapper;

    public JournalsController(ActiveToolRecordMapper activeToolRecordMapper, MagazineRecordMapper magazineRecordMapper)
    {
        this.activeToolRecordMapper = activeToolRecordMapper;
        this.magazineRecordMapper = magazineRecordMapper;
    }

    public class EventLogBaseGridFilter
    {
        private DateTimeOffset dateTimeOffsetFrom;
        private DateTimeOffset dateTimeOffsetUntil;

        public GridRequestOptions GridOptions { get; set; }

        public DateTimeOffset DateTimeFrom
        {
            // The getter converts the stored offset to the server's local time, so 10:00 +00:00
            // read on a server at +03:00 returns 13:00 +03:00; the setter keeps the value as
            // given.
            get => dateTimeOffsetFrom.LocalDateTime;
            set => dateTimeOffsetFrom = value;
        }

        public DateTimeOffset DateTimeUntil
        {
            get => dateTimeOffsetUntil.LocalDateTime;
            set => dateTimeOffsetUntil = value;
        }

        /// <summary>
        /// Starts as an empty list, so it is not null when no ids are supplied.
        /// </summary>
        public List<long> ItemIds { get; set; } = new();
    }
}
