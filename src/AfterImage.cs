/*
 * Keeps a fixed pool of hidden copies of the player image under this object and, at a fixed
 * interval, reuses them in turn to leave a fading copy at the actor's current pose. Start builds
 * the pool and starts the repeating EnableClone; copies appear only after actorTex is assigned,
 * and OnDestroy destroys the pool.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour {
    private GameObject[] afterImages;
    private int currIndex;
    private float interval = 0.1f;
    [HideInInspector]
    public UITexture actorTex;
    public int imageCount;
    public float lifeTime = 1.0f;
    public float startAlpha = 1.0f;

	// Use this for initialization
	void Start () {

        // Spreads the copies over one fade; for example, a lifeTime of 1.0 with 5 images gives 0.2
        // s, so each copy is reused just as its fade ends.
        this.interval = this.lifeTime / this.imageCount;

        GameObject obj = (GameObject)Resources.Load("Prefabs/PlayerImage");
        
        if( this.imageCount > 0 )
        {
            this.afterImages = new GameObject[this.imageCount];
        }

        for (int i = 0 ; i < this.imageCount; ++i )
        {
            GameObject go = (GameObject)Instantiate(obj);
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(false);

            this.afterImages[i] = go;
        }

        // With imageCount 0 no pool is made and no timer starts.
        if( this.imageCount > 0 )
        {
            InvokeRepeating("EnableClone", 0, this.interval);
        }
	}

    private void EnableClone()
    {
        if (Stage.Instance.GetState() != Stage.State.PLAY)
        {
            return;
        }

        if( this.actorTex == null )
        {
            return;
        }

        // The player component is taken from the texture's parent object.
        GameObject playerObj = this.actorTex.transform.parent.gameObject;
        Player player = playerObj.GetComponent<Player>();

        // No copies are left while the player is warping.
        if( player.IsWarping() )
        {
            return;
        }

        GameObject afterImage = this.afterImages[this.currIndex];
        this.currIndex++;
        // Cycles round-robin; with 5 images the index runs 0 to 4 and then returns to 0.
        this.currIndex = this.currIndex % this.imageCount;

        Transform t = this.actorTex.transform.parent;
        afterImage.transform.position = t.position;
        afterImage.transform.rotation = t.rotation;
        afterImage.transform.localScale = t.localScale;
        afterImage.SetActive(true);

        UITexture image = afterImage.GetComponentInChildren<UITexture>();
        image.mainTexture = this.actorTex.mainTexture;
        image.color = this.actorTex.color;
		// One depth below the actor, so the copy draws behind it.
		image.depth = this.actorTex.depth - 1;

        TweenAlpha tween = afterImage.GetComponentInChildren<TweenAlpha>();
        tween.duration = this.lifeTime;
		tween.from = this.startAlpha;
        tween.to = 0.0f;
        // Restarting the tween fades the reused copy again from startAlpha to zero over lifeTime.
        tween.ResetToBeginning();
        tween.enabled = true;
    }
    
    void OnDestroy()
    {
        if (this.afterImages == null)
        {
            return;
        }

        foreach (GameObject obj in this.afterImages)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }
    }
}
