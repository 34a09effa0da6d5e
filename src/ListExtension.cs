/*
 * List helpers: an in-place random shuffle, removal of given items, and stepping to the next
 * index. The shuffle uses one Random per thread.
 */
using System.Collections.Generic;
using System;

namespace WelreNia
{
  public static class ListExtension
  {
    public static void Shuffle<T>(this IList<T> list)
    {
      int n = list.Count;
      // Fisher–Yates from the back: each position n swaps with a random index from 0 to n
      // inclusive, so every ordering is equally likely.
      while (n > 1)
      {
        n--;
        int k = ThreadSafeRandom.ThisThreadsRandom.Next(n + 1);
        T value = list[k];
        list[k] = list[n];
        list[n] = value;
      }
    }

    public static void RemoveRange<T>(this List<T> list, IEnumerable<T> collection)
    {
      foreach(T t in collection)
      {
        // List.Remove drops only the first match, so each item in collection removes one
        // occurrence.
        list.Remove(t);
      }
    }

    /// <summary>
    /// True with next = current + 1 while that index is in the list; at the end false with next = current.
    /// </summary>
    public static bool NextElement<T>(this List<T> list, int current, out int next)
    {
      if (current + 1 < list.Count)
      {
        next = current + 1;
        return true;
      }
      next = current;
      return false;
    }

    public static class ThreadSafeRandom
    {
      [ThreadStatic] 
      private static Random Local;

      public static Random ThisThreadsRandom
      {
        // The generator is created lazily in each thread, and mixing in the thread id keeps
        // threads started in the same tick from sharing a seed.
        get { return Local ?? (Local = new Random(unchecked(Environment.TickCount * 31 + System.Threading.Thread.CurrentThread.ManagedThreadId))); }
      }
    }
  }
}
