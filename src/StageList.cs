/*
 * Builds the stage selection strip from saved progress and keeps the camera on the current stage.
 * Start instantiates one item per stage, cycling four prefabs and placing four stages per 516-unit
 * column, marks each with its clear state, puts a decoration on the saved current stage, then adds
 * an end marker. Reposition, hooked to the UITable and run on the first LateUpdate and on enable,
 * restores those positions and moves the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageList : MonoBehaviour
{
	public UIDraggableCamera dragCamera;

	public Transform camTransform;

	public List<Transform> lstStage = new List<Transform>();
	bool updatePos = false;

	public GameObject stageListRoot;
	public GameObject mainMenu;

	[HideInInspector]
    MainMenu mainMenuObject;

	public GameObject stageBar;

	void Awake()
	{
		UITable table = GetComponent<UITable>();
		// Every table reposition is followed by Reposition, which resets the items to the column
		// layout.
		table.onReposition = Reposition;
	}

	void Start()
	{
		mainMenuObject = mainMenu.GetComponent<MainMenu>();

		lstStage.Clear();
		GameObject[] stages = new GameObject[4];
		stages[0] = (GameObject)Resources.Load("Prefabs/MainMenu/Stage0");
		stages[1] = (GameObject)Resources.Load("Prefabs/MainMenu/Stage1");
		stages[2] = (GameObject)Resources.Load("Prefabs/MainMenu/Stage2");
		stages[3] = (GameObject)Resources.Load("Prefabs/MainMenu/Stage3");

		GameObject currStageDeco = (GameObject)Resources.Load("Prefabs/MainMenu/CurrentStageDeco");

		float unitPos = 516.0f;
		int index = 0;
		for (int i = 0; i < GlobalDefine.STAGE_COUNT; ++i)
		{
			// The prefab is chosen by i % 4 and the x position by i / 4, so stages 0 to 3 share
			// column 0 at x 0 and stage 5 uses Stage1 at x 516.
			int row = i % 4;
			int column = i / 4;

			GameObject instance = (GameObject)Instantiate(stages[row]);

			instance.transform.parent = transform;
			instance.transform.localPosition = new Vector3(column * unitPos, 0.0f, 0.0f);
			instance.transform.localScale = Vector3.one;

			StageMenuItem stageMenuItem = instance.GetComponent<StageMenuItem>();

			int clear = SaveGame.GetClear(i);
			if (clear > 0)
			{
				// index ends up one past the latest cleared stage seen so far.
				index = i + 1;
			}
			StageClearType stgClearType = StageClearType.Disable;
			switch (clear)
			{
			case 0:
				stgClearType = StageClearType.Disable;
				break;
			case 1:
				stgClearType = StageClearType.Clear;
				break;
			case 2:
				stgClearType = StageClearType.Perfect;
				break;
			}

			GameObject deco = null;
			// An uncleared stage directly after a cleared one, or stage 0 when uncleared, becomes
			// Current; e.g. clear values 1, 0, 1, 0 mark stages 1 and 3 Current.
			if (index == i && clear == 0)
			{
				stgClearType = StageClearType.Current;
			}
			if (SaveGame.GetCurrentStage() == i)
			{
				deco = (GameObject)Instantiate(currStageDeco);
			}
			stageMenuItem.InitItem(i, stgClearType, deco, dragCamera);

			stageMenuItem.parentObject = gameObject;
			stageMenuItem.mainMenu = mainMenuObject;

			lstStage.Add(stageMenuItem.transform);
		}

		GameObject endLine = null;
		// The cleared end line is used when the last stage has any clear value.
		if (SaveGame.GetClear(GlobalDefine.STAGE_COUNT - 1) > 0)
		{
			GameObject endLine_clear = (GameObject)Resources.Load("Prefabs/MainMenu/EndLine_Clear");
			endLine = (GameObject)Instantiate(endLine_clear);
		}
		else
		{
			GameObject endLine_normal = (GameObject)Resources.Load("Prefabs/MainMenu/EndLine");
			endLine = (GameObject)Instantiate(endLine_normal);
		}

		endLine.transform.parent = transform;

		// Placed at column STAGE_COUNT / 4 on x, using the same 516 spacing as the stages.
		endLine.transform.localPosition = new Vector3((GlobalDefine.STAGE_COUNT / 4) * unitPos, 0.0f, 0.0f);
		endLine.transform.localScale = Vector3.one;
	}

	void LateUpdate()
	{
		// Runs Reposition a single time, on the first LateUpdate.
		if (updatePos == false)
		{
			Reposition();
			updatePos = true;
		}
	}


	public void Reposition()
	{
		// Returns while the list is empty, as for the OnEnable call that Unity makes before Start
		// fills it.
		if (lstStage.Count == 0) return;

		float unitPos = 516.0f;
		for (int i = 0; i < GlobalDefine.STAGE_COUNT; ++i)
		{
			int column = i / 4;

			GameObject gameObject = lstStage[i].gameObject;

			gameObject.transform.localPosition = new Vector3(column * unitPos, 0.0f, 0.0f);
			gameObject.transform.localScale = Vector3.one;
		}

		int currentStage = SaveGame.GetCurrentStage();
		// The camera target is the current stage's position plus the offset of its UIDragCamera
		// child.
		Vector3 camPos = lstStage[currentStage].GetComponentInChildren<UIDragCamera>().transform.localPosition;
		Vector3 currentPos = lstStage[currentStage].localPosition;
		Vector3 pos = currentPos + camPos;

		// Shifted 150 left but not below 0, and stage 0 a further 55; e.g. a target x of 516 gives
		// 366, while stage 0 at x 0 gives -55.
		pos.x = Mathf.Max(0.0f, pos.x - 150.0f);
		if (currentStage == 0) pos.x = pos.x - 55.0f;
		pos.y = 0.0f;
		pos.z = 0.0f;

		camTransform.localPosition = pos;
	}

	public void OnHome()
	{
		// Switches back to the main menu and lets the popup manager refresh.
		stageBar.SetActive(false);
		stageListRoot.SetActive(false);
		mainMenu.SetActive(true);
		ISingleton<SoundManager>.Instance.PlaySound("button");

		if(Singleton.GetPopupManager())
		{
			Singleton.GetPopupManager().UpdatePopup();
		}

	}

	void OnEnable()
	{
		Reposition();
	}
}
