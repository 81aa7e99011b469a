/*
 * Adds list helpers that add an element only if absent and remove it only if present, both using
 * List.Contains equality.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// 不重复添加
public static class ListExtension 
{

    /// <summary>
    /// Contains scans the whole list, so each call is linear in the list's length.
    /// </summary>
    public static void AddOnce<T>(this List<T> list,T element)
    {

        if (list.Contains(element))
        {
            return;
        }

        list.Add(element);

    }

    public static void RemoveOnce<T>(this List<T> list, T element)
    {


        if (!list.Contains(element))
        {
            return;
        }

        list.Remove(element);

    }

}
