using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Game/Shop/Touch Menu")]
public class TouchPadMenuShop : MonoBehaviour {
public Rect touchZone;
private int lastFingerId = -1;
[NonSerialized]
private static float tapTimeDelta = 0.3f;
private float tapTimeWindow;
private float fingerDownTime;
private float firstDeltaTime = 0.5f;//タッチしてから移動が開始するまでの時間
public int tapCount; /* Current tap we have detected */
public Vector2 touchPosition;
public GUITexture upButton;
public GUITexture downButton;
public GUITexture buyButton;
public GUITexture soldDisplay;
public GameObject defaultShopExplain;
public GUITexture[] priorityButtons;
public ShopItem[] shopItems;
private bool getFingerDown;
private AudioSource sound;
private int language;
private int itemCount;
private ShopItem selectingItem;

public void OnEnable () {
  // Time.timeScale is reset to 1 so the scroll tween and the tap window, which both run on scaled
  // time, still advance when this is enabled at another time scale.
  Time.timeScale = 1;
}

public void Start() {
    bool activeState = true;
    touchZone.x = 0;
    touchZone.y = 0;
    touchZone.width = Screen.width;
    touchZone.height = Screen.height;
    language = PlayerPrefs.GetInt("Language",0);
    itemCount = shopItems.Length;
    itemCount=0;
    //商品を縦に並べる位置を決める。
     for(int i=0;i<shopItems.Length;i++){
     // Only active items are placed and counted, one slot each, so an inactive item leaves no
     // gap. For example, the third active item sits at y = -0.1 - 1.2 * 2 = -2.5.
     if(shopItems[i].gameObject.active==activeState){
    	Vector3 pos = new Vector3(0, -0.1f - 1.2f * itemCount, 0);
    	shopItems[i].transform.localPosition = pos;
    	shopItems[i].transform.localEulerAngles = new Vector3(0, 180, 0);
    	itemCount++;
    	}
    }
	//選択・購入ボタンは見えなくする
    buyButton.gameObject.active = false;
    soldDisplay.gameObject.active = false;
    sound = gameObject.GetComponent(typeof(AudioSource)) as AudioSource;
}

public void Disable(){
	gameObject.active = false;
}

public void ResetJoystick () {
	// Release the finger control
	lastFingerId = -1;
}

public bool IsFingerDown () {
	return (lastFingerId != -1);
}

public bool GetFingerDown() {
    return getFingerDown;
}

public void Update () {
    getFingerDown = false;
	
	int count = Input.touchCount;
	
	if (tapTimeWindow > 0)
		tapTimeWindow -= Time.deltaTime;
	else
		tapCount = 0;

    // The buy button is tested against this shifted position, not the raw mouse position. In
    // portrait it moves down by 60% of the height, so a click at y 600 on an 800-high screen is
    // tested at y 120. In landscape it moves left by a quarter of the width.
    Vector2 pos = Input.mousePosition + (Vector3)new Vector2(0, -Screen.height * 0.6f);
    if(Screen.width > Screen.height)
       pos = new Vector2(Input.mousePosition.x - Screen.width * 0.25f, Input.mousePosition.y);
    bool hitArea;
    //商品の選択を実装する
    if (Input.GetMouseButtonDown(0)) {
		/* First, check if we're over a priority button, which always wins. */
		hitArea = false;

	    // A hit on any priority button blocks item selection under it.
	    foreach (GUITexture button in priorityButtons) {
	     if (button.HitTest(Input.mousePosition))
            { hitArea = true;}
		}

	    /* If we're not over a priority button, see if we landed on other buttons
         * or whatever else rigged up to launch things.
         */
		if (!hitArea) {
			// The ray comes from the Camera on this same object.
			Ray ray = this.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if ( (Physics.Raycast(ray, out hit, Mathf.Infinity))	&&
                (hit.transform != null) ){

                ShopItem item;
                item = hit.collider.gameObject.GetComponent(typeof(ShopItem)) as ShopItem;
                if(item != null) {
                  /* OnSelect() could equally work here, but I'm just showing
                   * how to treat these as if the system actually knows what they are.
                   * I also avoid the cost of an extra SendMessage() too!
                   */
                    if(selectingItem != null){
                	   selectingItem.DisSelect();
                    }
                    item.Select();
                    sound.Play();
                    selectingItem = item;
                }
            }
		}    
    }//end of MouseDown
    
    //選択されている商品があるか、「KAU」があるかで、表示を変更する
    if(Input.GetMouseButtonDown(0))
        if (buyButton.HitTest(pos))//「買う」を選択した時、選択中の商品に購入を実施させる
            if(selectingItem!=null)
                selectingItem.Buy();
                
    
    
    //選択中の商品がなければSHOPの説明を表示し、それ以外は商品の説明を表示する。
    //ボタン表示は　選択中の商品がないとき　ボタン無し→SHOPの説明、→Kauボタン、SoldButton、選択中の商品のロックの有無で分岐(ロック無→買うボタンを表示、ロック有→ボタン非表示)
    if (selectingItem==null)
    {
        buyButton.gameObject.active=false;
        soldDisplay.gameObject.active=false;
        defaultShopExplain.active=true;
    }else{
        defaultShopExplain.active=false;
        if(selectingItem.locked!=true)
        {
            // For an unlocked item, status 1 shows the sold mark, and any other status shows the
            // buy button. A locked item shows neither.
            if(selectingItem.itemStatus == 1){
                buyButton.gameObject.active=false;
                soldDisplay.gameObject.active=true;
            }else{
                buyButton.gameObject.active=true;
                soldDisplay.gameObject.active=false;
            }
        }else
        {
            buyButton.gameObject.active=false;
            soldDisplay.gameObject.active=false;
        }
    }
    
    
    //縦移動ボタンの表示は、商品がいくつあるかで切り替える
    int upperLimit = -5;
    // The scroll bounds are in world y. Up shows only at y <= -5, and down only while y >= 2 -
    // itemCount, so 8 active items give -6. Each press moves 6 units over 0.5 s.
    int lowerLimit = 2 - itemCount;
    //出現できる最低値をいくつにするか
    if(transform.position.y > upperLimit)
        upButton.gameObject.active=false;
    else
        upButton.gameObject.active=true;
    
    if(transform.position.y < lowerLimit)
        downButton.gameObject.active=false;
    else
        downButton.gameObject.active=true;
    
    //商品の上下移動を実装する
    if(Input.GetButtonDown("Process"))
    {
        // Unlike the buy button, these tests use the raw mouse position with this object's camera.
        if (upButton.HitTest(Input.mousePosition,gameObject.camera))
        if(transform.position.y <= upperLimit){
	        sound.Play();
	        iTween.MoveAdd(gameObject,iTween.Hash("y",6,"time",0.5f,"easetype",iTween.EaseType.linear,"space","world"));
	    }
        if (downButton.HitTest(Input.mousePosition,gameObject.camera))
        if(transform.position.y >= lowerLimit){
        	sound.Play();
        	iTween.MoveAdd(gameObject, iTween.Hash("y",-6, "time", 0.5f, "easetype", iTween.EaseType.linear, "space", "world"));
        	}
    }
    
    

}//end of Update
}
