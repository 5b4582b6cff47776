/*
 * Holds one bottle's state. Each of the three flags is set once, before its animator trigger
 * fires, so repeat calls are ignored. Other methods slide the bottle along its right axis, or hand
 * it to physics and destroy it five seconds later.
 */
using UnityEngine;

public class MilkBottleScript : MonoBehaviour
{
    Animator m_Animator;

    public float defualtSpeed = 1f;

    public bool putMilk = false;
    public bool putPlug = false;
    public bool putLogo = false;

    void Start()
    {
        m_Animator = transform.GetComponent<Animator>();
    }

    void Update()
    {
        
    }

    //喷量完毕，动画播放
    public void SetAnimatorPutMilk(){
        if(putMilk) return;
        putMilk = true;
        m_Animator.SetTrigger("putMilk");

    }

    //安装完毕，动画播放
    public void SetAnimatorPutPlug(){
        if(putPlug) return;
        putPlug = true;
        m_Animator.SetTrigger("putPlug");
    }

    //贴完商标，动画播放
    public void SetAnimatorPutLogo(){
        if(putLogo) return;
        putLogo = true;
        m_Animator.SetTrigger("putLogo");

    }

    //溢出，并摧毁
    public void SpillAndDestory(Vector3 dir){
        ChangeToBoxCollider();
        Rigidbody rb = transform.GetComponent<Rigidbody>();
        // Clearing isKinematic hands the bottle to physics, so the velocity set below takes
        // effect.
        rb.isKinematic = false;
        rb.useGravity =true;
        rb.velocity = dir * 10f;
        Destroy(gameObject,5f);
    }

    //发射，并摧毁
    public void LaunchAndDestroy(){
        Rigidbody rb = transform.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        // Unlike a spill, this leaves useGravity as it is and pushes at 50 units per second along
        // the bottle's up axis.
        rb.velocity = transform.up *50f;
        Destroy(gameObject,5f);
    }

    //切换碰撞体
    void ChangeToBoxCollider(){
        GetComponent<CapsuleCollider>().enabled = false;
        GetComponent<BoxCollider>().enabled = true;
    }



    //5秒后摧毁
    public void DestroyInFiveSceonds(){
        Destroy(gameObject,5f);
    }

    //每一帧往前
    public void MoveOneFrame(float s){
        // The step is speed times frame time, so speed is in units per second along the bottle's
        // right axis; portals set that axis by rotating the bottle.
        transform.position += transform.right * s * Time.deltaTime;

    }
}
