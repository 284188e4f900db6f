/*
 * Keeps a static list of languages with Unknown at slot 0, plus the index of the current one.
 * Setting the language inserts it in sorted order after slot 0 and points _current at it.
 * LocaleCode maps a language to a two-letter code.
 */
using UnityEngine;
using System.Collections.Generic;

public class ULocale {

    public static List<SystemLanguage> _languages = new List<SystemLanguage>()
    { SystemLanguage.Unknown };
    public static int _current = 0;

    public static SystemLanguage currentLanguage
    {
        get { return _languages[_current]; }
        set {
            for(int l=1;l<_languages.Count;++l)
            {
                // Each set inserts a new entry, so setting the same language twice adds it twice.
                if(value < _languages[l]) {
                    _current = l; _languages.Insert(l, value);
                    return;
                }
            }
            _current = _languages.Count; _languages.Add(value);
        }
    }

    public static string currentLocale { get { return LocaleCode(currentLanguage); } }

    public static string LocaleCode(SystemLanguage language)
    {
        switch (language)
        {
        case SystemLanguage.English: return "EN";
        case SystemLanguage.Japanese: return "JP";
        case SystemLanguage.Chinese: return "CN";
        default: break;
        }
        // Any language not matched above, Unknown included, maps to "KR".
        return "KR";
    }
}
