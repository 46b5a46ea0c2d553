/*
 * Lets the player save progress to a server and load it back, using an ID and password typed into
 * two on-screen fields. Start builds the list of PlayerPrefs keys to send: a level, score and
 * jumped key for each world and level pair, plus one key per weapon name. It packs each key that
 * exists into newline-separated text. Clicking the save button posts that text; clicking the load
 * button asks for saved data and writes the returned key-value lines into PlayerPrefs. Replies and
 * errors are shown by spawning copies of the text message prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SaveLoadGameInternet : MonoBehaviour
{
    public string serverUrl;
    
    public string id = string.Empty;
    public string password = string.Empty;
    
    public GUITexture saveButton;
    public GUITexture loadButton;
    
    public GameObject textMessage;
    
    public string[] saveWorld;
    public string[] saveLevel;
    
    /// <summary>
    /// Filled in Start; keys with no stored value are skipped when saveData is built.
    /// </summary>
    public List<string> saveFields = new List<string>();
    
    /// <summary>
    /// One "key,value" line per stored key, built once in Start; for example, Level1-2_Score
    /// holding 300 gives "Level1-2_Score,300\n".
    /// </summary>
    public string saveData;
    
    public void Start()
    {
        // Only the ID is restored, so the password field starts empty each session.
        id = PlayerPrefs.GetString("Internet ID", string.Empty);
        
        for(int i=0;i<saveWorld.Length;i++){
            for(int j=0;j<saveLevel.Length;j++){
                // For world "1" and level "2" this gives the keys Level1-2, Level1-2_Score and
                // Level1-2_Jumped.
                string Name = "Level"+saveWorld[i]+"-"+saveLevel[j];
                saveFields.Add(Name);
                
                string ScoreName = Name+"_Score";
                saveFields.Add(ScoreName);
                
                string JumpedName = Name+"_Jumped";
                saveFields.Add(JumpedName);

            }
        }
        
        GameObject weaponDataPrefab = Resources.Load("Class Weapon") as GameObject;
        
        WeaponCommon[] WeaponList = weaponDataPrefab.GetComponent<ClassWeapon>().weapons;
        for(int i=0;i<WeaponList.Length;i++)
            saveFields.Add(WeaponList[i].name);
        
        saveData = string.Empty;
        foreach(string fieldName in saveFields){
            if (PlayerPrefs.HasKey(fieldName)) {
                saveData += fieldName+","+PlayerPrefs.GetInt(fieldName,-100)+"\n";
            }
        }
    }
    
    public void Update(){
    	// A single press is checked against the save button first, so where the two buttons
    	// overlap, save wins.
    	if(Input.GetButtonDown("Process")){
    	    if(saveButton.HitTest(Input.mousePosition))
                StartCoroutine(SaveData());
    	    else if(loadButton.HitTest(Input.mousePosition))
                StartCoroutine(LoadData());
	    }
    }
       
    public IEnumerator SaveData()
    {
        PlayerPrefs.SetString("Internet ID", id);
        // The password is typed each time and not kept on the device; one kept before is cleared.
        PlayerPrefs.SetString("Internet Password", string.Empty);
        PlayerPrefs.Save();
        
        // 送る事が出来るデータは文字列のみです。
        // ゲームに合わせて独自で文字列を作りましょう。
        
        // フォームを作ります。
        WWWForm form = new WWWForm();
        // 「何をするか」をサーバに伝える変数
        form.AddField("method", "save");
        // ユーザー名
        form.AddField("id", id);
        // パスワード
        form.AddField("password", password);
        // セーブしたいデータ
        form.AddField("data", saveData);
        
        // URLとフォームの内容を元にアクセスする
        WWW w = new WWW(serverUrl, form);
        
        yield return w;
        
        // レスポンスを受け取る
        if(w.error!=null){
            // レスポンスに例外が含まれていたら表示
            print(w.error);
            parseReterunMessage(w.error);
        }else{
            // そうでないならレスポンスを表示
            print(w.text);
            parseReterunMessage(w.text);
        }
    }
    
    
    
    public IEnumerator LoadData()
    {
        // フォームを作ります。
        WWWForm form = new WWWForm();
        // 「何をするか」をサーバに伝える変数
        form.AddField("method", "load");
        // ユーザー名
        form.AddField("id", id);
        // パスワード
        form.AddField("password", password);
        
        // アクセスする
        WWW www = new WWW(serverUrl, form);
        yield return www;
        
        //レスポンスを受け取る
        if(www.error!=null){
            // レスポンスに例外が含まれていたら表示
            print(www.error);
            parseReterunMessage(www.error);
        }else{
            // そうでないならレスポンスを表示
            print(www.text);
            
            // サーバから帰って来たテキストデータを解析する
            string[] ret = www.text.Split('\n');
            
            // The first line is a status code: 0 means success, and any other value is shown as a
            // message through parseReterunMessage.
            if(int.Parse(ret[0])==0){
                
                // 2行目からが送られてきたデータ
                for(int i=1;i<ret.Length;i++){
                    string[] kv = ret[i].Split(',');
                    // Lines without a comma, such as a trailing empty line, are skipped;
                    // "Level1-2,1" sets key Level1-2 to 1.
                    if(kv.Length>1){
                        string key = kv[0];
                        int value = int.Parse(kv[1]);
                        print( "key:" + key + " / value:" + value );
                        
                        //取得したデータをPlayerPrefsに格納する
                        PlayerPrefs.SetInt(key, value);
                    }
                }
                
                GameObject go = (GameObject)Instantiate(textMessage);
                go.guiText.text ="サーバ上のデータのロードに成功しました。\nLoad succeeded from server";
            }else{
                parseReterunMessage(www.text);
            }
        }
    }
    
    /// <summary>
    /// Shows a reply in a new text message object and drops the first line when it parses as an
    /// integer status; for example, "1\nabc" shows "abc\n".
    /// </summary>
    public void parseReterunMessage(string msg){
        string[] parsed = msg.Split('\n');
        
        // A network error's text has no status line, so all of it is shown.
        int ret;
        bool numbered = int.TryParse(parsed[0], out ret);
        string message = string.Empty;
        
        // Each kept line gets a trailing newline, the last one included.
        for(int i=numbered?1:0;i<parsed.Length;i++){
            message += parsed[i] + "\n";
        }
        
        GameObject go = (GameObject)Instantiate(textMessage);
        go.guiText.text = message;
        
    }
    
    /// <summary>
    /// Draws the ID field 30 pixels above the screen centre and the password field 70 pixels below
    /// it, each 400 by 30; the password is masked with '*' and capped at 25 characters.
    /// </summary>
    public void OnGUI(){
        Rect displayRect = new Rect(0, 0, 400, 30);
        displayRect.center = ( new Vector2(Screen.width*0.5f,Screen.height*0.5f-30) );
        id = GUI.TextField(displayRect, id);
        displayRect = new Rect(0, 0, 400, 30);
        displayRect.center = ( new Vector2(Screen.width*0.5f,Screen.height*0.5f+70) );
        password = GUI.PasswordField(displayRect, password, '*', 25);
    }
}
