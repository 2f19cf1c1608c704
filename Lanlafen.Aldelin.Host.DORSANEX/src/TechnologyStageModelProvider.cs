/*
 * Supplies stage models by indexer: the stage indexer creates a new model from the stage's Id on
 * each access, and the id indexer loads the stage first.
 */
using System;
using Microsoft.Extensions.Caching.Memory;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyStageModelProvider(IMemoryCache memoryCache)
{
    private readonly IMemoryCache cache = memoryCache;

    private readonly TimeSpan SlidingExpiration = TimeSpan.FromHours(1);

    public TechnologyStageModel this[TechnologyStage technologyStage] => new(technologyStage.Id);

    public TechnologyStageModel this[long technologyStageId] =>
        this[Query.Single<TechnologyStage>(technologyStageId)];
}
