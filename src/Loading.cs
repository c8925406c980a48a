/*
 * Shows the stage number and waits half a second. It then either activates the Review object at
 * stages 17 and 21, or loads the scene named by stageName, which must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loading : MonoBehaviour {

    [HideInInspector]
    public string stageName;
    [HideInInspector]
    public int stageIndex;
    public UILabel loadingText;

    public Review review;
    // Use this for initialization
    IEnumerator Start () {
        review.sceneName = stageName;
        // The saved stage is zero-based, so adding one gives the displayed number: saved 16 shows
        // "STAGE 17".
        int index = SaveGame.GetCurrentStage() + 1;
        loadingText.text = "STAGE " + index;
        review.stageIndex = index;
        yield return new WaitForSeconds(0.5f);
        if (index == 17 && SaveGame.GetReviewCancel() == false && SaveGame.GetReviewOK() == false) {
            review.gameObject.SetActive(true);
        }
        else if (index == 21 && SaveGame.GetReviewOK() == false) {
            review.gameObject.SetActive(true);
        }
        else {
            SceneManager.LoadScene(stageName);
        }
    }
}
