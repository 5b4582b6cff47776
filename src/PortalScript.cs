/*
 * Teleports a bottle-tagged collider to the destination position and rotation. Depending on which
 * flag is set, it then moves the bottle from the first belt list to the second, or from the second
 * to the third.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour
{
    public GameManager m_GameManager;
    public Transform destination;
    public bool milk2Plug = false;
    public bool plug2Logo = false;

    void OnTriggerEnter(Collider c){
        //传输带交界
        if(c.CompareTag("MilkBottle")){
            c.transform.position = destination.position;
            c.transform.rotation = destination.rotation;

            MilkBottleScript m = c.GetComponent<MilkBottleScript>();

            if(milk2Plug){
                m_GameManager.Trans2PlugTrack(m);
            }
            else if(plug2Logo){
                m_GameManager.Trans2LogoTrack(m);
            }
            
        }
    }
}
