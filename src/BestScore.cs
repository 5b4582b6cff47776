using UnityEngine;

/// <summary>
/// The best score, shared by HighestScoreSave and UIManager through the scene.
/// </summary>
public class BestScore : MonoBehaviour
{
    public int MyBestScore;
}
