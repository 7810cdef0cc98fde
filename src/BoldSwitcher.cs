/*
 * Sets the attached Text's font style from the current localization language: Normal for Russian
 * and Bold for every other language.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[RequireComponent(typeof(Text))]
public class BoldSwitcher : MonoBehaviour
{
	// Use this for initialization
	public void Start ()
	{
		switch (LocalizationManager.CurrentLanguageCode)
		{
		    case "ru":
		        GetComponent<Text>().fontStyle = FontStyle.Normal;
		        break;
		    default:
		         GetComponent<Text>().fontStyle = FontStyle.Bold;
		        break;
		}
	}
	
}
