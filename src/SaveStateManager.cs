/*
 * Restores scene progress once, on the first Update, from the saved "SIDEA" count by replaying
 * each unlocked step in order. The count is cumulative, so a value of 3 runs the rotation, beacon
 * and move steps. Each of those steps plays the matching weapon swap and activates its artifact.
 * Values from 4 also orbit the moon and activate pillars, 5 deactivates buildings and aligns the
 * leave beacon, and 6 removes the leave rotate and move pieces. Nothing is restored when the count
 * is 7 or more or when PlanetData.sideAReprisal is set.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class SaveStateManager : MonoBehaviour
{
    public LevelManager     levelManager;
    public GameObject       gun;

    //artifacts:
    public KeyOfRotation    rotationArtifact;
    public KeyOfBeacon      beaconArtifact;
    public KeyOfMove        moveArtifact;
    public HouseOfMove      houseOfMove;

    public Transform        pillars;

    public Transform        leaveBeaconParent;
    public LeaveBeacon      leaveBeacon;
    public LeaveMove        leaveMove;
    public LeaveRotate      leaveRotate;

    public Rocks            rocks;

    public LoadLevel        loadLevel;

    public Transform        moon;
    public Transform        atmosphereMoon;
    public Transform        planet;

    /// <summary>
    /// Set before the coroutine starts, so the restore runs only once per instance.
    /// </summary>
    public bool             done;

    public virtual void Update()
    {
        if (!done)
        {
            done = true;
            StartCoroutine_Auto(SetSaveState());
        }
    }

    public virtual IEnumerator SetSaveState()
    {
        // The (int) casts below turn 0.010f into 0, so every swap is given a duration of 0.
        float swapDuration = 0.010f;
        int save = PlayerPrefs.GetInt("SIDEA", 0);
        // A count of 0 passes this check but matches no step, so nothing happens.
        if (save < 7 && !PlanetData.sideAReprisal)
        {
            if (save > 0)
            {
                rotationArtifact.weaponSwap.swapDuration = (int) swapDuration;
                StartCoroutine_Auto(rotationArtifact.weaponSwap.AnimateSwap());

                StartCoroutine_Auto(rotationArtifact.ActivateRotation());
                Debug.Log("SAVE1: rotation active");
            }
            
            if (save > 1)
            {
                beaconArtifact.weaponSwap.swapDuration = (int) swapDuration;
                StartCoroutine_Auto(beaconArtifact.weaponSwap.AnimateSwap());

                StartCoroutine_Auto(beaconArtifact.ActivateBeacon());
                Debug.Log("SAVE2: beacon active");
            }

            if (save > 2)
            {
                houseOfMove.ActivateHouse();
                moveArtifact.weaponSwap.swapDuration = (int) swapDuration;
                StartCoroutine_Auto(moveArtifact.weaponSwap.AnimateSwap());

                StartCoroutine_Auto(moveArtifact.ActivateMove());
                Debug.Log("SAVE3: move active");
            }

            if (save > 3)
            {
                // The moon and its atmosphere both turn 30 degrees about world up around the
                // planet, so they stay together.
                moon.RotateAround(planet.position, Vector3.up, 30);
                atmosphereMoon.RotateAround(planet.position, Vector3.up, 30);

                //wait one frame for collider bounds to be correct
                yield return null; 

                // Gathers PillarActivation components on pillars and its children; the foreach
                // then casts each one back to PillarActivation.
                Component[] actualPillars = pillars.GetComponentsInChildren(typeof (PillarActivation));
                foreach (PillarActivation pillar in actualPillars)
                {
                    pillar.ActivatePillar();
                }

                Debug.Log("SAVE4: pillars active");
            }

            if (save > 4)
            {
                StartCoroutine_Auto(levelManager.DeactivateBuildings());

                leaveBeaconParent.gameObject.SetActive(true);
                
                leaveBeacon.weaponSwap.swapDuration = (int) swapDuration;
                StartCoroutine_Auto(leaveBeacon.weaponSwap.AnimateSwap());

                // These two waits finish before the step-6 branch, so the bridge pieces are
                // removed only after the beacon removal and alignment complete.
                yield return StartCoroutine_Auto(leaveBeacon.RemoveBeacon(true));
                yield return StartCoroutine(leaveBeacon.SetAligned(false));
                Debug.Log("SAVE5: laser aligned");
            }

            if (save > 5)
            {
                leaveRotate.weaponSwap.swapDuration = (int) swapDuration;
                StartCoroutine_Auto(leaveRotate.weaponSwap.AnimateSwap());

                leaveMove.weaponSwap.swapDuration = (int)swapDuration;
                StartCoroutine_Auto(leaveMove.weaponSwap.AnimateSwap());

                StartCoroutine_Auto(leaveRotate.RemoveRotate());
                StartCoroutine_Auto(leaveMove.RemoveMove(true));
                Debug.Log("SAVE6: bridge");
            }
        }
    }
}
