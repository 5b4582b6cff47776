/*
 * Drives one of three handles. CheckMilkBottle plays the handle and button animations and casts a
 * ray straight down from checkStart. If the ray hits a bottle, it snaps the bottle under the
 * handle, fires the bottle's matching step, stops the matching belt and asks GameManager to
 * restart it after one second.
 */
using UnityEngine;

public class PutHandleScript : MonoBehaviour
{
    public enum HandleType{Milk,Plug,Logo}
    public Transform checkStart;

    public GameManager m_GameManager;
    public Animation buttonAnimation;

    protected Animation m_Animation;

    private float checkDistance = 5f;

    public HandleType m_HandleType;
    bool isWorking = false;

    void Start()
    {
        m_Animation = transform.GetComponent<Animation>();
    }

    //检查当前传输带下方是否有瓶子
    public void CheckMilkBottle(){
        //避免手柄运作时再次检测
        if(isWorking){
            return;
        }

        // Set before the raycast, so it stays true even on a miss; only ResetIsWorking clears it.
        isWorking = true;

        m_Animation.Play();
        buttonAnimation.Play();

        RaycastHit hit;

        // The ray reaches at most 5 units and reports only the first collider, so anything above a
        // bottle blocks the check.
        if(Physics.Raycast(checkStart.position,-Vector3.up,out hit,checkDistance)){
            if(hit.collider.CompareTag("MilkBottle")){

                //强行对齐两物体，以防出现误差
                Vector3 desPos = new Vector3(checkStart.position.x,hit.transform.position.y,checkStart.position.z);
                // Only x and z change, so the bottle keeps its height on the belt.
                hit.transform.position = desPos;

                if(m_HandleType == HandleType.Milk){
                
                    hit.transform.SendMessage("SetAnimatorPutMilk");
                    m_GameManager.milkTrackStop = true;
                    m_GameManager.RecoverAfterOneSceond("Milk");

                }
                else if(m_HandleType == HandleType.Plug){
                
                    hit.transform.SendMessage("SetAnimatorPutPlug");
                    m_GameManager.plugTrackStop = true;
                    m_GameManager.RecoverAfterOneSceond("Plug");

                }
                else if(m_HandleType == HandleType.Logo){
                    
                    hit.transform.SendMessage("SetAnimatorPutLogo");
                    m_GameManager.logoTrackStop = true;
                    m_GameManager.RecoverAfterOneSceond("Logo");
                }
                
            }
        }
        
    }


    //重置*是否运作中的信息
    public void ResetIsWorking(){
        isWorking = false;
    }


    //调试线
    void OnDrawGizmosSelected() {
        //计算身下到地面的距离
        if(checkStart!=null)
        Gizmos.DrawLine(checkStart.position,checkStart.position-Vector3.up*checkDistance);

    }
}
