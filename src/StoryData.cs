/*
 * ScriptableObject asset of story rows grouped into named sheets. Each row gives a number, story
 * name, StoryBg value and a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryData : ScriptableObject {
    [Serializable]
    public class Param
    {
        public int No;
        public string StoryName;
        public string StoryBg;
        public string Message;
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
