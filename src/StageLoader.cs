/*
 * Loads a stage in two steps. LoadStage records and saves the index, then shows a tutorial whose
 * close event calls LoadStage2. LoadStage2 spawns the Loading object with the stage index and
 * formatted name. LoadHome goes straight to the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageLoader 
{
     private static UITutorial.CloseEvent currentEvent;
     /// <summary>
     /// Zero-based stage index shared between the two loading steps.
     /// </summary>
     private static int currentLoadStage = 0;

    public static void LoadStage(int stageIndex)
    {       
        currentLoadStage = stageIndex;

        SaveGame.SetCurrentStage(stageIndex);
        Camera.main.backgroundColor = new Color(3f / 255f, 18f / 255f, 50f / 255f);

        GameObject go = (GameObject)Resources.Load("Prefabs/UI/UITutorial");
        GameObject goInstance = GameObject.Instantiate(go) as GameObject;
        UITutorial tutorial = goInstance.GetComponent<UITutorial>();
        // The next step runs only when the tutorial fires its close event.
        tutorial.closeEvent = LoadStage2;

        // The popup manager is optional; when one exists, it is flagged as loading.
        if (Singleton.GetPopupManager())
        {
            Singleton.GetPopupManager().loading = true;
        }
    }

    public static void LoadStage2()
    {
        // currentLoadStage is static, so a second LoadStage before the tutorial closes replaces
        // the stage to load. The stage number is one-based while currentLoadStage is zero-based,
        // so index 0 gives stage 1.
        string stageName = string.Format(GlobalDefine.STAGE_NAME_FORMAT, (currentLoadStage + 1));

        GameObject go = (GameObject)Resources.Load("Prefabs/MainMenu/Loading");
        GameObject goInstance = GameObject.Instantiate(go) as GameObject;
        goInstance.transform.position = Vector3.zero;
        goInstance.transform.rotation = Quaternion.identity;
        goInstance.transform.localScale = Vector3.one;

        Loading loading = goInstance.GetComponent<Loading>();
        loading.stageIndex = currentLoadStage;
        loading.stageName = stageName;
    }

    public static void LoadHome()
    {
        SceneManager.LoadScene("Main");
    }
}
