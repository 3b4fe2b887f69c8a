/*
 * Spins the object every frame by rotateDir times speed degrees per second; when isRandomRotate is
 * set, speed is picked once at start between minSpeed and maxSpeed.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float minSpeed = 1;
    public float maxSpeed = 90;
    public bool isRandomRotate;
    public float speed = 5;
    public Vector3 rotateDir = Vector3.up;

    private Transform myTran;

    void Start()
    {
        myTran = transform;

        //Random rotating speed
        if (isRandomRotate)
        {
            speed = Random.Range(minSpeed, maxSpeed);
        }
    }

    void Update()
    {
        myTran.Rotate(rotateDir * speed * Time.deltaTime);
    }
}
