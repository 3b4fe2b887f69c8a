/*
 * Pickup triggered by colliders tagged Player. Entering it disables the trigger, hides the visual
 * and plays the particles; gold adds 100 money, saves and shows the HUD popup, while nitrous adds
 * 30 to the car's N2O. Gold stays collected, but nitrous comes back after three seconds through
 * Update.
 */
using UnityEngine;

public class Props : MonoBehaviour
{
    public PropsType type;
    public GameObject renderObject;
    public ParticleSystem hitParticle;

    private BoxCollider boxCollider;
    private bool isCollisioned;
    private float time;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    void Update()
    {
        if (isCollisioned)
        {
            switch (type)
            {
                case PropsType.Gold:
                    break;
                case PropsType.N2O:
                    if (Time.time - time > 3)
                    {
                        isCollisioned = false;
                        renderObject.SetActive(true);
                        boxCollider.enabled = true;

                    }
                    break;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") {
            // time marks the moment of pickup; Update compares it with Time.time to restore
            // nitrous pickups.
            time = Time.time;
            isCollisioned = true;
            // Disabling the collider stops repeat triggers until the pickup is restored.
            boxCollider.enabled = false;

            switch (type)
            {
                case PropsType.Gold:

                    // Only the main car is rewarded; any other Player-tagged collider still uses
                    // up the pickup.
                    if (other.transform.root.gameObject == Car.mainCar.gameObject)
                    {
                        PlayerData.money += 100;
                        PlayerData.Sava();
                        AudionManger.inter.Play("coin");
                        GameUI.ShowAddGold(100);
                    }
                    if (renderObject != null)
                    {
                        renderObject.SetActive(false);
                    }

                    if (hitParticle != null) {
                        hitParticle.Play();
                    }
                    break;
                case PropsType.N2O:

                    if (other.transform.root.gameObject == Car.mainCar.gameObject)
                    {

                        Car.mainCar.curN2O += 30;
                        AudionManger.inter.Play("pickup_nos_2");
                    }

                    if (renderObject != null)
                    {
                        renderObject.SetActive(false);
                    }

                    if (hitParticle != null)
                    {
                        hitParticle.Play();
                    }
                    break;
            }
        }
    }
}
