using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MenuController : MonoBehaviour
{
	public UnityEngine.GUISkin theme;

	public UnityScript.Lang.Array scoresArray;

	public UnityScript.Lang.Array pnamesArray;

	public UnityScript.Lang.Array unamesArray;

	public string tfName;

	public string tfUsername;

	public string detailsSaved;

	public MenuController()
	{
		scoresArray = new UnityScript.Lang.Array();
		pnamesArray = new UnityScript.Lang.Array();
		unamesArray = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		tfName = string.Empty;
		tfUsername = string.Empty;
		detailsSaved = string.Empty;
		int num;
		// Only slot 0 is checked; its presence is taken to mean all five score slots already
		// exist. On the first launch, five zero scores are written, then read like any others.
		if (!PlayerPrefs.HasKey("score0"))
		{
			for (num = 0; num < 5; num++)
			{
				PlayerPrefs.SetInt(RuntimeServices.op_Addition("score", num), 0);
				PlayerPrefs.SetString(RuntimeServices.op_Addition("pname", num), "Player");
			}
		}
		for (num = 0; num < 5; num++)
		{
			scoresArray[num] = PlayerPrefs.GetInt(RuntimeServices.op_Addition("score", num));
			// A missing or empty stored name falls back to "Player", and the nickname below to
			// "Nickname".
			pnamesArray[num] = ((!(PlayerPrefs.GetString(RuntimeServices.op_Addition("pname", num)) == string.Empty)) ? PlayerPrefs.GetString(RuntimeServices.op_Addition("pname", num)) : "Player");
			unamesArray[num] = ((!(PlayerPrefs.GetString(RuntimeServices.op_Addition("uname", num)) == string.Empty)) ? PlayerPrefs.GetString(RuntimeServices.op_Addition("uname", num)) : "Nickname");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		// The GUI skin is reassigned on every OnGUI call, because GUI state does not persist
		// between calls.
		GUI.skin = theme;
		// The layout is anchored to the screen position of the world origin, so it follows the
		// camera and resolution.
		float num = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0)).x;
		float num2 = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0)).y;
		GUI.Label(new Rect(num - 40.0f, num2 - 130.0f, 200f, 40f), "BUBBLE SHOOTER");
		if (GUI.Button(new Rect(num - 40.0f, num2 - 80.0f, 130f, 50f), "Play Game!"))
		{
			// A new game begins at score 0; this loads the scene at build index 1.
			BubblesGenerator.score = 0;
			Application.LoadLevel(1);
		}
		GUI.Label(new Rect(num + 150.0f, num2 - 130.0f, 200f, 40f), "SUBMIT YOUR DETAILS");
		GUI.Label(new Rect(num + 150.0f, num2 - 80.0f, 100f, 40f), "Name");
		GUI.Label(new Rect(num + 150.0f, num2 - 50.0f, 100f, 40f), "Nickname");
		tfName = GUI.TextField(new Rect(num + 230.0f, num2 - 80.0f, 100f, 20f), tfName);
		tfUsername = GUI.TextField(new Rect(num + 230.0f, num2 - 50.0f, 100f, 20f), tfUsername);
		if (GUI.Button(new Rect(num + 150.0f, num2 - 0f, 80f, 35f), "Submit"))
		{
			PlayerPrefs.SetString("pname", tfName);
			PlayerPrefs.SetString("uname", tfUsername);
			detailsSaved = "Saved!";
		}
		GUI.Label(new Rect(num + 240.0f, num2 + 5.0f, 100f, 40f), detailsSaved);
		GUI.Label(new Rect(num - 300.0f, num2 - 130.0f, 100f, 40f), "HIGHSCORES");
		for (int num3 = 0; num3 < 5; num3++)
		{
			GUI.Label(new Rect(num - 300.0f, num2 - 100.0f, 200f, 40f), (num3 + 1) + ". " + unamesArray[num3] + " (" + pnamesArray[num3] + ") " + " - " + scoresArray[num3]);
			// Each row sits 30 pixels lower. For example, the third row is drawn at the origin y
			// minus 40. num2 is local, so it resets on every call.
			num2 += 30f;
		}
	}

	public virtual void Main()
	{
	}
}
