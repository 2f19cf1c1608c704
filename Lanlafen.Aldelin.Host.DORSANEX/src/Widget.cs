/*
 * Persistent dashboard widget with option text, an integer position and size, a scrollbar flag and
 * a name.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [EntityType]
  public class Widget : DORSANEXDomainObject
  {
    [Field(Length = int.MaxValue)]
    public string Options { get; set; }

    [Field]
    public int X { get; set; }
    [Field]
    public int Y { get; set; }
    
    [Field]
    public int Width { get; set; }

    [Field]
    public int Height { get; set; }

    [Field]
    public bool ShouldUseScrollbar { get; set; }

    [Field(Length = 1000)]
    public string Name { get; set; }

    #region Ctor's

    public Widget()
    {
      try
      {
        Initialize(typeof(Widget));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Widget), e);
        throw;
      }
    }

    /// <summary>
    /// Copies all seven stored fields into a new entity; Dashboard's copy constructor uses this so
    /// that a cloned dashboard owns separate widgets. A null other fails inside the try, is
    /// reported through InitializationError and is rethrown.
    /// </summary>
    public Widget(Widget other)
    {
      try
      {
        Options = other.Options;
        X = other.X;
        Y = other.Y;
        Width = other.Width;
        Height = other.Height;
        ShouldUseScrollbar = other.ShouldUseScrollbar;
        Name = other.Name;

        Initialize(typeof(Widget));
      }
      catch (Exception e)
      {
        InitializationError(typeof(Widget), e);
        throw;
      }
    }

    #endregion
  }
}
