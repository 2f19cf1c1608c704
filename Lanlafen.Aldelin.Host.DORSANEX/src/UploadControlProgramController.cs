/*
 * Drives a control program upload that is scoped to a session. Files are added to a session in one
 * or more posts. The session can then be read, have items removed or one item recalculated, and
 * finally be submitted. All state lives behind IControlProgramUploadService, keyed by the session
 * Guid from the route; the controller only turns form files into FileModel objects and forwards
 * the calls. The class-level Demand applies to every action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Route("api/[controller]")]
[Demand(DORSANEXPermission.ManageControlPrograms, DORSANEXPermission.UploadPrograms)]
public class UploadControlProgramController : Controller
{
   readonly IControlProgramUploadService controlProgramUploadService;

   public UploadControlProgramController(IControlProgramUploadService controlProgramUploadService)
   {
      this.controlProgramUploadService = controlProgramUploadService;
   }

   [HttpPost("addUploadControlProgramFiles/{sessionId}")]
   public async Task<bool> AddUploadControlProgramFiles([Required] Guid sessionId)
   {
      // A missing form or an empty file list returns false rather than an error response.
      if (this.Request.Form?.Files == null || this.Request.Form.Files.Count < 1)
      {
         return false;
      }

      if (!this.ModelState.IsValid) return false;

      List<FileModel> models = new List<FileModel>();

      // lastModified is read as a JSON array of dates. It must hold one entry per uploaded file in
      // the same order, because entry i is paired with file i below.
      this.Request.Form.TryGetValue("lastModified", out var value);

      var modifiedDates = JsonConvert.DeserializeObject<DateTimeOffset[]>(value);
      for (int i = 0; i < this.Request.Form.Files.Count; i++)
      {
         var formFile = this.Request.Form.Files[i];
         using (var stream = new MemoryStream())
         {
            // Each file is buffered fully in memory, so its entire content becomes the byte array
            // of its FileModel.
            await formFile.CopyToAsync(stream);
            stream.Seek(0, SeekOrigin.Begin);
            // For example, with files a.nc and b.nc and lastModified [d1, d2], a.nc gets d1 and
            // b.nc gets d2.
            models.Add(new FileModel(formFile.FileName, stream.ToArray())
            {
               LastModified = modifiedDates![i]
            });
         }
      }

      // The service's result is returned as the action's result; the controller adds nothing of
      // its own.
      return await this.controlProgramUploadService.AddAsync(sessionId, models);
   }


   [HttpGet("getUploadControlProgramFiles/{sessionId}")]
   public async Task<ControlProgramUploadResult> GetUploadControlProgramFiles([Required] Guid sessionId)
   {
      return await this.controlProgramUploadService.GetAsync(sessionId);
   }

   [HttpPost("removeUploadControlProgramFiles/{sessionId}")]
   public async Task<ControlProgramUploadRemoveResult> RemoveUploadControlProgramFiles([Required] Guid sessionId, [FromBody] List<Guid> itemIds)
   {
      return await this.controlProgramUploadService.RemoveAsync(sessionId, itemIds);
   }

   [HttpPost("submitUploadControlProgramFiles/{sessionId}")]
   public async Task<ControlProgramUploadSubmitResult> SubmitUploadControlProgramFiles(
      [FromBody] ControlProgramUploadSubmitModel model,
      [Required] Guid sessionId)
   {
      return await this.controlProgramUploadService.SubmitAsync(sessionId, model);
   }
   
   [HttpGet("recalculateItem/{sessionId}/{itemId}")]
   public async Task<ControlProgramUploadSameDataModelResult> RecalculateItem(
      [Required] Guid sessionId,
      [Required] Guid itemId,
      string? itemName, 
      string? itemFileName, 
      FileFormat itemFileFormat)
   {
      // The name, file name and format come from the query string and are passed on unchanged; the
      // two names may be null.
      return await this.controlProgramUploadService.RecalculateItemAsync(sessionId, itemId, itemName, itemFileName, itemFileFormat);
   }

}
