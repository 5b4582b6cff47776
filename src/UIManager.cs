/*
 * Switches among the game, pause and game-over panels and writes the score text and lost slider.
 * On game over it saves and shows the best score and shows one of twelve images chosen by score.
 * Pausing sets timeScale to 0, which halts WaitForSeconds coroutines and deltaTime-based movement
 * until resume or restart sets it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public Text milkAmount;
    public Text milkAmount1;
    public Text milkAmount2;
	public Slider lostSlider;

    /// <summary>
    /// Indexed 0 to 11 by ChangeLiYunLong, so all twelve entries must be assigned.
    /// </summary>
    public GameObject[] liYunLongImage = new GameObject[12];
    public BestScore m_BestScore;

    //游戏面板
    public void ChangetoGamePanel(){
        CloseAllPanel();
        gamePanel.SetActive(true);
    }

    //暂停面板
    public void ChangetoPausePanel(){
        CloseAllPanel();
        pausePanel.SetActive(true);
    }

    //失败面板
    public void ChangetoGameOverPanel(){
        CloseAllPanel();
        gameOverPanel.SetActive(true);
    }

    //所有面板都消失
    void CloseAllPanel(){
        gamePanel.SetActive(false);
        pausePanel.SetActive(false);
        gameOverPanel.SetActive(false);
    }

    //改变牛奶计分
    public void ChangeMilkAmount(float f){
        milkAmount.text = "制作牛奶："+ f.ToString();
        milkAmount1.text = "制作的牛奶："+ "\n"+ f.ToString() +"瓶";
    }

    //改变lostslider
    public void ChangeLostSlider(int i){
        lostSlider.value = i;
    }

    //GameOver面板布置
    public void ChangeLiYunLong(float f){
        // Each band includes its upper bound: 4 bottles falls under f <= 5 and shows entry 2, and
        // anything above 50 shows entry 11.
        if (f <= 1)
            liYunLongImage[0].SetActive(true);
        else if (f <= 3)
            liYunLongImage[1].SetActive(true);
        else if (f <= 5)
            liYunLongImage[2].SetActive(true);
        else if (f <= 7)
            liYunLongImage[3].SetActive(true);
        else if (f <= 9)
            liYunLongImage[4].SetActive(true);
        else if (f <= 10)
            liYunLongImage[5].SetActive(true);
        else if (f <= 15)
            liYunLongImage[6].SetActive(true);
        else if (f <= 20)
            liYunLongImage[7].SetActive(true);
        else if (f <= 25)
            liYunLongImage[8].SetActive(true);
        else if (f <= 30)
            liYunLongImage[9].SetActive(true);
        else if (f <= 50)
            liYunLongImage[10].SetActive(true);
        else
            liYunLongImage[11].SetActive(true);
    }


    public void RestartLevel(){
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        // timeScale is global and survives the scene load, so this undoes a pause made before
        // restarting.
        Time.timeScale = 1f;
    }

    //游戏结束页面布置
    public void GameOverUILayOut(int i){
        // SendMessage reaches only components on this GameObject, so the save happens here only if
        // HighestScoreSave is attached alongside.
        SendMessage("SaveHighestScore",i);
        // Updated here too, so the text below shows a new record right away.
        if (i > m_BestScore.MyBestScore)
            m_BestScore.MyBestScore = i;
        milkAmount2.text = "最佳纪录：" + m_BestScore.MyBestScore +"瓶";
        ChangeLiYunLong(i);

        ChangetoGameOverPanel();
    }

    //暂停游戏
    public void PauseGame(){
        Time.timeScale = 0f;
        ChangetoPausePanel();
    }

    //继续游戏
    public void ReuseGame(){
        Time.timeScale = 1f;
        ChangetoGamePanel();
    }
}
