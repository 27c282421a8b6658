/*
 * Reads the IronSource plugin version on start and shows it in the scene's "PluginVersionText" UI
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPluginVersionScript : MonoBehaviour
{

	GameObject Text;

	void Start()
	{
		Text = GameObject.Find("PluginVersionText");
		Text.GetComponent<Text>().text = IronSource.pluginVersion();
	}

	void Update()
	{
	}
}
