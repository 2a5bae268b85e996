/*
 * ScriptableObject asset of rows grouped into named sheets. Each row gives a number, name,
 * BuySprit cost and an integer ItemEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpritItemData : ScriptableObject {
    [Serializable]
    public class Param
    {
        public int No;
        public string ItemName;
        public int BuySprit;
        public int ItemEffect;
    }
    
    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }
    
    /// <summary>
    /// A new asset starts with an empty sheet list.
    /// </summary>
    public List<Sheet> sheets = new List<Sheet>();
}
