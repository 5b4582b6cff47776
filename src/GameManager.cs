/*
 * Runs the three-belt bottle line. A coroutine spawns bottles onto the first belt at random
 * intervals. Each frame, Update moves every bottle on each running belt and scrolls that belt's
 * texture. Other scripts move bottles between the three lists, stop belts, and report finished or
 * lost bottles. Each finished bottle raises belt speed and shortens the spawn interval, and lost
 * points add up until 100 ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public UIManager m_UIManager;
    public GameObject milkBottlePrefab;
    public Transform initialTrans;
    public Material milkTrackMaterial;
    public Material plugTrackMaterial;
    public Material logoTrackMaterial;

    [SerializeField]
    int completeMilkBottle = 0;
    int lostScore = 0;
    /// <summary>
    /// One speed is shared by bottle movement and texture scrolling, so bottles and belt surfaces
    /// move together.
    /// </summary>
    float transporterSpeed = 2f;

    /// <summary>
    /// Set before a spawn coroutine starts and cleared only after it spawns, so at most one spawn
    /// is pending at a time.
    /// </summary>
    bool isInstantiating = false;
    bool isGameOver = false;


    /// <summary>
    /// Transfers remove a bottle from one list before adding it to the next, so it is moved, not
    /// duplicated.
    /// </summary>
    List<MilkBottleScript> milkTrack = new List<MilkBottleScript>();
    List<MilkBottleScript> plugTrack = new List<MilkBottleScript>();
    List<MilkBottleScript> logoTrack = new List<MilkBottleScript>();


    /// <summary>
    /// Bounds in seconds of the random wait between spawns.
    /// </summary>
    float maxTime = 9f;
    float minTime = 5f;

    /// <summary>
    /// Set by the handles while they work on a bottle; cleared one second later by the recover
    /// coroutines.
    /// </summary>
    public bool milkTrackStop = false;
    public bool plugTrackStop = false;
    public bool logoTrackStop = false;

    void Start()
    {
        isInstantiating = true;
        // Zero delay, so the first bottle appears as soon as the coroutine resumes.
        StartCoroutine(initialMilkBottle(0));
    }


    void Update()
    {
        StartIns();

        MoveMilkTrack();
        MovePlugTrack();
        MoveLogoTrack();
    }

    public void completeMilkBottleAddOne(){

        // After game over, late launches change neither the score nor the pace.
        if (isGameOver)     return;

        completeMilkBottle++;
        //计分
        m_UIManager.ChangeMilkAmount(completeMilkBottle);

        // Speed grows with no cap: after 10 bottles it is 2 + 10 × 0.1 = 3.
        transporterSpeed += 0.1f;

        //加快节奏
        if(minTime>3f){
            minTime -= 0.1f;
            maxTime -= 0.1f;
        }
    }


    void StartIns(){
        if(!isInstantiating){
            isInstantiating = true;
            float randomT = Random.Range(minTime,maxTime);
            StartCoroutine(initialMilkBottle(randomT));
        }
    }


    IEnumerator initialMilkBottle(float f){
        yield return new WaitForSeconds(f);
        // Only the first belt's list gets the new bottle, so only MoveMilkTrack moves it until a
        // portal transfers it.
        GameObject go = Instantiate(milkBottlePrefab,initialTrans.position,initialTrans.rotation);
        milkTrack.Add(go.GetComponent<MilkBottleScript>());
        isInstantiating = false;

    }


    //游戏结束
    public void GameOver(){
        isGameOver = true;
        m_UIManager.GameOverUILayOut(completeMilkBottle);

    }



    //从上一条皮带删除牛奶瓶
    public void RemoveFromMilkTrack(MilkBottleScript m){
        milkTrack.Remove(m);
    }


      //从下一条皮带删除牛奶瓶
    public void RemoveFromPlugTrack(MilkBottleScript m){
        plugTrack.Remove(m);
    }

     //从上一条皮带删除牛奶瓶
    public void RemoveFromLogoTrack(MilkBottleScript m){
        logoTrack.Remove(m);
    }

    //传送牛奶瓶进下一条皮带
    public void Trans2PlugTrack(MilkBottleScript m){
        milkTrack.Remove(m);
        plugTrack.Add(m);
    }

    //传送牛奶瓶进下一条皮带
    public void Trans2LogoTrack(MilkBottleScript m){
        plugTrack.Remove(m);
        logoTrack.Add(m);
    }


    //每一条牛奶瓶往前走
    void MoveMilkTrack(){
        if(milkTrackStop)   return;
        foreach(MilkBottleScript m in milkTrack){
            m.MoveOneFrame(transporterSpeed);
        }
        
        UVMove(milkTrackMaterial);

    }

    void MovePlugTrack(){
        if(plugTrackStop)   return;
        foreach(MilkBottleScript m in plugTrack){
            m.MoveOneFrame(transporterSpeed);
        }
        UVMove(plugTrackMaterial);

    }

    void MoveLogoTrack(){
        if(logoTrackStop)   return;
        foreach(MilkBottleScript m in logoTrack){
            m.MoveOneFrame(transporterSpeed);
        }
        UVMove(logoTrackMaterial);
    }





    //安装完毕一秒后恢复皮带转动
    public void RecoverAfterOneSceond(string s){

        // Each matching string starts its own one-second coroutine; any other string does nothing.
        if(s=="Milk")   StartCoroutine(MilkTrackRecover(1));
        if(s=="Plug")   StartCoroutine(PlugTrackRecover(1));
        if(s=="Logo")   StartCoroutine(LogoTrackRecover(1));
    }
    IEnumerator MilkTrackRecover(float f){
        yield return new WaitForSeconds(f);
        milkTrackStop = false;
    }
     IEnumerator PlugTrackRecover(float f){
        yield return new WaitForSeconds(f);
        plugTrackStop = false;
    }
     IEnumerator LogoTrackRecover(float f){
        yield return new WaitForSeconds(f);
        logoTrackStop = false;
    }


    

    void UVMove(Material m){
        Vector2 v = m.GetTextureOffset("_MainTex");
        // Wrapping keeps the offset below 1 for small steps: 0.95 + 0.1 = 1.05 becomes 0.05.
        v.y += transporterSpeed * Time.deltaTime;
        if(v.y>=1)  v.y -= 1;
        m.SetTextureOffset("_MainTex",v);

    }



    //掉落瓶子累计扣分
    public void LostScore(int i){
        lostScore += i;
        m_UIManager.ChangeLostSlider(lostScore);
        // Reaching 100 lost points in total ends the game.
        if(lostScore >= 100)    GameOver();
    }
}
