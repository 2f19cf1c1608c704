/*
 * Compares XmlMessageEvent objects by content: type, code, category and text, using ordinal string
 * comparison. The hash combines the same four values, so objects that compare equal always hash
 * alike, and a null object hashes to 0.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager
{
public class XmlMessageEventComparer : IEqualityComparer<XmlMessageEvent>
  {
    public bool Equals(XmlMessageEvent? x, XmlMessageEvent? y)
    {
      if (ReferenceEquals(x, y))
        return true;
      if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
        return false;
      return x.Type == y.Type
        && string.Equals(x.Code, y.Code)
        && string.Equals(x.Category, y.Category)
        && string.Equals(x.Text, y.Text);
    }

    public int GetHashCode(XmlMessageEvent obj)
    {
      if (ReferenceEquals(obj, null))
        return 0;
      return HashCode.Combine(obj.Category, obj.Code, obj.Text, obj.Type);
    }
  }
}
