/*
 * Base for entities that carry a list of IComp components. GetComponent returns the first
 * component assignable to T in insertion order, or default(T) when none matches. AddComponent does
 * not reject duplicates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class BaseEntity : IData {
    protected static int _unique;
    private List<IComp> _components = new List<IComp>();

    public string unique;

    public string nick;

    /// <summary>
    /// 添加组件
    /// </summary>
    public void AddComponent<T>(T component) where T : IComp {
        _components.Add(component);
    }

    public T GetComponent<T>() {
        for (int i = 0; i < _components.Count; i++) {
            if (_components[i] is T) {
                return (T)_components[i];
            }
        }
        return default(T);
    }

    public virtual void CleanAction() {
    }

}
