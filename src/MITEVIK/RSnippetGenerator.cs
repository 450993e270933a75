/*
 * Loads every DYK element's trimmed text from an XML asset once, in Awake. Each time the object is
 * enabled, it shows a fixed heading for one second and then replaces it with a random snippet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Xml;

namespace MITEVIK {
  public class RSnippetGenerator : MonoBehaviour {
    public Text text;
    public TextAsset xmlFile;
    
    public string[] snippets;

    public void Awake()
    {
      populateSnippets();
    }

    private void populateSnippets()
    {
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml(xmlFile.text);
      XmlNodeList tempNodeList = xmldoc.GetElementsByTagName("DYK");
      int count = tempNodeList.Count;
      snippets = new string[count];

      for(int i = 0; i < count; i++) {
        snippets[i] = tempNodeList[i].InnerText.Trim();
      }
    }

    void OnEnable() {
      text.resizeTextForBestFit = false;
      text.text = "Did you know...";
      StartCoroutine(showSnippet());
    }

    public IEnumerator showSnippet() {
      yield return new WaitForSeconds(1.0f);
      
      // Range with ints excludes the upper bound, so every index it returns is valid; with no
      // snippets, this read throws.
      text.text = snippets[UnityEngine.Random.Range(0, snippets.Length)];
      text.resizeTextForBestFit = true;
    }
  }
}
