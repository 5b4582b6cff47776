/*
 * Keeps the best score in PlayerPrefs. Awake either creates the key with 0 or loads it into the
 * cached value and into m_BestScore, and SaveHighestScore writes only a higher score.
 */
using UnityEngine;

public class HighestScoreSave : MonoBehaviour
{

    public BestScore m_BestScore;

    int myHighestScore = 0;

    public void Awake() {
        //没有存储过数据，就新建一个
        if (!PlayerPrefs.HasKey("myHighestScore")) {
            PlayerPrefs.SetInt("myHighestScore", 0);
            PlayerPrefs.Save();
        }
        else
        {
            m_BestScore.MyBestScore = PlayerPrefs.GetInt("myHighestScore", 0);
            myHighestScore = PlayerPrefs.GetInt("myHighestScore", 0);
        }
    }

    //是否需要存储新的最高分
    public void SaveHighestScore(int i)
    {
        if (i > myHighestScore)
        {
            myHighestScore = i;
            PlayerPrefs.SetInt("myHighestScore", myHighestScore);
            PlayerPrefs.Save();
        }
    }
	
}
