using System;
using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps job components (reservations, consumptions, technology components) to their transfer
  /// objects, and hands out its configuration for query projections.
  /// </summary>
  public interface IJobComponentMapper
  {
    bool CanMap(Type sourceType, Type destinationType);

    IConfigurationProvider GetMapConfiguration();

    TResult Map<T, TResult>(T component);
  }
}
