/*
 * Small helpers shared by gameplay code.
 */
using System;

namespace Undying.Utils
{
  public static class GameUtils
  {
    static readonly Random random = new Random();

    /// <summary>
    /// Returns one of the given strings, picked at random, such as one of several variants of an event.
    /// </summary>
    public static string RandomString(params string[] values)
    {
      return values[random.Next(values.Length)];
    }
  }
}
