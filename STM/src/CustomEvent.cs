using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace STM
{

/// <summary>
/// Identifies a hook by event object, property name and item type; two hooks are equal only when
/// all three match by their own Equals.
/// </summary>
internal class CustomEvent : Object, IEquatable<CustomEvent>, IEquatable<object>
{
  public CustomEvent(object a_Event, string a_Property, Type a_ItemType)
  {
      Event = a_Event;
      Property = a_Property;
      ItemType = a_ItemType;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool Equals(CustomEvent other)
  {
    int result;
      // A null other, or a null field on this side, throws instead of returning false.
      if (Event.Equals(other.Event) && Property.Equals(other.Property) && ItemType.Equals(other.ItemType))
      {
          result = 1;
      }
      else
      {
          result = 0;
      }
      // Keeps this instance reachable until the comparison has finished.
      System.GC.KeepAlive(this);
      return result != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Equals(object otherObj)
  {
      // The list of hooks also holds relay groups, which are never equal to a hook.
      CustomEvent other = otherObj as CustomEvent;
      // Any argument that is not a CustomEvent, null included, compares unequal.
      if (other == null)
      {
          return false;
      }
      int result;
      if (Event.Equals(other.Event) && Property.Equals(other.Property) && ItemType.Equals(other.ItemType))
      {
          result = 1;
      }
      else
      {
          result = 0;
      }
      System.GC.KeepAlive(this);
      return result != 0;
  }

  public object Event;
  public string Property;
  public Type ItemType;
}

/// <summary>
/// Equality and hash code depend on Property alone, so two relays with the same property match
/// whatever their lists hold.
/// </summary>
internal class RelayCustomEvent
{
  public RelayCustomEvent(string a_Property)
  {
      Property = a_Property;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Equals(object o)
  {
    bool result;
      bool result2;
      if (!(o is RelayCustomEvent))
      {
          result2 = false;
      }
      else
      {
          // The is check above guarantees this as-cast is not null.
          result = Property.Equals((o as RelayCustomEvent).Property);
        
        System.GC.KeepAlive(this);
        result2 = result;
        }

      return result2;
  }

  public override int GetHashCode()
  {
      int result = Property.GetHashCode();
      System.GC.KeepAlive(this);
      return result;
  }

  public string Property;
  /// <summary>
  /// The constructor leaves Events and Users null.
  /// </summary>
  public ArrayList Events;
  public ArrayList Users;
}

}
