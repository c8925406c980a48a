// The host's part: registers what the engine would load (scenes and prefabs), steps frames at a
// fixed step, and plays the player's input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// Registers the scenes and prefabs, then opens Main.
	/// </summary>
	public static void Start()
	{
		Runtime.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Main");
		Wait(0.2f);
	}

	public static void Wait(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		for (int i = 0; i < frames && !Application.quitRequested; i++)
			Runtime.Step(FrameTime);
	}

	/// <summary>
	/// Runs one typed command and the frames after it; false for an unknown command or a wait
	/// without a number.
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				Click(arg);
				break;
			case "tap":
				Tap();
				break;
			case "back":
				Input.PressKey(KeyCode.Escape);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return false;
				Wait(seconds);
				return true;
			case "online":
				InternetReachabilityVerifier.SetOnline(true);
				break;
			case "offline":
				InternetReachabilityVerifier.SetOnline(false);
				break;
			case "quit":
				Application.Quit();
				return true;
			default:
				return false;
		}
		Wait(0.1f);
		return true;
	}

	/// <summary>
	/// Sends OnClick to the active object of that name, else to the button whose label reads it
	/// (a stage in the list), as NGUI's camera does for a touch.
	/// </summary>
	public static void Click(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>())
			{
				UILabel label = button.tweenTarget != null ? button.tweenTarget.GetComponent<UILabel>() : null;
				if (label != null && label.text == name)
				{
					go = button.gameObject;
					break;
				}
			}
		}
		if (go == null)
		{
			Console.WriteLine("nothing to click named " + name);
			return;
		}
		go.SendMessage("OnClick");
	}

	/// <summary>
	/// Presses the stage's touch area.
	/// </summary>
	public static void Tap()
	{
		Click("TouchArea");
	}

	public static string Status()
	{
		PopupManager pm = Singleton.GetPopupManager();
		string popup = pm != null && pm.popup != null ? pm.popup.name : "none";
		foreach (Loading loading in UnityEngine.Object.FindObjectsOfType<Loading>())
			popup += ", loading: " + loading.loadingText.text + (loading.review.gameObject.activeSelf ? ", review asked" : "");
		GameObject notice = GameObject.Find("UINetworkStatus(Clone)");
		if (notice != null)
			popup += ", notice: " + notice.GetComponent<UILabel>().text;
		bool music = false;
		foreach (ANAMusic.Clip clip in ANAMusic.clips.Values)
			music |= clip.playing;
		string status = "[" + SceneManager.GetActiveScene().name + "] popup: " + popup + ", lives: " + SaveGame.GetLifeCount() + ", music: " + (music ? "on" : "off");
		if (Stage.Instance != null)
			status += "\n" + StageStatus();
		string decor = Decorations();
		return decor.Length > 0 ? status + "\n  decor:" + decor : status;
	}

	/// <summary>
	/// The spinning decorations' angles, the runner's after-images and spin, the return arrows.
	/// </summary>
	static string Decorations()
	{
		string decor = "";
		foreach (MonoBehaviour deco in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (deco is MainButtonDeco || deco is CurrentStageDeco)
				decor += " " + deco.name.Replace("(Clone)", "") + " " + Math.Round(deco.transform.rotation.eulerAngles.z) + "deg";
		}
		foreach (AfterImage afterImage in UnityEngine.Object.FindObjectsOfType<AfterImage>())
			decor += " after-images " + afterImage.GetComponentsInChildren<UITexture>().Length;
		foreach (RotationPlayer spin in UnityEngine.Object.FindObjectsOfType<RotationPlayer>())
		{
			if (spin.enabled)
				decor += " falling spin " + Math.Round(spin.transform.rotation.eulerAngles.z) + "deg";
		}
		foreach (Return r in UnityEngine.Object.FindObjectsOfType<Return>())
			decor += " arrows " + r.GetComponentInChildren<UITexture>().uvRect.x.ToString("F2", CultureInfo.InvariantCulture);
		return decor;
	}

	/// <summary>
	/// The stage's state, the runner's board, cell and side, the HUD counts and the camera.
	/// </summary>
	static string StageStatus()
	{
		Stage stage = Stage.Instance;
		Board board = stage.GetActiveBoard();
		Player player = board != null ? board.GetPlayer() : null;
		string runner = player != null && player.gameObject.activeSelf
			? "board " + board.x + " (" + player.GetRoadX() + "," + player.GetRoadY() + ") heading " + player.GetDir() + " on " + player.GetUp() + (player.IsProtected() ? " with shield" : "")
			: "none";
		UIGame hud = UnityEngine.Object.FindObjectsOfType<UIGame>()[0];
		Camera cam = null;
		foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
		{
			if (c.name == "UI Camera") cam = c;
		}
		string parts = "";
		foreach (Cart cart in UnityEngine.Object.FindObjectsOfType<Cart>())
			parts += " cart " + cart.GetState();
		foreach (Lift lift in UnityEngine.Object.FindObjectsOfType<Lift>())
			parts += " lift y " + lift.transform.localPosition.y;
		foreach (Monster monster in UnityEngine.Object.FindObjectsOfType<Monster>())
			parts += " " + monster.name.Replace("(Clone)", "") + " (" + monster.GetRoadX() + "," + monster.GetRoadY() + ") " + monster.GetDir() + " on " + monster.GetUp();
		return "  stage: " + stage.GetState() + ", runner: " + runner + ", acorns" + hud.coinLable.text + ", beetles" + hud.beetleLable.text
			+ ", tries: " + stage.tryCount + ", camera x: " + (cam != null ? cam.transform.position.x : 0f)
			+ (parts.Length > 0 ? "\n  parts:" + parts : "");
	}
}
