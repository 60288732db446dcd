/*
 * Drives the runner. The arrow keys jump and nudge the player sideways, S toggles pause, touching
 * Die or Enemy tags costs a life and opens the end panel, and coins raise Score and Level. The
 * static StartType, Level and Hp are read by the scrolling ground and background, so a StartType
 * of false freezes the world. Start restores a saved run when Record is 1. Save writes the run and
 * returns to the Menu scene. StartGame resumes after a death.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PlayerControl : MonoBehaviour
{
    Rigidbody2D rbody;
    Animator ani;
    bool isGround;
    private int MaxHp = 3;
    public static int Hp = 3;
    public bool NoPause = true;
    public int Score = 0;
    /// <summary>
    /// This is false while the death panel is shown, and the scrollers and the input checks skip
    /// their work until StartGame sets it back.
    /// </summary>
    public static bool StartType = true;
    public static int Level = 1;
    string KeyDownType = "";
    Text _text;
    int LevelScore = 100;
    // Start is called before the first frame update
    void Start()
    {
        rbody = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();

        // Record is cleared right after use, so the saved values load only once per Continue
        // press.
        if(PlayerPrefs.HasKey("Record") && PlayerPrefs.GetInt("Record") == 1){
            Score = PlayerPrefs.GetInt("Score");
            Level = PlayerPrefs.GetInt("Level");
            Hp = PlayerPrefs.GetInt("Hp");
            PlayerPrefs.SetInt("Record",0);
        }else{
            Score = 0;
            Level = 1;
            Hp = MaxHp;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(StartType && ani.GetBool("isDie")){
            ani.SetBool("isDie",false);
        }
        if(Input.GetKeyDown(KeyCode.UpArrow)){
            jump();
        }
        if(Input.GetKeyDown(KeyCode.S) && StartType){
            StartFuc();
        }
        if(Input.GetKeyDown(KeyCode.RightArrow) && NoPause && StartType){
            KeyDownType = "right";
        }
        if(Input.GetKeyDown(KeyCode.LeftArrow) && NoPause && StartType){
            KeyDownType = "left";
        }
        if(Input.GetKeyUp(KeyCode.RightArrow)){
            KeyDownType = "";
        }
        if(Input.GetKeyUp(KeyCode.LeftArrow)){
            KeyDownType = "";
        }
        // The step is a fixed amount per frame and is not scaled by deltaTime, so the NoPause
        // guard is what stops it while timeScale is 0.
        if(KeyDownType.Length > 0 && NoPause && StartType){
            Vector3 pos = transform.position;
            if(KeyDownType == "right"){
                pos.x+=0.03f;
            }else{
                pos.x-=0.05f;
            }
            transform.position = pos;
        }
        updateInfo();
    }
    public void jump(){
        // isGround comes from contact with colliders tagged Ground, so the upward force is applied
        // only when grounded.
        if(isGround && NoPause && StartType){
            rbody.AddForce(Vector2.up * 430);
            AudioManager.Instance.Play("跳");
        }
    }
    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.collider.tag == "Ground"){
            isGround = true;
            ani.SetBool("isJump",false);
        }
        // The checks on Hp above 0 and on StartType keep a further hit while dead from costing
        // another life.
        if(collision.collider.tag == "Die" && Hp > 0 && StartType){
            DieFuc();   
        }
        if(collision.collider.tag == "Enemy" && Hp > 0 && StartType){
            DieFuc();
        }
    }
    private void OnCollisionExit2D(Collision2D collision) {
        if(collision.collider.tag == "Ground"){
            isGround = false;
            ani.SetBool("isJump",true);
        }
    }
    public void DieFuc(){
        Hp -= 1;
        StartType = false;
        Debug.Log(StartType);
        ani.SetBool("isDie",true);
        AudioManager.Instance.Play("Boss死了");
        GameObject.Find("Canvas").transform.Find("OverGame").gameObject.SetActive(true);
        GameObject.Find("ScoreBox").transform.GetChild(0).GetComponent<Text>().text = "当前分数: "+Score;
        GameObject.Find("ScoreBox").transform.Find("BtnBox2").gameObject.SetActive(true);
        Text text2 = GameObject.Find("ScoreBox").transform.Find("BtnBox2").GetChild(0).GetChild(0).GetComponent<Text>();
        // On the last life, Level and Score reset here, so a restart begins at level 1.
        if(Hp == 0){
            text2.text = "重新开始";
            Level = 1;
            Score = 0;
        }else{
            text2.text = "继续游戏";
        }
        
    }
    public void updateInfo(){
        Text _InfoBox = GameObject.Find("InfoBox").GetComponent<Text>();
        Text _CoinText = GameObject.Find("CoinNum").GetComponent<Text>();
        _InfoBox.text = "第 "+Level+" 关 "+"Hp: "+Hp;
        _CoinText.text = ": "+Score;
    }
    public void AddScore(){
        Score += 1;
        // Level is Score/100 + 1 using integer division: 99 points gives level 1 and 100 gives
        // level 2. Level only rises.
        if(Score/LevelScore + 1 > Level){
            Level = Score/LevelScore + 1;
            updateInfo();
        }
    }
    public void StartFuc(){
        // The time scale is chosen from the old NoPause before it is flipped, so pausing sets 0
        // and resuming sets 1. StopFuc then shows or hides the panel for the new state.
        Time.timeScale = NoPause ? 0 : 1;
        NoPause= !NoPause;
        StopFuc();
    }
    public void StopFuc(){
        if(!NoPause){
            GameObject.Find("Canvas").transform.Find("OverGame").gameObject.SetActive(true);
            GameObject.Find("ScoreBox").transform.Find("BtnBox1").gameObject.SetActive(true);
            GameObject.Find("ScoreBox").transform.GetChild(0).GetComponent<Text>().text = "当前分数: "+Score;
        }else{
            GameObject.Find("ScoreBox").transform.Find("BtnBox1").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("OverGame").gameObject.SetActive(false);
        }
    }
    public void StartGame(){
        // Hp is refilled only after the final death. Otherwise play continues with the lives that
        // remain.
        if(Hp <= 0){
            Hp = MaxHp;
        }
        StartType = true;
        GameObject.Find("ScoreBox").transform.Find("BtnBox2").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("OverGame").gameObject.SetActive(false);
        ani.SetBool("isDie",false);
        Vector3 pos = transform.position;
        pos.x = -2.8F;
        pos.y = -0.823F;
        transform.position = pos;
        // The ground rebuild on the next Move also reactivates the Player object.
        GameObject.Find("GroundControl").GetComponent<GroundControl>().InitGround = true;
    }
    public void ToMenu(){
        // StartType is static and keeps its value across scene loads, so it is set to true before
        // leaving.
        StartType = true;
        SceneManager.LoadScene("Menu");
    }
    public void Save(){
        GameObject.Find("ScoreBox").transform.Find("TipSuc").gameObject.SetActive(true);
        // 记录当前分数,记录当前等级，记录当前生命
        PlayerPrefs.SetInt("Score",Score);
        PlayerPrefs.SetInt("Level",Level);
        PlayerPrefs.SetInt("Hp",Hp);
        // Time.timeScale is global and keeps its value across scene loads, so it is restored
        // before returning to the menu.
        Time.timeScale = 1;
        ToMenu();
    }
}
