/*
 * Holds game-wide counts and save-key strings, plus a helper that assigns a layer to a GameObject
 * and all its descendants.
 */
using UnityEngine;

public class GlobalDefine {
	public static int STAGE_COUNT = 122;
    public static int DEFAULT_LIFE_COUNT = 15;
    public static int SHOW_ADS_REWARD_LIFE_COUNT = 15;
    /// <summary>
    /// GetLife.GetFreeLife uses this as a cap: no ad is offered once the saved life count reaches
    /// this value.
    /// </summary>
    public static int LIMIT_LIFE_COUNT = 100;

    public static void SetLayerRecursively(GameObject obj, int newLayer) {
        if (null == obj) {
            return;
        }

        obj.layer = newLayer;

        // The helper walks the children depth-first; a null object at any level ends that branch.
        foreach (Transform child in obj.transform) {
            if (null == child) {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public static string OPTION_BGM = "option_bgm";
    public static string OPTION_SOUND = "option_sound";
    public static string OPTION_REMOVE_AD = "option_remove_ad";
    /// <summary>
    /// {0:D3} pads the index to three digits, so 7 gives "stg_007" and 122 gives "stg_122";
    /// STAGE_NAME_FORMAT yields the same text.
    /// </summary>
    public static string STAGE_FORMAT = "stg_{0:D3}";
    public static string CURRENT_STAGE_FORMAT = "curr_stg";
    public static string STAGE_SCORE_FORMAT = "stg_score_{0:D3}";
    public static string STAGE_NAME_FORMAT = "stg_{0:D3}";
    public static string LIFE_COUNT = "life_count";
    public static string REMOVE_ADS = "remove_ads";
    public static string REVIEW_OK = "review_ok";
    public static string REVIEW_CANCEL = "review_cancel";
}
