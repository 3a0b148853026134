/*
 * Holds three UI layer roots and a global mask object. Nodes are reparented with
 * worldPositionStays false so they keep their local layout, and the mask stays hidden until
 * showGlobalMask is called.
 */
using UnityEngine;

public class LayerSystem
{
    public RectTransform baseLayer;
    public RectTransform uiLayer;
    public RectTransform topLayer;
    public GameObject globalMask;
    public LayerSystem(RectTransform _baseLayer,RectTransform _uiLayer,RectTransform _topLayer,GameObject _globalMask)
    {
        baseLayer = _baseLayer;
        uiLayer = _uiLayer;
        topLayer = _topLayer;
        globalMask = _globalMask;
        globalMask.SetActive(false);
    }

    /// <summary>
    /// SetParent makes the node the last sibling, so later additions to a layer draw above earlier
    /// ones.
    /// </summary>
    public void addToBaseLayer(RectTransform node)
    {
        node.SetParent(baseLayer,false);
    }
    
    public void addToUILayer(RectTransform node)
    {
        node.SetParent(uiLayer,false);
    }
    
    public void addToTopLayer(RectTransform node)
    {
        node.SetParent(topLayer,false);
    }

    public void showGlobalMask()
    {
        globalMask.SetActive(true);
    }
    
    public void hideGlobalMask()
    {
        globalMask.SetActive(false);
    }
}
