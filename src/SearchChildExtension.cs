using UnityEngine;

public static class SearchChildExtension
{
    /// <summary>
    /// The first descendant of that name, searched depth first; null when there is none.
    /// </summary>
    public static Transform SearchChild(this Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            Transform found = child.name == name ? child : child.SearchChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
