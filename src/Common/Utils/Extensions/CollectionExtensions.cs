using System.Collections.Generic;
using System.Linq;

public static class CollectionExtensions
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
    {
        return source == null || !source.Any();
    }

    /// <summary>
    /// A random item picked with UnityEngine.Random; default for an empty list.
    /// </summary>
    public static T GetRandomItem<T>(this IList<T> list)
    {
        return list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];
    }
}
