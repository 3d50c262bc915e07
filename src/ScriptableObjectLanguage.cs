/*
 * ScriptableObject asset holding a serializable list of LanguageData entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptableObjectLanguage : ScriptableObject
{
    public List<LanguageData> listLanguages;
}
