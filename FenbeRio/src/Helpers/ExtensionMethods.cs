/*
 * Adds removal helpers to ObservableCollection: one removes the items matching a predicate and
 * returns how many were removed, the other empties the collection.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace FenbeRio.Helpers
{
    public static class ExtensionMethods
    {
        public static int Remove<T>(this ObservableCollection<T> coll, System.Func<T, bool> condition)
        {
            // Matches are copied to a list first, so the collection is not changed while Where is
            // still enumerating it.
            var itemsToRemove = coll.Where(condition).ToList();

            foreach (var itemToRemove in itemsToRemove)
            {
                coll.Remove(itemToRemove);
            }

            return itemsToRemove.Count;
        }

        public static void RemoveAll<T>(this ObservableCollection<T> collection)
        {
            for (var i = collection.Count - 1; i >= 0; i--)
            {
                collection.RemoveAt(i);
            }
        }
    }
}
