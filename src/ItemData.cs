/*
 * ScriptableObject asset holding item rows grouped into named sheets. Each Param gives a number,
 * name, message, base buy point and BaseItemSPS value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemData : ScriptableObject {
	[Serializable]
	public class Param
	{
                public int No;
                public string ItemName;
                public string ItemMessage;
                public double BaseItemBuyPoint;
                public double BaseItemSPS;
    }
	
	[Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	/// <summary>
	/// Sheets are read by name, and each one keeps its rows in list order.
	/// </summary>
	public List<Sheet> sheets = new List<Sheet>();
}
