/*
 * Container for the list of free-reward entries.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShopFreeData : IData
{
    public List<ShopFreeInfo> list;
}        
