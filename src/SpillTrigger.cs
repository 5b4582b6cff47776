/*
 * Stands at a belt's end: a bottle that arrives still kinematic but lacks this belt's step is
 * taken off its track, spilled along the trigger's forward axis and charged 10 lost points, while
 * one that has the step passes untouched.
 */
using UnityEngine;

public class SpillTrigger : MonoBehaviour
{
    public GameManager m_GameManager;
    public PutHandleScript.HandleType m_HandleType;

    //皮带尽头，缺少这条皮带工序的牛奶瓶溢出并扣分
    void OnTriggerEnter(Collider c){
        MilkBottleScript m = c.GetComponent<MilkBottleScript>();
        // A bottle already spilled is no longer kinematic, and is not counted again.
        if(!c.GetComponent<Rigidbody>().isKinematic)    return;

        if(m_HandleType == PutHandleScript.HandleType.Milk && !m.putMilk){
            m_GameManager.RemoveFromMilkTrack(m);
        }
        else if(m_HandleType == PutHandleScript.HandleType.Plug && !m.putPlug){
            m_GameManager.RemoveFromPlugTrack(m);
        }
        else if(m_HandleType == PutHandleScript.HandleType.Logo && !m.putLogo){
            m_GameManager.RemoveFromLogoTrack(m);
        }
        else    return;

        m.SpillAndDestory(transform.forward);
        m_GameManager.LostScore(10);
    }
}
