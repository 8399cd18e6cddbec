/*
 * Holds an inspector-editable list that pairs each system language with a font.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FontCollection : MonoBehaviour 
{
    [Serializable]
    public class FontRef
    {
        public SystemLanguage m_Lang;
        public Font font;
    }

    public List<FontRef> fontRefAry = new List<FontRef>();

}
