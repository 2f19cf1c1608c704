/*
 * Pairs a grid id and key field with a factory delegate, so a generator is requested from the
 * factory only when GetGridGenerator is called.
 */
using DORSANEX.Core.Grid;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class GridDescriptor : IGridDescriptor
  {
    public string Id { get; }
    public string KeyField { get; }

    private readonly Func<IGridGenerator> generatorFactory;

    public static IGridDescriptor Create(string id, string keyField, Func<IGridGenerator> generatorFactory)
    {
      return new GridDescriptor(id, keyField, generatorFactory);
    }

    private GridDescriptor(string id, string keyField, Func<IGridGenerator> generatorFactory)
    {
      Id = id;
      KeyField = keyField;
      this.generatorFactory = generatorFactory;
    }

    public IGridGenerator GetGridGenerator()
    {
      // The factory is invoked on every call. Whether it returns a new or a shared generator
      // depends on the delegate passed to Create.
      return generatorFactory();
    }
  }
}
