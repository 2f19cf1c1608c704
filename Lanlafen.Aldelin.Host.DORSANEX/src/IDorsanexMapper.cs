namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>Маппер для меппинга из dto в сущность и обратно</summary>
public interface IDorsanexMapper<TDto, TDomain> where TDomain : class
{
	/// <summary>
	/// When an existing entity is passed, the dto is mapped onto it; otherwise a new one is
	/// produced.
	/// </summary>
	TDomain Map(TDto dto, TDomain entity = null);

	IQueryable<TDto> Map(IQueryable<TDomain> fields);

	TDto Map(TDomain entity);
}
