/*
 * Builds and runs a horizontal character carousel. Awake instantiates every normal and then every
 * special model as children spaced 2 units apart, each with a BoxCollider and a CharSelector, and
 * moves the strip to the character in use. Update turns a one-finger drag into strip movement
 * through secondCam and carries a fling on as decaying velocity. Once the strip is still, Update
 * eases it onto an even slot, and setPosition jumps to a slot and reports unlock results.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisguisePage : MonoBehaviour {
	private int xUnit = 14;

	Vector2 start;
	Vector2 pos;
	Vector2 prevPos;
	/// <summary>
	/// Fling velocity in world units, added to x once per frame while no finger is down; zero means
	/// the strip is snapping.
	/// </summary>
	float vx;

	float amountTime;

	bool firstTime = true;

	int wLayar;

    public Text amountCollected, totalChar;

    public GameObject displayNew;

    /// <summary>
    /// Left scroll limit, the negated x of the last model: with 10 normal and 3 special characters
    /// it ends at -24, and the strip's x ranges from this to 0.
    /// </summary>
    int batasUjung;
    public Shader grayscale;
    public Shader blackOnly;
    PersonalManager personalManager;

    float distanceZ;  // for converting pixel to unit

    public GameObject popUpBoxChar;
    public PlayServiceData playService;

    public Canvas canvas;

    public Camera secondCam;

    /// <summary>
    /// True only when the current touch began inside the vertical band tested on Began, so drags
    /// elsewhere do not scroll.
    /// </summary>
    bool calc;

	// Use this for initialization
	void Awake () {
        personalManager = PersonalManager.Instance;

        //-----------------------------------MEMBUAT KARAKTER DI LAYAR SELECT --------------------------------------
        CharData[] myCharData = personalManager.charDataNormal;
        GameObject selectionCharGO;
        Vector3 pos = new Vector3(0f, 0f, 0f);
        Vector3 scale = new Vector3(0.5f, 0.5f, 0.5f);
        Vector3 rotation = new Vector3(270f, 315f, 0f);

        for (int i = 0; i < myCharData.Length; i++)
        {            
            selectionCharGO = (GameObject)Instantiate(Resources.Load(personalManager.ConstructPath(i, false)));            
            selectionCharGO.GetComponent<Renderer>().material.shader = grayscale;
            selectionCharGO.AddComponent<BoxCollider>();
            var charSelector = selectionCharGO.AddComponent<CharSelector>();
            charSelector.id = i;
            charSelector.name = myCharData[i].name;
            charSelector.spesial = false;
            pos.x = i * 2;
            selectionCharGO.transform.parent = transform;
            selectionCharGO.transform.localPosition = pos;			
			selectionCharGO.transform.localScale = scale;
			selectionCharGO.transform.localEulerAngles = rotation;

            charSelector.refresh();
        }
		batasUjung = (myCharData.Length - 1)*-2;

        //-------------------------------- MEMBUAT KARAKTER DI LAYAR SELECT SPESIAL--------------------------------------
        myCharData = personalManager.charDataSpecial;
        for (int i = 0; i < myCharData.Length; i++)
        {
            selectionCharGO = (GameObject)Instantiate(Resources.Load(personalManager.ConstructPath(i, true)));
            selectionCharGO.GetComponent<Renderer>().material.shader = grayscale;
            selectionCharGO.AddComponent<BoxCollider>();
            var charSelector = selectionCharGO.AddComponent<CharSelector>();
            charSelector.id = i;
            charSelector.name = myCharData[i].name;
            charSelector.spesial = true;

            // Continues the spacing after the normal models: with batasUjung = -2(N-1) this is 2N
            // + 2i, so with 10 normal characters special i sits at 20 + 2i.
            pos.x = (batasUjung - 2) * -1 + i * 2;
            selectionCharGO.transform.parent = transform;
            selectionCharGO.transform.localPosition = pos;
            selectionCharGO.transform.localScale = scale;
            selectionCharGO.transform.localEulerAngles = rotation;

            charSelector.refresh();
        }
        batasUjung += (myCharData.Length) * -2;

        if (firstTime)
        {
            if (PersonalManager.Instance.IsSpesialChar)
            {
                // A special character's slot comes after all normal slots; doUnlock false keeps
                // this initial placement from raising CountSame.
                setPosition(PersonalManager.Instance.CharUsed+PersonalManager.Instance.charDataNormal.Length, PersonalManager.Instance.IsSpesialChar, false);
            }
            else
            {
                setPosition(PersonalManager.Instance.CharUsed, PersonalManager.Instance.IsSpesialChar, false);
            }
            firstTime = false;
        }
    }

	/// <summary>
	/// Sets strip x to -2·idx (idx 3 gives -6), labels displayNew by kind, and shows or hides it
	/// from SetToUnlock's result. For a special slot, idx counts across both lists, so the normal
	/// count is subtracted and CountSame is left alone.
	/// </summary>
	public void setPosition(int idx,bool spesial=false,bool doUnlock=true){
        firstTime = false;
		Vector3 pos = transform.localPosition;

		pos.x = idx*-2;
		transform.localPosition = pos;
        if (spesial)
        {
            displayNew.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = TextData.getInstance().getUIName("disguise02");
        }
        else
        {
            displayNew.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = TextData.getInstance().getUIName("disguise01");
        }
        if (spesial) {

            if(PersonalManager.Instance.SetToUnlock(idx - personalManager.charDataNormal.Length,spesial))
            {
                //new character unlocked
                displayNew.SetActive(true);
                SoundManager.instance.PlaySFX(20);
            }
            else
            {
                displayNew.SetActive(false);
            }
            return;
        }

		if (PersonalManager.Instance.SetToUnlock (idx,false)) {
            //new character unlocked
            displayNew.SetActive(true);
            SoundManager.instance.PlaySFX(20);           
            // For normal characters a true result zeroes CountSame and may unlock an achievement
            // once AllTakoUnlocked holds; a false result adds one to CountSame only when doUnlock
            // is set.
            PersonalManager.Instance.CountSame = 0;
            if (!spesial && PersonalManager.Instance.AllTakoUnlocked)
            {
                playService.UnlockNonIncrementalAchievement("YOUR_ACHIEVEMENT_ID");
            }
        }
        else{
            displayNew.SetActive(false);
            if (doUnlock)
            {
                PersonalManager.Instance.CountSame++;
            }
        }

	}
	// Use this for initialization
	void Start () {
        // Screen-space depth of the strip seen from secondCam; PikselToUnit reuses it so touch
        // pixels map to world points at the strip's depth, turning pixel deltas into world x
        // deltas.
        distanceZ = secondCam.WorldToScreenPoint(gameObject.transform.position).z;
        vx = 0f;
        wLayar = Screen.width;
	}

    Vector3 PikselToUnit(Vector2 pos)
    {
        return secondCam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, distanceZ));
    }

    void OnEnable(){
        amountCollected.text = "" + PersonalManager.Instance.GetTotalChar;
        totalChar.text = "" + PersonalManager.Instance.TotalChar;
        vx = 0f;
    }

	float epsilon = 10f;
    // Update is called once per frame
    void Update()
    {
        // Touch input is ignored while the character pop-up is open; with no touch, the else
        // branches run inertia or snapping.
        if (Input.touchCount > 0 && !popUpBoxChar.activeSelf)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    start = touch.position;
                    if (start.y >= 200f*canvas.scaleFactor && start.y <= 600f*canvas.scaleFactor)
                        calc = true;
                    else calc = false;
                    amountTime = 0f;
                    prevPos = start;
                    vx = 0f;
                    break;
                case TouchPhase.Moved:
                    pos = touch.position;
                    amountTime += Time.deltaTime;
                    displayNew.SetActive(false);
                    if (calc)
                        Move(PikselToUnit(pos).x - PikselToUnit(prevPos).x);
                    prevPos = pos;
                    break;
                case TouchPhase.Ended:
                    pos = touch.position;
                    // A fling needs the last frame's horizontal move to exceed a tenth of the
                    // screen width (integer division, 108 pixels on a 1080-pixel screen); velocity
                    // is that frame's world delta over ten frame times.
                    if (Mathf.Abs(pos.x - prevPos.x) > wLayar / 10)
                    {
                        vx = (PikselToUnit(pos).x - PikselToUnit(prevPos).x) / (10f * Time.deltaTime);
                    }
                    if (!calc)
                        vx = 0f;

                    prevPos = pos;
                    break;
                case TouchPhase.Canceled:
                    pos = touch.position;
                    if (Mathf.Abs(pos.x - prevPos.x) > wLayar / 10)
                    {
                        vx = (PikselToUnit(pos).x - PikselToUnit(prevPos).x) / (10f * Time.deltaTime);
                    }
                    
                    if (!calc)
                        vx = 0f;
                    prevPos = pos;
                    break;
                case TouchPhase.Stationary:
                    vx = 0f;
                    amountTime = 0f;
                    start = touch.position;
                    prevPos = start;
                    break;
            }
        }
        else
		if (Mathf.Abs(vx)>0) {
			Move(vx);

			// Velocity loses 5 units per second toward zero; it is cut at once when Move has
			// pinned the strip at either clamp limit or when it drops below 0.5.
			vx-=Mathf.Sign(vx)*5f*Time.deltaTime;
			Vector3 curPos = transform.localPosition;

			if (curPos.x == batasUjung - 1 || curPos.x == 1) {
				vx = 0f;
			}
			if (Mathf.Abs (vx) < 0.5f) {
				vx = 0f;
			}

		} else {
            Vector3 curPos = transform.localPosition;
            float target = curPos.x;
            // pos and prevPos still hold the last touch frame's positions. Both roundings land on
            // an even slot: -4.7 gives floor -5, which is odd, so -4, and -5.3 gives -6. The two
            // branches differ only at an exact odd value such as -3, sent to -2 or -4.
            if (pos.x > prevPos.x)
            {
                target = Mathf.Floor(target);
                if (target % 2 != 0)
                {
                    target++;
                }
            }
            else
            {
                target = Mathf.Ceil(target);
                if (target % 2 != 0)
                {
                    target--;
                }
            }
            // Overscroll past either end, which Move allows by up to one unit, springs back to
            // that end before any slot snapping.
            if (curPos.x < batasUjung)
            {
                
                curPos.x = Mathf.Lerp(curPos.x, batasUjung, 10f * Time.deltaTime);
            }
			else if (curPos.x>0) {
				
                curPos.x = Mathf.Lerp(curPos.x, 0f, 10f * Time.deltaTime);
			}
			else{
                
                curPos.x = Mathf.Lerp(curPos.x, target,10f*Time.deltaTime);
			}

			transform.localPosition = curPos;
		} 
	}

	/// <summary>
	/// Shifts the strip by delta and clamps x to between batasUjung - 1 and 1; the extra unit at
	/// each end is the overscroll that Update pulls back.
	/// </summary>
	void Move(float delta){
		Vector3 pos = transform.localPosition;

		pos.x += delta;

        if (pos.x < batasUjung-1)
        {
            pos.x = batasUjung-1;
        }
        else if (pos.x > 1)
        {
            pos.x = 1;
        }
		
		transform.localPosition = pos;
	}
}
