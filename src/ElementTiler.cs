using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out rows of a list, one element per row, spawned from a resource.
/// </summary>
public class ElementTiler : MonoBehaviour
{
    [SerializeField]
    private string _elementResource = "FriendPair";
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

        GameObject prefab = Resources.Load<GameObject>(_elementResource);
        for (int i = 0; i < count; i++)
        {
            GameObject element = Instantiate(prefab);
            element.transform.SetParent(_content, false);
            _elements.Add(element);
        }
        return _elements.ToArray();
    }
}
