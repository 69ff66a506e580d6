using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads a Tiled map from a TextAsset in Resources: each &lt;layer&gt; holds its tile IDs as CSV
/// in &lt;data&gt;, row by row from the top.
/// </summary>
public class TMXLoader {

	private Dictionary<string, Layer2D> layers = new Dictionary<string, Layer2D> ();

	public void Load (string path) {
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (Resources.Load<TextAsset> (path).text);
		foreach (XmlElement layer in doc.GetElementsByTagName ("layer")) {
			string[] cells = layer ["data"].InnerText.Split (',');
			int[] tiles = new int[cells.Length];
			for (int i = 0; i < cells.Length; i++) {
				tiles [i] = int.Parse (cells [i]);
			}
			layers [layer.GetAttribute ("name")] = new Layer2D (int.Parse (layer.GetAttribute ("width")), int.Parse (layer.GetAttribute ("height")), tiles);
		}
	}

	public Layer2D GetLayer (string name) {
		return layers [name];
	}
}
