using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the rows of a friend list, one FriendPair element per row.
/// </summary>
public class ElementTiler : MonoBehaviour
{
    private const string _ELEMENT_RESOURCE = "FriendPair";

    [SerializeField]
    private Transform _content;

    private readonly List<GameObject> _elements = new List<GameObject>();

    /// <summary>
    /// Spawns count elements in row order and returns them for the caller to fill. Every row keeps
    /// its own element, so none is recycled and updateElement(element, row) is not needed.
    /// </summary>
    public GameObject[] SetUp(int count, Action<int, int> updateElement)
    {
        for (int i = 0; i < _elements.Count; i++)
        {
            Destroy(_elements[i]);
        }
        _elements.Clear();

        GameObject prefab = Resources.Load<GameObject>(_ELEMENT_RESOURCE);
        for (int i = 0; i < count; i++)
        {
            GameObject element = Instantiate(prefab);
            element.transform.SetParent(_content, false);
            _elements.Add(element);
        }
        return _elements.ToArray();
    }
}
