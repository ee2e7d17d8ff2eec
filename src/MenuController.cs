using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MenuController : MonoBehaviour
{
	public GUISkin theme;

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
		int i;
		// Only slot 0 is checked; its presence is taken to mean all five score slots already
		// exist. On the first launch, five zero scores are written, then read like any others.
		if (!PlayerPrefs.HasKey("score0"))
		{
			for (i = 0; i < 5; i++)
			{
				PlayerPrefs.SetInt("score" + i, 0);
				PlayerPrefs.SetString("pname" + i, "Player");
			}
		}
		for (i = 0; i < 5; i++)
		{
			scoresArray[i] = PlayerPrefs.GetInt("score" + i);
			// A missing or empty stored name falls back to "Player", and the nickname below to
			// "Nickname".
			pnamesArray[i] = (PlayerPrefs.GetString("pname" + i) != string.Empty) ? PlayerPrefs.GetString("pname" + i) : "Player";
			unamesArray[i] = (PlayerPrefs.GetString("uname" + i) != string.Empty) ? PlayerPrefs.GetString("uname" + i) : "Nickname";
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
		float originX = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0)).x;
		float originY = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0)).y;
		GUI.Label(new Rect(originX - 40.0f, originY - 130.0f, 200f, 40f), "BUBBLE SHOOTER");
		if (GUI.Button(new Rect(originX - 40.0f, originY - 80.0f, 130f, 50f), "Play Game!"))
		{
			// A new game begins at score 0; this loads the scene at build index 1.
			BubblesGenerator.score = 0;
			Application.LoadLevel(1);
		}
		GUI.Label(new Rect(originX + 150.0f, originY - 130.0f, 200f, 40f), "SUBMIT YOUR DETAILS");
		GUI.Label(new Rect(originX + 150.0f, originY - 80.0f, 100f, 40f), "Name");
		GUI.Label(new Rect(originX + 150.0f, originY - 50.0f, 100f, 40f), "Nickname");
		tfName = GUI.TextField(new Rect(originX + 230.0f, originY - 80.0f, 100f, 20f), tfName);
		tfUsername = GUI.TextField(new Rect(originX + 230.0f, originY - 50.0f, 100f, 20f), tfUsername);
		if (GUI.Button(new Rect(originX + 150.0f, originY, 80f, 35f), "Submit"))
		{
			PlayerPrefs.SetString("pname", tfName);
			PlayerPrefs.SetString("uname", tfUsername);
			detailsSaved = "Saved!";
		}
		GUI.Label(new Rect(originX + 240.0f, originY + 5.0f, 100f, 40f), detailsSaved);
		GUI.Label(new Rect(originX - 300.0f, originY - 130.0f, 100f, 40f), "HIGHSCORES");
		for (int i = 0; i < 5; i++)
		{
			GUI.Label(new Rect(originX - 300.0f, originY - 100.0f, 200f, 40f), (i + 1) + ". " + unamesArray[i] + " (" + pnamesArray[i] + ") " + " - " + scoresArray[i]);
			// Each row sits 30 pixels lower. For example, the third row is drawn at the origin y
			// minus 40. originY is local, so it resets on every call.
			originY += 30f;
		}
	}
}
