/*
 * Turns the object once, at start, toward the camera tagged MainCamera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    void Start()
    {
        //安装UI始终面向摄像机机
        Transform t = GameObject.FindGameObjectWithTag("MainCamera").transform;
        transform.LookAt(t,Vector3.up);
    }

    
}
