/*
 * Any collider entering this trigger is removed from the last belt's list, adds one to the score,
 * and is launched.
 */
using UnityEngine;

public class LaunchTrigger : MonoBehaviour
{

    public GameManager m_GameManager;

    //牛奶瓶摧毁前触及到发射装置，则直接发射
    void OnTriggerEnter(Collider c){
            m_GameManager.RemoveFromLogoTrack(c.GetComponent<MilkBottleScript>());
            m_GameManager.completeMilkBottleAddOne();
            c.SendMessage("LaunchAndDestroy");
        
    }
}
