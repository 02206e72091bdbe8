/*
 * Performs the same lookup as LangXML, held on a component; on Start it sets appName from the
 * app_title entry.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class LanguageSet : MonoBehaviour {
    private XmlNodeList xmlNodeList;
    public Text appName;

    void Start() {
        // SetLanguage must run first, because GetNode iterates xmlNodeList, which stays null until
        // then.
        SetLanguage();
        appName.text = GetNode("app_title");
    }

    void SetLanguage() {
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
        foreach (XmlNode xml in xmlNodeList) {
            str = xml[strName].InnerText;
        }
        return str;
    }
}
