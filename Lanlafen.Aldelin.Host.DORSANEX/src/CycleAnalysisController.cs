using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// АММ.Контроллер <see cref="ReferenceBookOfCycleAnalize">справочника «Анализ циклов» (описание см. там)</see>
	/// </summary>
	/// <remarks>
	/// Реализация WebAPI поддерживает такие операции как добавление, удаление, редактирование записей и получение данных для грид-панелей.
	/// </remarks>
	[Authorize]
	[Route("api/[controller]")]
	public class CycleAnalysisController : Controller
	{
		/// <summary>
		/// The repository does all reads and writes of the reference book. The controller only
		/// forwards calls to it.
		/// </summary>
		private readonly IGridDtoRepository<CycleAnalysisViewModel, CycleAnalysisInputModel> repository;
		/// <summary>
		/// Used only to build the extra-field schema for the CycleAnalysis owner type.
		/// </summary>
		private readonly IExtraFieldsService extraFieldsService;

		/// <inheritdoc cref="CycleAnalysisController"/>
		/// <summary>
		/// Инициализация АММ.Контроллер <see cref="ReferenceBookOfCycleAnalize">справочника «Анализ циклов»</see> 
		/// </summary>
		/// <param name="repository">Репозиторий справочника</param>
		public CycleAnalysisController(IGridDtoRepository<CycleAnalysisViewModel, CycleAnalysisInputModel> repository,
			IExtraFieldsService extraFieldsService)
		{
			this.repository = repository;
			this.extraFieldsService = extraFieldsService;
		}


		/// <summary>
		/// Получение объекта грида. Тестовый метод.
		/// </summary>
		/// <param name="id">Идентификатор.</param>
		/// <returns>Объект грида.</returns>
		[HttpGet("{id}/get")]
		public CycleAnalysisViewModel Get(long id)
		{
			return repository.Get(id);
		}

		/// <summary>
		/// Получение списка объектов грида. Тестовый метод.
		/// </summary>
		/// <returns>Список объектов грида.</returns>
		[HttpGet("list")]
		public IEnumerable<CycleAnalysisViewModel> GetList()
		{
			// ToArray materializes the whole list before the response is written, so every record
			// is loaded at once.
			return repository.Get().ToArray();
		}

		/// <summary>
		/// Создание объекта грида. Тестовый метод.
		/// </summary>
		/// <param name="model">Модель.</param>
		/// <returns>Созданный объект грида.</returns>
		[HttpPost("create")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public CycleAnalysisViewModel Create([FromBody] CycleAnalysisInputModel model)
		{
			// Create, Update and Delete all demand the same permission, while the read endpoints
			// only need an authenticated user.
			return repository.Add(model);
		}

		/// <summary>
		/// Обновление объекта грида. Тестовый метод.
		/// </summary>
		/// <param name="model">Обновляемая модель.</param>
		/// <returns>Обновленный объект грида.</returns>
		[HttpPost("update")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public CycleAnalysisViewModel Update([FromBody] CycleAnalysisInputModel model)
		{
			return repository.Update(model);
		}

		/// <summary>
		/// Удаление объекта грида. Тестовый метод.
		/// </summary>
		/// <param name="id">Идентификатор.</param>
		[HttpPost("{id}/delete")]
		[Demand(DORSANEXPermission.ManageReferenceBooks)]
		public void Delete(long id)
		{
			// Deletion goes through the repository. Whether an undeletable record is refused is up
			// to the repository.
			repository.Delete(id);
		}


		/// <summary>
		/// Схема дополнительных полей.
		/// </summary>
		/// <returns>Схема дополнительных полей.</returns>
		[HttpGet("extraFieldSchema")]
		public IEnumerable<ExtraFieldModel> GetExtraFieldSchema()
		{
			// The owner type fixes the schema to extra fields registered for CycleAnalysis.
			return ExtraFieldSchemaHelper.GetExtraFieldSchema(extraFieldsService, ExtraFieldOwnerType.CycleAnalysis);
		}

		/// <summary>
		/// Получение данных для грида.
		/// </summary>
		/// <param name="gridRequestOptions">Параметры запроса грида.</param>
		/// <returns>Результат запроса грида.</returns>
		[HttpPost("grid")]
		public GridRequestResult<CycleAnalysisViewModel> GetGrid([FromBody] GridRequestOptions gridRequestOptions)
		{
			// Both extra grid parameters are passed as null, so only the client's grid options
			// shape the result.
			return repository.GetGrid(gridRequestOptions, null, null);
		}

	}
}
