/*
 * Handles the menu buttons. Start loads scene 1 asynchronously behind a loading panel and lets it
 * activate only once loading reaches 0.9 and a timer passes one second. Continue sets a Record
 * flag that PlayerControl reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuControl : MonoBehaviour
{
    AsyncOperation operation;
    bool Loading = false;
    float Timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Timer stays 0 until StartGame, so it also serves as the "loading" flag. StartGame seeds
        // it with one frame's deltaTime so that it is nonzero.
        if(Timer > 0){
            Timer += Time.deltaTime;
            // While allowSceneActivation is false, progress stops at 0.9, so this test waits for
            // the load to finish.
            if(Loading && operation.progress >= 0.9f && Timer > 1){
                operation.allowSceneActivation = true;
                ShowLoading(false);
                Timer = 0;
            }
        }
    }
    public void QuitGame(){
        Application.Quit();
    }
    
    public void StartGame(){
        if(Timer == 0){
            Timer += Time.deltaTime;
            ShowLoading(true);
            StartCoroutine(loadScene());
        }
    }

    IEnumerator loadScene(){
        operation = SceneManager.LoadSceneAsync(1);
        operation.allowSceneActivation = false;
        yield return operation;
    }

    public void ShowLoading(bool type){
        Transform loadingBox = GameObject.Find("Canvas").transform.Find("LoadingBox");
        loadingBox.gameObject.SetActive(type);
        Loading = type;
    }

    public void ReadProgressButton(){
        Debug.Log(PlayerPrefs.GetInt("Score"));
        // Only the Level key is checked. Record set to 1 tells PlayerControl.Start to restore the
        // saved values.
        if(PlayerPrefs.HasKey("Level")){
            PlayerPrefs.SetInt("Record",1);
            StartGame();
        }
    }
}
