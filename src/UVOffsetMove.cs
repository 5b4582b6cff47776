/*
 * Scrolls a material's texture vertically at a steady speed, wrapping the offset below 1.
 * StopUVMove either freezes the scroll or restores the default speed.
 */
using UnityEngine;

public class UVOffsetMove : MonoBehaviour
{

    public Material m_Material;
    float speed;

    public float defaultSpeed = 1f;

    float offset = 0;

    void Start()
    {
        speed = defaultSpeed;
    }

    void Update()
    {
        offset += speed * Time.deltaTime;
        if(offset >=1)  offset--;

        m_Material.SetTextureOffset("_MainTex",new Vector2(0,offset));

    }

    public void StopUVMove(bool b){
        if(b)   speed = 0f;
        else    speed = defaultSpeed;
    }
}
