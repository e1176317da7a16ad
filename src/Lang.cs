/*
 * Looks up translated UI strings from XML text assets. The first call to Str loads a language
 * picked from the system language: French gives "fr", anything else gives "en". SetLanguage fills
 * a shared table that maps element names to their text. Str returns the requested key itself when
 * no translation exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Lang
{
    private static string LanguageCode()
    {
        string lang = "en"; // Default english
        switch (Application.systemLanguage.ToString())
        {
            case "French":
                lang = "fr";
                break;
            default:
                lang = "en";
                break;
        }

        return lang;
    }
    static Hashtable strings = null;

    public static string Str(string name)
    {
        // Loads on first use, so callers need no setup call.
        if (strings == null) SetLanguage(LanguageCode());

        if (!strings.ContainsKey(name))
        {
            Debug.Log(strings);
            Debug.LogError("The specified string does not exist: " + name);
            // Returning the key lets the UI still show something readable for a missing entry.
            return name;
        }

        return (string) strings[name];
    }

    /// <summary>
    /// Replaces %1, %2 and so on with the variables in order, e.g. "Score %1" with ["42"] gives
    /// "Score 42".
    /// </summary>
    public static string Str(string name, IEnumerable<string> variables)
    {
        string value = Str(name);
        int offset = 1;
        foreach (var str in variables)
        {
            value = value.Replace("%" + offset, str);
            offset++;
        }

        return value;
    }

    public static void SetLanguage(string language)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs or entities named in the XML are not fetched.
        xmlDoc.XmlResolver = null;

        var xmlAsset = (TextAsset) Resources.Load("Lang/" + language, typeof(TextAsset));
        xmlDoc.LoadXml(xmlAsset.text);

        strings = new Hashtable();

        // The strings live in a child element of the root named after the language code, e.g. <fr>
        // for French, and each of its elements becomes one entry.
        XmlElement element = xmlDoc.DocumentElement[language];
        if (element != null)
        {
            IEnumerator elemEnum = element.GetEnumerator();
            while (elemEnum.MoveNext())
            {
                XmlElement xmlItem = (XmlElement) elemEnum.Current;
                // Hashtable.Add throws on a duplicate element name within a language.
                strings.Add(xmlItem.Name, xmlItem.InnerText);
            }
        }
        else
        {
            // The table stays empty here, so every later Str call returns its key.
            Debug.LogError("The specified language does not exist: " + language);
        }
    }
}
