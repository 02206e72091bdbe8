/*
 * Loads the bundled languages XML and returns strings by key, from the Korean section on Korean
 * systems and English otherwise.
 */
using System.IO;
using UnityEngine;
using System.Xml;

public class LangXML {
    private XmlNodeList xmlNodeList;
    
    public LangXML() {
        TextAsset textAsset = Resources.Load("Languages/languages") as TextAsset;
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(new StringReader(textAsset.text));

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            xmlNodeList = document.SelectNodes("languages/" + Application.systemLanguage.ToString());
        }
        else
        {
            xmlNodeList = document.SelectNodes("languages/English");
        }
    }

    public string GetNode(string strName) {
        string str = string.Empty;
        foreach(XmlNode xml in xmlNodeList) {
            // The last matching section's value wins, and no section gives an empty string. A key
            // absent from a section makes the indexer return null, so InnerText throws.
            str = xml[strName].InnerText;
        }
        return str;
    }
}
