/*
 * Abstract base with only a protected, empty constructor, so only subclasses create instances.
 */
using UnityEngine;

public abstract class BaseItem {

  protected BaseItem() {

  }

}
