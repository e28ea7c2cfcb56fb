/*
 * Action patterns are either random or fixed, stored as 0 and 1.
 */
using System;


public enum ActionPattern
{
  Random = 0,
  Fixed = 1,
}
