/*
 * Shows a "You've got:" screen for one pickup. Show activates the chosen pickup object and the
 * custom camera, and OnGUI labels it while the camera is active. Any key press hides both again,
 * and only one pickup, tracked by lastPickupID, is shown at a time.
 */
using System;
using UnityEngine;

[Serializable]
public class DemonstratePickup : MonoBehaviour
{
    public GameObject[] pickups;

    public GUISkin guiSkin;

    public GameObject customCamera;

    private int lastPickupID;

    public virtual void Start()
    {
        for (int i = 0; i < this.pickups.Length; i++)
        {
            this.pickups[i].SetActive(false);
        }

        this.customCamera.SetActive(false);
    }

    public virtual void Update()
    {
        if (Input.anyKeyDown)
        {
            this.pickups[this.lastPickupID].SetActive(false);
            this.customCamera.SetActive(false);
        }
    }

    public virtual void Show(int pickupID)
    {
        // The previous pickup is hidden first, so switching from ID 2 to ID 5 never leaves both
        // visible.
        this.pickups[this.lastPickupID].SetActive(false);
        this.customCamera.SetActive(false);
        this.lastPickupID = pickupID;
        this.customCamera.SetActive(true);
        this.pickups[pickupID].SetActive(true);
    }

    public virtual void OnGUI()
    {
        if (this.customCamera.activeSelf)
        {
            if (this.guiSkin)
            {
                GUI.skin = this.guiSkin;
            }

            // The label is centred horizontally; on a 1080-pixel-high screen its top is 540 - 216
            // = 324.
            GUI.Label(new Rect((Screen.width - 200) / 2, (Screen.height / 2) - (Screen.height / 5), 200, 45), "You've got:");
            GUI.Label(new Rect((Screen.width - 300) / 2, (Screen.height / 2) + (Screen.height / 6), 300, 45), this.pickups[this.lastPickupID].name);
        }
    }
}
