/*
 * Moves this object each frame, after other updates, to trail a target: it eases its yaw and
 * height toward the target's, places itself distance behind the target along the eased yaw, then
 * turns to look at the target.
 */
using System;
using UnityEngine;

[System.Serializable()]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow:MonoBehaviour
{
    public Transform target;
    public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
    public SmoothFollow()
    {
        distance = 10;
        height = 5;
        heightDamping = 2;
        rotationDamping = 3;
    }
    
    public void LateUpdate()
    {
        if (!target)
            return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = this.transform.eulerAngles.y;
        float currentHeight = this.transform.position.y;
        // Damping times deltaTime is the lerp fraction: rotationDamping 3 at 60 fps covers 5% of
        // the remaining angle per frame, and LerpAngle takes the short way round 360 degrees.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        this.transform.position = target.position;
        this.transform.position -= currentRotation*Vector3.forward*distance;
        Vector3 position = this.transform.position;
        position.y = currentHeight;
        this.transform.position = position;
        this.transform.LookAt(target);
    }
    
    public void Main()
    {
    }
}
